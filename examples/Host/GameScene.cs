// The game's scene, built in code: Unity would load it from the scene file, which is an engine asset and is
// not in the project. Only the objects the game's code looks up or binds are made, with the components and
// field links they need, and a blank placeholder prefab for each room, item, spare and gimmick of the tables.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

/// <summary>
/// GameScene builds the game's scene from code and drives it on the host. Build resets the engine
/// and plug-ins, points the data paths at the given folder, registers placeholder prefabs and
/// creates the whole hierarchy under an inactive Root. Wake then activates it. Wait, Tap, Drag and
/// Press advance frames or feed input, and Describe reports what is showing. Build must come before
/// everything else, and Wake before any input, because no component has woken until then.
/// </summary>
public class GameScene
{
    /// <summary>
    /// The number of inventory slots made under the item bar's Content. Press("slot", N) reaches a
    /// slot by child index, so N must be between 0 and 19.
    /// </summary>
    public const int SlotCount = 20;

    /// <summary>
    /// Parent of every scene object. It stays inactive from Create until Wake, so no Awake runs
    /// while Create is still wiring fields.
    /// </summary>
    public GameObject Root;
    public GameManager Game;
    public RoomManager Rooms;
    public GameObject HintDialog;
    public SelectHintController Hints;
    public RectTransform ItemBar;
    public AwsSnsManager Sns;

    // A fresh world on the data folder, the tables' placeholder prefabs registered, the scene built.
    // Call Wake() to run it (a test may first register its own prefabs or change fields).
    public static GameScene Build(string dataFolder, string snsServiceUrl = null)
    {
        // Everything after this point, including the prefabs and the scene, is created in the
        // freshly reset world.
        Engine.Reset();
        // The plug-ins' state goes with the old world.
        GoogleMobileAds.Api.BannerView.ResetForHost();
        GoogleMobileAds.Api.RewardBasedVideoAd.ResetForHost();
        NendUnityPlugin.AD.Video.NendAdRewardedVideo.ResetForHost();
        Maio.ResetForHost();
        SaveGameFree.Saver.ResetForHost();
        SocialConnector.SocialConnector.ResetForHost();
        AndroidSocialGate.ResetForHost();
        // The paths are set before Create, because the capture tool reads persistentDataPath when
        // it is built.
        Application.persistentDataPath = dataFolder;
        Application.temporaryCachePath = Path.Combine(dataFolder, "cache");
        // CreateDirectory also creates the data folder itself, since it is the cache folder's
        // parent.
        Directory.CreateDirectory(Application.temporaryCachePath);
        // Ids reads the tables from Engine.ResourcesFolder, so every room, item, spare and gimmick
        // id has a prefab before any game code asks for one.
        RegisterPlaceholderPrefabs();
        var scene = new GameScene();
        scene.Create(snsServiceUrl);
        return scene;
    }

    // Activates the scene: Awake and OnEnable in hierarchy order, then one frame for Start.
    public GameScene Wake()
    {
        // Activating Root runs Awake and OnEnable on every active descendant, in the sibling order
        // that Create arranged.
        Root.SetActive(true);
        // A single 1/30 s step, equal to FrameTime, lets Start run.
        Engine.Step(1f / 30f);
        return this;
    }

