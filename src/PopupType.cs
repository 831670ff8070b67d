//========================================================
//ポップアップの種類
//PopupItem.popupType と CreatePopupItem の type に入る値（int）
//========================================================
public static class PopupType
{
    public const int POPUP_MESSAGE = 0;     //汎用メッセージ
    public const int POPUP1 = 1;            //アイテムポップアップ（popupDialog1）
    /// <summary>
    /// The values skip 2 and 3, so check a type against these constants instead of assuming a
    /// continuous range.
    /// </summary>
    public const int POPUP_ACTION = 4;      //アクションメッセージ（MessageArea の Image1 背景）
}
