/// <summary>
/// Lists the kinds of event an EventItem can carry; EVENT_NULL is zero, the default value.
/// </summary>
public enum EventType
{
    EVENT_NULL,
    GET_ITEM,
    OBJECT_CHANGE_STATE,
    MOVE_MAIN_ROOM,
    MOVE_SUB_ROOM,
    LOOK_SPARE,
    KEY_EVENT,
    ITEM_CHANGE_STATE,
    ITEM_SYNTHESIZE,
    ITEM_CHANGE_SELF,
    OBJECT_ACTION,
    ITEM_DISASSEMBLE,
    LOOK_GIMMICK,
    DISPLAY_MESSAGE
}