    /// <summary>
    /// Every node carries a RectTransform, so the later casts of content transforms to
    /// RectTransform succeed. SetParent with worldPositionStays false keeps local coordinates. The
    /// active flag is applied after parenting.
    /// </summary>
    static GameObject Node(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        go.SetActive(active);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Fields are looked up by name on the runtime type, public or not. If the name does not exist,
    /// GetField returns null and the SetValue call throws, so the field is never left unset without
    /// notice.
    /// </summary>
    static void SetField(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    static BoxCollider2D Collider(GameObject go, string layer, Vector2 size)
    {
        // Puts the object on the named layer and gives it a box collider of the given size, so
        // taps on its area can hit it.
        go.layer = LayerMask.NameToLayer(layer);
        var box = go.AddComponent<BoxCollider2D>();
        box.size = size;
        return box;
    }

    // A dialog with a Container holding the given text paths.
    static GameObject Dialog(string name, Transform parent, params string[] texts)
    {
        // The dialog is created inactive, with an active Container under it.
        var dialog = Node(name, parent, false);
        var container = Node("Container", dialog.transform);
        foreach (string path in texts)
        {
            Transform at = container.transform;
            // Each path is split on '/'. Nodes that already exist are reused and missing ones are
            // created. For example, "MessageBlock/Message" makes MessageBlock and then Message,
            // and the Text goes only on the last node.
            foreach (string part in path.Split('/'))
            {
                Transform next = at.Find(part);
                at = next != null ? next : Node(part, at).transform;
            }
            Add<Text>(at.gameObject);
        }
        return dialog;
    }

    void Create(string snsServiceUrl)
    {
        Root = new GameObject("Scene");
        // Root is deactivated before any child is added, so nothing built below wakes early.
        Root.SetActive(false);
        Transform root = Root.transform;

        var mainCamera = new GameObject("Main Camera");
        mainCamera.transform.SetParent(root, false);
        // The tag lets Camera.main find this camera for TapWorld. A z of -10 keeps objects at z 0
        // in front of it.
        mainCamera.tag = "MainCamera";
        mainCamera.transform.position = new Vector3(0, 0, -10);
        Add<Camera>(mainCamera);
        var effectCameraObject = new GameObject("EffectCamera");
        effectCameraObject.transform.SetParent(root, false);
        effectCameraObject.transform.position = new Vector3(0, 0, -10);
        // This camera is only handed to Game.effectCamera.
        var effectCamera = Add<Camera>(effectCameraObject);

        // RoomManager wakes first: GameManager.Awake loads the save into it.
        var roomManagerObject = new GameObject("RoomManager");
        roomManagerObject.transform.SetParent(root, false);
        var baseRoom = new GameObject("BaseRoom");
        baseRoom.transform.SetParent(roomManagerObject.transform, false);
        Rooms = Add<RoomManager>(roomManagerObject);
        Rooms.BaseRoom = baseRoom;
        // RoomManager starts with an empty RoomItem as its last room, not null.
        Rooms.LastRoomItem = new SaveGameFree.RoomItem();

        var snsObject = new GameObject("AwsSnsManager");
        snsObject.transform.SetParent(root, false);
        Sns = Add<AwsSnsManager>(snsObject);
        // Without a URL, the SNS manager keeps its component defaults.
        if (snsServiceUrl != null)
        {
            // Push registration goes to the loopback responder, never to AWS.
            Sns.serviceUrl = snsServiceUrl;
            Sns.platformApplicationArn = "arn:aws:sns:ap-northeast-1:000000000000:app/GCM/escape";
            Sns.deviceToken = "host-device-token";
        }

        // The developer's screenshot tool: key C writes default.png into the data folder (the inspector's value).
        var captureObject = new GameObject("TransparencyCaptureToFile");
        captureObject.transform.SetParent(root, false);
        // The path is taken now, so the tool writes into the data folder that Build set.
        Add<TransparencyCaptureToFile>(captureObject).outputFilePath = Application.persistentDataPath;

        var gestureObject = new GameObject("GameGestureManager");
        gestureObject.transform.SetParent(root, false);
        Add<GameGestureManager>(gestureObject);

        var canvas = Node("Canvas", root);
        Add<Canvas>(canvas);
        Transform ui = canvas.transform;

        // Header and footer start hidden. The start, continue and reset flows in GameManager
        // activate them after their fade.
        var header = Node("HeaderArea", ui, false);
        var footer = Node("FooterArea", ui, false);
        var roomName = Node("RoomNameImage", header.transform, false);
        var roomNameText = Node("RoomNameText", roomName.transform);
        Add<Image>(roomName);

        // The item bar: a PageScrollRect over a grid of slots, on the UI layer.
        var bar = Node("ItemBar", header.transform);
        // The bar's collider is 7.5 by 1 world units on the UI layer, and the bar sits at y 4.5.
        Collider(bar, "UI", new Vector2(7.5f, 1f));
        bar.transform.position = new Vector3(0, 4.5f, 0);
        var viewport = Node("Viewport", bar.transform);
        var content = Node("Content", viewport.transform);
        var grid = Add<GridLayoutGroup>(content);
        // Each slot advances 130 + 10 = 140 px. Twenty slots make a content row 20×130 + 19×10 =
        // 2790 px wide.
        grid.cellSize = new Vector2(130, 130);
        grid.spacing = new Vector2(10, 0);
        for (int i = 0; i < SlotCount; i++)
        {
            var slot = Node("Slot" + i, content.transform);
            Add<Image>(Node("BackgroundImage", slot.transform));
            // The start flows read headerScrollContent.GetChild(0).Find("Image"), so slot 0 must
            // keep this child.
            Add<Image>(Node("Image", slot.transform, false));
            Add<Text>(Node("Text", slot.transform, false));
            Node("Frame", slot.transform, false);
            // itemIndex equals the child index. Press("slot", N) depends on this.
            Add<ListItemButton>(slot).itemIndex = i;
        }
        // This one content transform becomes both Game.headerScrollContent and Game.content.
        ItemBar = (RectTransform)content.transform;
        var scroll = Add<PageScrollRect>(bar);
        scroll.content = ItemBar;
        var arrowLeft = Node("ArrowLeft", header.transform);
        Add<Image>(arrowLeft);
        // The start and continue flows stop and restart these blinkers, so each arrow needs its
        // own ArrowBlinker.
        Add<ArrowBlinker>(arrowLeft);
        var arrowRight = Node("ArrowRight", header.transform);
        Add<Image>(arrowRight);
        Add<ArrowBlinker>(arrowRight);

        // The move buttons start hidden.
        var left = Node("LeftButton", footer.transform, false);
        var back = Node("BackButton", footer.transform, false);
        var right = Node("RightButton", footer.transform, false);
        var soundButton = Node("SoundButton", footer.transform);
        Add<Image>(soundButton);

        var popupBackground = Node("PopupBackground", ui, false);
        var popup1 = Dialog("PopupDialog1", ui);
        // PopupDialog1 needs Container/Background/Frame01 and Frame02. RefreshForPopupContents
        // shows Frame02 for a newly obtained item and Frame01 otherwise.
        Node("Items", popup1.transform.Find("Container"));
        var frames = Node("Background", popup1.transform.Find("Container"));
        Node("Frame01", frames.transform, false);
        Node("Frame02", frames.transform, false);
        var popup2 = Dialog("PopupDialog2", ui);
        Node("Spares", popup2.transform.Find("Container"));
        var popup3 = Dialog("PopupDialog3", ui);
        Node("Gimmicks", popup3.transform.Find("Container"));

        var messageArea = Node("MessageArea", ui, false);
        // CreatePopupItem and RefreshForPopupContents both write through MessageArea.Find("Text").
        Add<Text>(Node("Text", messageArea.transform));
        // ChangeMessageBackgroundImage shows Image1 for action popups and Image2 for all other
        // popups.
        Node("Image1", messageArea.transform, false);
        Node("Image2", messageArea.transform, false);
        var closeButton = Node("CloseButton", ui, false);

        var fadeDialog = Node("FadeDialog1", ui);
        // Clear until a fade covers the room (a Continue never fades it in).
        Add<Image>(fadeDialog).enabled = false;
        // StartFadeAnimation gets the FadeController from this object for every fade kind.
        Add<FadeController>(fadeDialog);

        var topView = Node("TopView", ui, false);
        // The label paths must stay "Container/ConstFinishLabel" and "Container/ConstInitLabel".
        // ButtonClickForFinish and ButtonClickForStart write the question text there, and Describe
        // reads it back.
        var finish = Dialog("FinishDialog", ui, "ConstFinishLabel");
        var init = Dialog("InitDialog", ui, "ConstInitLabel");
        var ending = Dialog("EndingDialog", ui);
        Add<Image>(Node("Image", Node("Background", ending.transform.Find("Container")).transform));
        var story = Dialog("StoryDialog", ui);
        Add<Image>(Node("Image", Node("Background", story.transform.Find("Container")).transform));
        // Describe reads the story text at Container/StoryItems/Text, which is the object that
        // also carries the StoryController.
        var storyText = Node("Text", Node("StoryItems", story.transform.Find("Container")).transform);
        Add<Text>(storyText);
        Add<StoryController>(storyText);

        var menu = Node("MenuDialog", ui, false);
        var menuSound = Node("SoundButtonForMenu", menu.transform);
        // ButtonClickForSound swaps this Image's sprite along with the footer sound button's
        // sprite.
        Add<Image>(menuSound);
        var menuAd = Node("MenuAdArea", menu.transform);
        // CloseAllAdView gets the ZucksBanner from MenuAdArea, which is why the banner is on this
        // object.
        Add<ZucksBanner>(menuAd);

        HintDialog = Node("HintDialog", ui, false);
        Hints = CreateHints(HintDialog.transform);

        var interAd = Node("InterAdArea", ui);
        // Game's Update gets the InterstitialAdZucks from InterAdArea and calls Show on it when
        // its interval timer reaches zero.
        Add<InterstitialAdZucks>(interAd);
        var headerAd = Node("HeaderAdArea", ui, false);
        var footerAd = Node("FooterAdArea", ui, false);

        var tapEffect = new GameObject("TapEffect");
        tapEffect.transform.SetParent(root, false);
        var newItemEffect = new GameObject("NewItemEffect");
        newItemEffect.transform.SetParent(root, false);

        var gameObject = new GameObject("GameManager");
        gameObject.transform.SetParent(root, false);
        // The fader's mask sits on its own object, as FadeProcess.fade.
        var fade = Node("Fade", ui);
        Add<FadeImage>(fade);
        // FadeProcess shares the GameManager object, while its mask stays on the separate Fade
        // node.
        var fader = Add<FadeProcess>(gameObject);
        fader.fade = fade;
        // Added under the still-inactive Root, so every link assigned below is in place before
        // GameManager's Awake.
        Game = Add<GameManager>(gameObject);
        Game.HeaderArea = header;
        Game.FooterArea = footer;
        Game.popupBackground = popupBackground;
        Game.popupDialog1 = popup1;
        Game.popupDialog2 = popup2;
        Game.popupDialog3 = popup3;
        Game.MessageArea = messageArea;
        Game.CloseButton = closeButton;
        Game.fadeDialog1 = fadeDialog;
        Game.soundButtonForMenu = menuSound;
        Game.soundButton = soundButton;
        Game.topView = topView;
        Game.finishDialog = finish;
        Game.initDialog = init;
        Game.EndingDialog = ending;
        Game.StoryDialog = story;
        Game.MenuDialog = menu;
        Game.HintDialog = HintDialog;
        // The room-name Text is added here rather than in the header block, and handed over
        // straight away.
        Game.RoomNameText = roomNameText.AddComponent<Text>();
        Game.RoomNameImage = roomName.GetComponent<Image>();
        Game.arrowLeft = arrowLeft;
        Game.arrowRight = arrowRight;
        Game.headerScrollContent = ItemBar;
        Game.content = ItemBar;
        Game.effectCamera = effectCamera;
        Game.LeftButton = left;
        Game.BackButton = back;
        Game.RightButton = right;
        Game.InterAdArea = interAd;
        Game.HeaderAdArea = headerAd;
        Game.FooterAdArea = footerAd;
        Game.MenuAdArea = menuAd;
        Game.awsSnsManager = Sns;
        // These fields are not public, so SetField assigns them by name. The atlases are empty.
        SetField(Game, "spriteAtlasItem", new SpriteAtlas());
        SetField(Game, "spriteAtlasObject", new SpriteAtlas());
        SetField(Game, "spriteAtlasBackground", new SpriteAtlas());
        SetField(Game, "spriteAtlasParts", new SpriteAtlas());
        SetField(Game, "tapEffect", Add<ParticleSystem>(tapEffect));
        SetField(Game, "newItemEffect", Add<ParticleSystem>(newItemEffect));
        // GameManager wakes before the dialogs that read its save (the hint list wakes when first shown).
        gameObject.transform.SetSiblingIndex(roomManagerObject.transform.GetSiblingIndex() + 1);
    }

    SelectHintController CreateHints(Transform hintDialog)
    {
        // Builds the chain HintDialog/Container/Items/ScrollViews, which holds the parent, list
        // and detail views.
        var scrollViews = Node("ScrollViews", Node("Items", Node("Container", hintDialog).transform).transform);
        var parentView = Node("ParentView", scrollViews.transform);
        var list = Node("ListParentView", scrollViews.transform);
        Add<ScrollRect>(list);
        var listContent = Node("Content", Node("Viewport", list.transform).transform);
        // Press looks up hint buttons under listParentView at "Viewport/Content", so that path
        // must not change.
        Add<VerticalLayoutGroup>(listContent).spacing = 10;
        list.GetComponent<ScrollRect>().content = (RectTransform)listContent.transform;
        var detail = Node("DetailParentView", scrollViews.transform);
        Add<ScrollRect>(detail);
        var detailContent = Node("Content", Node("Viewport", detail.transform).transform);
        // Describe reads the hint detail at Viewport/Content/Text.
        Add<Text>(Node("Text", detailContent.transform));
        detail.GetComponent<ScrollRect>().content = (RectTransform)detailContent.transform;

        // As a Template, the button prefab sits under an inactive holder, so the prefab itself
        // never wakes. Its children are added before the SelectHintButton component.
        var buttonPrefab = Template("SelectHintButton");
        var layout = Add<LayoutElement>(buttonPrefab);
        layout.preferredWidth = 700;
        layout.preferredHeight = 120;
        Add<Text>(Node("TitleText", buttonPrefab.transform));
        Add<Image>(Node("HintLockImage", buttonPrefab.transform));
        Add<Image>(Node("AnswerLockImage", buttonPrefab.transform));
        Add<SelectHintButton>(buttonPrefab);

        // The controller lives under the inactive HintDialog, so it wakes only when the dialog is
        // first shown.
        var controller = Add<SelectHintController>(scrollViews);
        controller.parentView = parentView;
        controller.listParentView = list;
        controller.detailParentView = detail;
        controller.buttonPrefab = buttonPrefab;
        // Both message dialogs expose Container/MessageBlock/Message, which Describe reads.
        controller.messageDialog1 = Dialog("MessageDialog1", hintDialog, "MessageBlock/Message");
        controller.messageDialog2 = Dialog("MessageDialog2", hintDialog, "MessageBlock/Message");
        controller.backButton = Node("BackButton", hintDialog, false);
        return controller;
    }

    // Every id of the tables gets a blank placeholder prefab: missing art is a blank placeholder.
    public static void RegisterPlaceholderPrefabs()
    {
        // Room ids ending in "a" get no prefab of their own.
        foreach (string id in Ids("rooms"))
        {
            if (id.EndsWith("a"))
            {
                continue;
            }
            // RoomPrefab also builds, as a view inside this room, every id that is exactly one
            // character longer and starts with this id.
            Engine.RegisterPrefab("Prefabs/" + id, RoomPrefab(id));
        }
        foreach (string id in Ids("items"))
        {
            var item = Template(id);
            // Each item template gets a child named "a". Each spare gets an EventArea, and each
            // gimmick stays bare.
            Node("a", item.transform);
            Engine.RegisterPrefab("Prefabs/" + id, item);
        }
        foreach (string id in Ids("spares"))
        {
            var spare = Template(id);
            Node("EventArea", spare.transform);
            Engine.RegisterPrefab("Prefabs/" + id, spare);
        }
        foreach (string id in Ids("gimmicks"))
        {
            Engine.RegisterPrefab("Prefabs/" + id, Template(id));
        }
    }

    // A prefab template: kept under an inactive holder so that it never wakes.
    public static GameObject Template(string name)
    {
        // The holder is a root object of the world, outside Scene. It stays inactive, so templates
        // are only ever copied, never run.
        var holder = new GameObject("Prefab " + name);
        holder.SetActive(false);
        var go = Node(name, holder.transform);
        return go;
    }

    // A room: the root, a view of the same name with Canvas and EventArea, and its sub-room views
    // (inactive) with the spots that the game's code restores by name.
    public static GameObject RoomPrefab(string roomId)
    {
        var room = Template(roomId);
        // The main view is active and sub-room views start inactive. Only sub-room views get the
        // event spots.
        View(room.transform, roomId, true);
        // The rooms table is read again for every room built.
        foreach (string id in Ids("rooms"))
        {
            if (id.Length == roomId.Length + 1 && id.StartsWith(roomId))
            {
                var sub = View(room.transform, id, false);
                var eventArea = sub.transform.Find("EventArea");
                // Event1 and Event9 each get a hidden TouchPoint and a hidden Object whose
                // SpriteRenderer holds a blank sprite.
                foreach (string spot in new[] { "Event1", "Event9" })
                {
                    var e = Node(spot, eventArea);
                    Node("TouchPoint", e.transform, false);
                    Add<SpriteRenderer>(Node("Object", e.transform, false)).sprite = Sprite.CreateBlank("placeholder");
                }
                var event7 = Node("Event7", eventArea);
                var flash = Add<FlashController>(event7);
                flash.imageList = new List<GameObject>();
                // FlashController.imageList gets Flash0 to Flash13, in child order.
                for (int i = 0; i < 14; i++)
                {
                    var image = Node("Flash" + i, event7.transform);
                    Add<SpriteRenderer>(image);
                    flash.imageList.Add(image);
                }
            }
        }
        return room;
    }

    public static GameObject View(Transform room, string name, bool active)
    {
        // RoomPrefab's Find("EventArea") relies on View creating this child.
        var view = Node(name, room, active);
        Add<Canvas>(Node("Canvas", view.transform));
        Node("EventArea", view.transform);
        return view;
    }

    /// <summary>
    /// One frame is 1/30 s. Wake, Tap, Drag and Press all step by this amount.
    /// </summary>
    public const float FrameTime = 1f / 30f;

    // S seconds of frames.
    public void Wait(float seconds)
    {
        // Hands the engine the span in seconds together with FrameTime as the step.
        Engine.Run(seconds, FrameTime);
    }

    // A tap at a screen point through the engine's input: pressed for one frame, released the next.
    public void Tap(float x, float y)
    {
        // The position is set before the press, so the press frame already sees it. A tap takes
        // two frames, 2/30 s in all.
        Input.mousePosition = new Vector3(x, y, 0);
        Input.SetMouseButton(0, true);
        Engine.Step(FrameTime);
        Input.SetMouseButton(0, false);
        Engine.Step(FrameTime);
    }

    // A tap on a world point (where a test put a collider).
    public void TapWorld(Vector3 world)
    {
        // Relies on the camera tagged MainCamera in Create. Only the screen x and y are used.
        Vector3 screen = Camera.main.WorldToScreenPoint(world);
        Tap(screen.x, screen.y);
    }

    // A drag from one screen point to another over a few frames.
    public void Drag(float x1, float y1, float x2, float y2)
    {
        Input.mousePosition = new Vector3(x1, y1, 0);
        Input.SetMouseButton(0, true);
        Engine.Step(FrameTime);
        // Seven frames in total: the press at the start point, five moves, then the release. For
        // example, from (0,0) to (100,50) the moves visit (20,10), (40,20), (60,30), (80,40) and
        // (100,50).
        for (int i = 1; i <= 5; i++)
        {
            Input.mousePosition = new Vector3(x1 + (x2 - x1) * i / 5f, y1 + (y2 - y1) * i / 5f, 0);
            Engine.Step(FrameTime);
        }
        Input.SetMouseButton(0, false);
        Engine.Step(FrameTime);
    }

    // A scene button: the public method its click calls, on the first live component that has it
    // (GameManager first, then the hint screen, then an open puzzle); with an index, the list buttons:
    // "slot N" (an inventory slot), "hint N" / "answer N" (a hint button).
    public void Press(string method, int? index = null)
    {
        // "slot", "hint" and "answer" read index.Value, so calling them without an index throws.
        if (method == "slot")
        {
            ItemBar.GetChild(index.Value).GetComponent<ListItemButton>().OnClick();
        }
        else if (method == "hint" || method == "answer")
        {
            var content = Hints.listParentView.transform.Find("Viewport/Content");
            var button = content.GetChild(index.Value).GetComponent<SelectHintButton>();
            if (method == "hint")
            {
                button.OnClickHint();
            }
            else
            {
                button.OnClickAnswer();
            }
        }
        else
        {
            Invoke(method, index);
        }
        // Every press ends with one frame, so the click's effects run before the caller looks at
        // the scene.
        Engine.Step(FrameTime);
    }

    void Invoke(string method, int? index)
    {
        // Game comes first and Hints second, followed by every MonoBehaviour the engine finds.
        var candidates = new List<Component> { Game, Hints };
        foreach (MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            candidates.Add(behaviour);
        }
        foreach (Component component in candidates)
        {
            // && binds tighter than ||. Null components are skipped, and inactive ones are skipped
            // unless the component is Game, so Game's methods stay reachable.
            if (component == null || !component.gameObject.activeInHierarchy && component != Game)
            {
                continue;
            }
            foreach (MethodInfo info in component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                var parameters = info.GetParameters();
                // The name must match, and the method must take one parameter when an index is
                // given or none otherwise.
                if (info.Name != method || parameters.Length != (index.HasValue ? 1 : 0))
                {
                    continue;
                }
                // Convert.ChangeType turns the int index into the parameter's type. The first
                // match is invoked and the search stops.
                object[] args = index.HasValue ? new object[] { Convert.ChangeType(index.Value, parameters[0].ParameterType) } : null;
                info.Invoke(component, args);
                return;
            }
        }
        // Reached only when no live candidate has a matching method.
        throw new ArgumentException("no button calls " + method);
    }

    // What the screen shows.
    public string Describe()
    {
        var lines = new List<string>();
        var dialogs = new List<string>();
        foreach (var pair in new (string, GameObject)[] {
            ("title", Game.topView), ("story", Game.StoryDialog), ("ending", Game.EndingDialog), ("init", Game.initDialog),
            ("finish", Game.finishDialog), ("menu", Game.MenuDialog), ("hints", Game.HintDialog),
            ("item popup", Game.popupDialog1), ("spare popup", Game.popupDialog2), ("puzzle", Game.popupDialog3),
            ("message", Game.MessageArea) })
        {
            // Every active dialog is listed in array order. For example, the hint dialog with a
            // message showing gives "screen: hints, message", and with no dialog active the line
            // reads "screen: room".
            if (pair.Item2 != null && pair.Item2.activeInHierarchy)
            {
                dialogs.Add(pair.Item1);
            }
        }
        lines.Add("screen: " + (dialogs.Count > 0 ? string.Join(", ", dialogs) : "room"));
        if (Game.StoryDialog.activeInHierarchy)
        {
            lines.Add("story: " + Game.StoryDialog.transform.Find("Container/StoryItems/Text").GetComponent<Text>().text);
        }
        foreach (var pair in new (string, GameObject, string)[] {
            ("init", Game.initDialog, "Container/ConstInitLabel"), ("finish", Game.finishDialog, "Container/ConstFinishLabel"),
            ("message", Game.MessageArea, "Text") })
        {
            if (pair.Item2.activeInHierarchy)
            {
                lines.Add(pair.Item1 + ": " + pair.Item2.transform.Find(pair.Item3).GetComponent<Text>().text);
            }
        }
        foreach (GameObject dialog in new[] { Hints.messageDialog1, Hints.messageDialog2 })
        {
            if (dialog.activeInHierarchy)
            {
                lines.Add("hint message: " + dialog.transform.Find("Container/MessageBlock/Message").GetComponent<Text>().text);
            }
        }
        if (Hints.detailParentView.activeInHierarchy)
        {
            lines.Add("hint: " + Hints.detailParentView.transform.Find("Viewport/Content/Text").GetComponent<Text>().text);
        }
        // The room line is left out while the title view is showing.
        if (Rooms.CurrentRoomItem != null && !Game.topView.activeInHierarchy)
        {
            lines.Add("room: " + Rooms.CurrentRoomItem.roomId + " " + Game.RoomNameText.text);
        }
        var items = new List<string>();
        if (Game.saveData != null)
        {
            foreach (var item in Game.saveData.itemDatas)
            {
                // A count above 1 gets a suffix. For example, a key id held three times reads as
                // that id followed by " x3".
                items.Add(item.keyId + (item.keyCount > 1 ? " x" + item.keyCount : ""));
            }
        }
        lines.Add("items: " + (items.Count > 0 ? string.Join(", ", items) : "none"));
        // Lines are joined with Environment.NewLine.
        return string.Join(Environment.NewLine, lines);
    }

    static IEnumerable<string> Ids(string table)
    {
        // The table is read when enumeration starts. Lines are split on '\n' only, so a carriage
        // return stays at the end of a line's last field. Empty lines are skipped, and the id is
        // the text before the first tab.
        string text = File.ReadAllText(Path.Combine(Engine.ResourcesFolder, "Text", table + ".txt"));
        foreach (string line in text.Split('\n'))
        {
            if (line.Length > 0)
            {
                yield return line.Split('\t')[0];
            }
        }
    }
}
