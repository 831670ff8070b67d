using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Builds what a test's prefabs hold (prefabs are engine assets, not part of the project): spots Event<N>
// under a view's EventArea, with a collider on the view's layer, a TouchEvent and Object / Item children.
public static class Spots
{
    public static EventItem Event(EventType type, string id = "", string requirement = "", string suffix = "", params string[] locks)
    {
        return new EventItem
        {
            eventType = type,
            eventId = id,
            eventRequirementId = requirement,
            eventIdSuffix = suffix,
            eventLockIdList = new List<string>(locks),
            eventMessageList = new List<string>(),
        };
    }

    public static GameObject Node(string name, Transform parent)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return go;
    }

    // A spot at a world position in the view (a room view, a spare or an item prefab).
    public static GameObject Add(Transform view, string name, string layer, Vector3 position, params EventItem[] events)
    {
        Transform area = view.Find("EventArea") ?? Node("EventArea", view).transform;
        var spot = Node(name, area);
        spot.transform.position = position;
        spot.layer = LayerMask.NameToLayer(layer);
        spot.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        spot.AddComponent<TouchEvent>().eventItemList = new List<EventItem>(events);
        return spot;
    }

    // The spot's Object (or Item) child showing the sprite of that name, as an Image or a SpriteRenderer.
    public static GameObject Child(GameObject spot, string child, string sprite, bool spriteRenderer = false)
    {
        var go = Node(child, spot.transform);
        if (spriteRenderer)
        {
            go.AddComponent<SpriteRenderer>().sprite = Sprite.CreateBlank(sprite);
        }
        else
        {
            go.AddComponent<Image>().sprite = Sprite.CreateBlank(sprite);
        }
        return go;
    }

    // A room prefab (the start's placeholder) registered with what build adds to its main view.
    public static GameObject Room(string roomId, System.Action<Transform> build)
    {
        var room = GameScene.RoomPrefab(roomId);
        build(room.transform.Find(roomId));
        Engine.RegisterPrefab("Prefabs/" + roomId, room);
        return room;
    }
}
