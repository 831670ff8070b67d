/*
 * Runs the point-and-click room game's main scene: it routes taps to touchable objects, plays
 * sound effects, drives the opening and ending story dialogs and their fades, switches banner ads
 * to match the visible screen, and runs two scripted key events. A tap enters through
 * OnGestureDown. That method checks the open dialogs and popups to choose one physics layer, then
 * passes colliders carrying a TouchEvent to CheckAndGoTouchEvent. Game progress lives in
 * saveData.gameBoolDatas under short keys such as "keop1", "ke001" and "ke002". These keys gate
 * one-time events and mark sequences that are still running. Timed sequences are built from
 * DelayMethod coroutines, with RestrictTouch/ReleaseTouch or storyAnimationFlag around them so
 * taps or repeat calls cannot interleave.
 */
using AdPieSDK;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;
using UnityEngine.UI;
using SaveGameFree;
using DG.Tweening;
using System.Collections.Generic;
using GoogleMobileAds.Api;

public partial class GameManager : SingletonMonoBehaviour<GameManager>,
    IDragonItemListener2d,
    IDragonItemListener2dLongTap,
    IDragonItemListener2dDoubleTap,
    DragonGestureListener,
    DragonGestureProcess
{
    /// <summary>
    /// Starts true, so OnGestureDown ignores taps (apart from the tap particle) until something
    /// clears the flag.
    /// </summary>
    public bool restrictTouchFlag = true;
    public bool AutoSave = true;
    public bool DebugAllInit = false;
    public bool DebugMode = false;
    public bool DebugSoundOff = false;
    private FadeProcess screenFader;
    public GameObject HeaderArea;
    public GameObject FooterArea;
    public GameObject popupBackground;
    public GameObject popupDialog1;
    public GameObject popupDialog2;
    public GameObject popupDialog3;
    public GameObject MessageArea;
    public GameObject CloseButton;
    public GameObject fadeDialog1;
    public GameObject soundButtonForMenu;
    public GameObject topView;
    public GameObject finishDialog;
    public GameObject initDialog;
    public GameObject EndingDialog;
    public GameObject StoryDialog;
    public GameObject MenuDialog;
    public GameObject HintDialog;
    public Text RoomNameText;
    public Image RoomNameImage;
    public GameObject arrowLeft;
    public GameObject arrowRight;
    bool storyAnimationFlag;

    /// <summary>
    /// The last element is treated as the foreground popup; RemoveMessageOnlyItemInForegroundPopup
    /// inspects only that entry.
    /// </summary>
    public List<PopupItem> popupItems = new List<PopupItem>();
    public List<ActionItem> actionItems = new List<ActionItem>();

    public GameObject soundButton;
    public RectTransform headerScrollContent;
    Camera mainCamera;
    public Camera effectCamera;

    public SaveData saveData;
    bool fadeAnimation;

    public GameObject LeftButton;
    public GameObject BackButton;
    public GameObject RightButton;

    int lastSelectedItemIndex;
    int selectedItemIndex;
    bool selectedItemFlag;
    bool chainSelectedItemFlag;

    public RectTransform content;

    KeyItem currentSelectedItem;
    KeyItem currentItemInPopup;

    Transform linkedBackgroundObjectForPopup;
    Transform linkedBackgroundItemForPopup;

    /// <summary>
    /// Set to the TouchEvent found on a tapped collider just before CheckAndGoTouchEvent is called
    /// for it.
    /// </summary>
    TouchEvent currentTouchEvent;
    int currentTouchEventIndex;

    bool gettingItemFlag;

    /// <summary>
    /// Set on every gesture down to whether a foreground message popup was dismissed by that tap,
    /// and cleared again on gesture up.
    /// </summary>
    bool gestureDownAndRemoveMessagePopupFlag;

    public GameObject InterAdArea = null;
    public GameObject HeaderAdArea = null;
    public GameObject FooterAdArea = null;
    public GameObject MenuAdArea = null;
    public float timeForDisplayInterAd = 1.0f;

    /// <summary>
    /// Each flag records that its banner has been shown at least once; the hide branches call Hide
    /// only on a banner whose flag is set.
    /// </summary>
    bool HeaderAdBootFlag;
    bool FooterAdAreaBootFlag;
    bool MenuAdAreaBootFlag;

    [SerializeField]
    private SpriteAtlas spriteAtlasItem = null;
    [SerializeField]
    private SpriteAtlas spriteAtlasObject = null;
    [SerializeField]
    private SpriteAtlas spriteAtlasBackground = null;
    [SerializeField]
    private SpriteAtlas spriteAtlasParts = null;
    [SerializeField]
    private ParticleSystem tapEffect = null;
    [SerializeField]
    private ParticleSystem newItemEffect = null;

    BannerView bannerView1;
    BannerView bannerView2;

    public AwsSnsManager awsSnsManager;

    /// <summary>
    /// Shared, preallocated buffer for both overlap queries in OnGestureDown, so at most five
    /// colliders are reported per query.
    /// </summary>
    private Collider2D[] hit2DArray = new Collider2D[5];

    /// <summary>
    /// Returns a fixed order of 0 for the gesture system.
    /// </summary>
    public int Order { get { return 0; } }

    /// <summary>
    /// Accepts every gesture without filtering.
    /// </summary>
    public bool IsGestureProcess(GestureInfo info)
    {
        return true;
    }

    /// <summary>
    /// With checkOnly true, only reports whether the foreground popup is a message. With checkOnly
    /// false, it also plays the button sound and calls RefreshForPopupContents(true). An empty
    /// popupItems list returns false in both modes.
    /// </summary>
    bool RemoveMessageOnlyItemInForegroundPopup(bool checkOnly)
    {

        if (popupItems.Count > 0 && popupItems[popupItems.Count - 1].popupType == PopupType.POPUP_MESSAGE)
        {
            if (!checkOnly)
            {
                PlaySoundEffect("se_button1");
                RefreshForPopupContents(true);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Handles a tap in a fixed order: particle effect, global blocks, UI hit test, choice of game
    /// layer, message-popup handling, then touch events on the chosen layer. Each early return ends
    /// the tap without firing touch events or auto-saving.
    /// </summary>
    public void OnGestureDown(GestureInfo info)
    {
        Vector3 v = info.ScreenPosition;
        // ScreenToWorldPoint uses z as the distance from the camera, so the tap is projected 10
        // units in front of each camera. The effect uses the effect camera's projection and the
        // hit tests use the main camera's.
        v.z = 10f;
        Vector3 worldPos = mainCamera.ScreenToWorldPoint(v);
        Vector3 worldPos2 = effectCamera.ScreenToWorldPoint(v);
        tapEffect.transform.position = worldPos2;
        tapEffect.Emit(1);

        // The tap particle above is emitted even when touch is restricted or a full-screen dialog
        // is open.
        if (restrictTouchFlag)
        {
            return;
        }

        if (StoryDialog != null && StoryDialog.activeInHierarchy)
        {
            return;
        }

        if (EndingDialog != null && EndingDialog.activeInHierarchy)
        {
            return;
        }

        if (topView != null && topView.activeInHierarchy)
        {
            return;
        }

        if (MenuDialog != null && MenuDialog.activeInHierarchy)
        {
            return;
        }

        if (HintDialog != null && HintDialog.activeInHierarchy)
        {
            return;
        }

        // Any collider on the UI layer under the tap ends handling here, so on-screen UI takes the
        // tap instead of the room behind it.
        int layerMask = 1 << LayerMask.NameToLayer("UI");
        int hitCount = Physics2D.OverlapPointNonAlloc(worldPos, hit2DArray, layerMask);
        if (hitCount > 0)
        {
            bool hitFlag = false;
            for (int i = 0; i < hitCount; i++)
            {
                hitFlag = true;
            }
            if (hitFlag)
            {
                return;
            }
        }

        // True only when the message area is showing and none of the three popup dialogs is
        // active; all four references must be non-null for this to be set.
        bool messageAreaActiveFlag = false;
        if (MessageArea != null && MessageArea.activeInHierarchy &&
            popupDialog2 != null && !popupDialog2.activeInHierarchy &&
            popupDialog1 != null && !popupDialog1.activeInHierarchy &&
            popupDialog3 != null && !popupDialog3.activeInHierarchy)
        {
            messageAreaActiveFlag = true;
        }

        // Later checks overwrite earlier ones, so the effective priority is: fade dialog with an
        // active Image, then popupDialog3, popupDialog1, popupDialog2, and finally the main or sub
        // room. For example, with popupDialog1 and popupDialog3 both active, only "GimmickPopup"
        // colliders are tested.
        int layerMask2 = 0;
        if (!SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.subRoomFlag)
        {
            layerMask2 = 1 << LayerMask.NameToLayer("MainRoom");
        }
        else
        {
            layerMask2 = 1 << LayerMask.NameToLayer("SubRoom");
        }

        if (popupDialog2 != null && popupDialog2.activeInHierarchy)
        {
            layerMask2 = 1 << LayerMask.NameToLayer("SparePopup");
        }
        if (popupDialog1 != null && popupDialog1.activeInHierarchy)
        {
            layerMask2 = 1 << LayerMask.NameToLayer("ItemPopup");
        }
        if (popupDialog3 != null && popupDialog3.activeInHierarchy)
        {
            layerMask2 = 1 << LayerMask.NameToLayer("GimmickPopup");
        }
        if (fadeDialog1 != null && fadeDialog1.activeInHierarchy)
        {
            Image fadeArea = fadeDialog1.GetComponent<Image>();
            if (fadeArea != null && fadeArea.IsActive())
            {
                layerMask2 = 1 << LayerMask.NameToLayer("GameParts");
            }
        }
        // The overlap is captured before any message popup is dismissed, so the hits reflect the
        // layer chosen above.
        int hitCount2 = Physics2D.OverlapPointNonAlloc(worldPos, hit2DArray, layerMask2);

        // Dismisses a foreground message popup if there is one; when the plain message area was
        // the only thing up, that dismissal consumes the tap.
        gestureDownAndRemoveMessagePopupFlag = RemoveMessageOnlyItemInForegroundPopup(false);

        if (messageAreaActiveFlag && gestureDownAndRemoveMessagePopupFlag)
        {
            return;
        }

        // Checked again after the refresh: if another message popup is now on top, the tap stops
        // here so messages are stepped through one per tap.
        if (RemoveMessageOnlyItemInForegroundPopup(true))
        {
            return;
        }

        // No touch events fire while an item is being acquired or while only the message area is
        // visible.
        if (gettingItemFlag)
        {
            return;
        }
        if(messageAreaActiveFlag)
        {
            return;
        }

        if (hitCount2 > 0)
        {
            for (int i = 0; i < hitCount2; i++)
            {
                Collider2D item = hit2DArray[i];

                TouchEvent t = item.GetComponentInParent<TouchEvent>();
                if(t != null)
                {
                    currentTouchEvent = t;
                    // Colliders without a TouchEvent parent are skipped. A false return from
                    // CheckAndGoTouchEvent stops processing the remaining hits of this tap.
                    if (!CheckAndGoTouchEvent(item.GetComponentInParent<RectTransform>()))
                    {
                        break;
                    }
                }
            }
            // Saves after any hit on the chosen layer, even when none of the hit colliders had a
            // TouchEvent.
            if (AutoSave)
            {
                SaveProcess(false);
            }
        }
    }

    /// <summary>
    /// Clears the per-tap flag so it does not carry over to the next gesture.
    /// </summary>
    public void OnGestureUp(GestureInfo info)
    {
        gestureDownAndRemoveMessagePopupFlag = false;
    }

    /// <summary>
    /// The "SOUND" preference works as a mute switch: effects play only while it is false. Awake
    /// and Start read it the same way for button sprites and BGM volume.
    /// </summary>
    public void PlaySoundEffect(string key)
    {
        if (!PlayerPrefsX.GetBool("SOUND"))
        {
            SeManager.Instance.PlayImmediately(key);
        }
    }

    public void PlaySoundEffectLoop(string key)
    {
        if (!PlayerPrefsX.GetBool("SOUND"))
        {
            SeManager.Instance.PlayImmediatelyLoop(key);
        }
    }

    public void StopSoundEffect(string key)
    {
        SeManager.Instance.Stop(key);
    }

    #region Saver Overide
    void Saver_OnLoaded(object obj)
    {
    }

    void Saver_OnSaved(object obj)
    {
    }
    #endregion

    /// <summary>
    /// Maps the header scroll position to arrow visibility using its absolute value. At 0 the left
    /// arrow is transparent; at 15 or more the right arrow is transparent; otherwise both are
    /// opaque. For example, -7 gives 7, so both arrows show.
    /// </summary>
    public void OnChangedScrollByScroll(int position)
    {
        int diffPos = Mathf.Abs(position);

        if (diffPos <= 0)
        {
            arrowLeft.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
            arrowRight.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        }
        else if (diffPos >= 15)
        {
            arrowLeft.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            arrowRight.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        }
        else
        {
            arrowLeft.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            arrowRight.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        }
    }

    /// <summary>
    /// Applies the same 0 / 15 thresholds as OnChangedScrollByScroll for scroll changes caused by
    /// picking up an item.
    /// </summary>
    public void OnChangedScrollByGetItem(int position)
    {
        int diffPos = Mathf.Abs(position);

        if (diffPos <= 0)
        {
            arrowLeft.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
            arrowRight.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        }
        else if (diffPos >= 15)
        {
            arrowLeft.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            arrowRight.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        }
        else
        {
            arrowLeft.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            arrowRight.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        }
    }

    #region Unity Event Functions
    /// <summary>
    /// Registers the device with awsSnsManager and caches the main camera, which OnGestureDown
    /// depends on. It then sets the sound button sprites from the mute preference and loads saved
    /// data before Start runs.
    /// </summary>
    public override void Awake()
    {
        awsSnsManager.RegisterDevice();

        if (DebugMode)
        {
            InterstitialAdZucks ad = InterAdArea.GetComponent<InterstitialAdZucks>();
            if (ad != null)
            {
                ad.enabled = false;
            }
        }
        // Cached here because OnGestureDown converts every tap through this camera.
        mainCamera = Camera.main;
        screenFader = transform.GetComponent<FadeProcess>();

        if (topView != null)
        {
            topView.SetActive(true);
        }

        Image menuSoundButtonImage = soundButtonForMenu.GetComponent<Image>();
        Image soundButtonImage = soundButton.GetComponent<Image>();
        // A false "SOUND" value means sound is on, so the "on" sprites are shown.
        if (!PlayerPrefsX.GetBool("SOUND"))
        {
            menuSoundButtonImage.sprite = spriteAtlasParts.GetSprite("bt_menu_sound_on");
            soundButtonImage.sprite = spriteAtlasParts.GetSprite("bt_sound_on");
        }
        else
        {
            menuSoundButtonImage.sprite = spriteAtlasParts.GetSprite("bt_menu_sound_off");
            soundButtonImage.sprite = spriteAtlasParts.GetSprite("bt_sound_off");
        }

        // バージョンアウト1.0.0用
        if (!PlayerPrefsX.GetBool("V1.0.0"))
        {
            // Guarded by the "V1.0.0" flag, so "CFIAS" is reset to 0 only the first time this runs
            // on a device; PlayerPrefs.Save persists both values at once.
            PlayerPrefs.SetInt("CFIAS", 0);
            PlayerPrefsX.SetBool("V1.0.0", true);
            PlayerPrefs.Save();
        }

        LoadProcess();

        storyAnimationFlag = false;
    }

    /// <summary>
    /// Starts the main BGM and creates the top and bottom AdMob banners. The BGM volume follows the
    /// mute preference, and DebugSoundOff overrides it to silent afterwards. In DebugMode every
    /// banner is hidden and the ad areas are deactivated.
    /// </summary>
    void Start()
    {
        // 音楽
        BgmManager.Instance.PlayImmediately("bgm_main");
        if (!PlayerPrefsX.GetBool("SOUND"))
        {
            BgmManager.Instance.CurrentAudioSource.volume = 1f;
        }
        else
        {
            BgmManager.Instance.CurrentAudioSource.volume = 0f;
        }
        if (DebugSoundOff)
        {
            BgmManager.Instance.CurrentAudioSource.volume = 0f;
        }

        // Admob
        bannerView1 = new BannerView(
             "YOUR_AD_UNIT_ID_TOP",
             AdSize.Banner,
             AdPosition.Top);
        bannerView2 = new BannerView(
             "YOUR_AD_UNIT_ID_BOTTOM",
             AdSize.Banner,
             AdPosition.Bottom);
        // Each banner gets its own freshly built request before loading.
        AdRequest request = new AdRequest.Builder().Build();
        bannerView1.LoadAd(request);
        AdRequest request2 = new AdRequest.Builder().Build();
        bannerView2.LoadAd(request2);

        // Unlike the later calls, menuBanner is used without a null check in the non-debug branch,
        // so the MenuAdArea object must carry a ZucksBanner component.
        ZucksBanner menuBanner = MenuAdArea.GetComponent<ZucksBanner>();

        if (DebugMode)
        {
            if (bannerView1 != null)
            {
                bannerView1.Hide();
            }
            if (bannerView2 != null)
            {
                bannerView2.Hide();
            }
            if (menuBanner != null)
            {
                menuBanner.enabled = false;
            }
            HeaderAdArea.SetActive(false);
            FooterAdArea.SetActive(false);
            MenuAdArea.SetActive(false);
        }
        else
        {
            // Outside debug mode the scene starts with only the top banner visible and the menu
            // banner component disabled.
            bannerView1.Show();
            bannerView2.Hide();
            menuBanner.enabled = false;

            if (bannerView1 != null)
            {
                bannerView1.Show();
                HeaderAdBootFlag = true;
            }
            if (bannerView2 != null)
            {
                if (FooterAdAreaBootFlag == true)
                {
                    bannerView2.Hide();
                }
            }

            if (menuBanner != null)
            {
                if (MenuAdAreaBootFlag == true)
                {
                    menuBanner.Hide();
                }
            }
        }
    }

    /// <summary>
    /// Reloads both banners, then shows exactly the ads that suit the current screen. Story or
    /// ending open hides all. The top view keeps only the header banner, the hint dialog only the
    /// footer, and the menu dialog only the menu banner. With nothing open, header and footer are
    /// shown. It is called after story transitions, once the dialogs have been switched.
    /// </summary>
    void RefreshAdView()
    {
        // Both banners are reloaded on every call, not only the first.
        AdRequest request = new AdRequest.Builder().Build();
        bannerView1.LoadAd(request);
        AdRequest request2 = new AdRequest.Builder().Build();
        bannerView2.LoadAd(request2);

        ZucksBanner menuBanner = MenuAdArea.GetComponent<ZucksBanner>();

        if (DebugMode)
        {
            if (bannerView1 != null)
            {
                bannerView1.Hide();
            }
            if (bannerView2 != null)
            {
                bannerView2.Hide();
            }
            if (menuBanner != null)
            {
                menuBanner.enabled = false;
            }
            HeaderAdArea.SetActive(false);
            FooterAdArea.SetActive(false);
            MenuAdArea.SetActive(false);
        }
        else
        {
            // Zucks広告有効化
            bannerView1.Show();
            // Both banners are shown first and the footer flag set, so the state branches below
            // can hide either of them. If no branch matches (for example, one dialog reference is
            // null), both stay shown and the menu banner stays enabled.
            bannerView2.Show();
            FooterAdAreaBootFlag = true;
            menuBanner.enabled = true;

            // A story or ending dialog takes precedence over every other screen and hides all
            // banners that have been shown.
            bool dlgShow = false;
            if (StoryDialog != null && StoryDialog.activeInHierarchy)
            {
                dlgShow = true;
            }

            if (EndingDialog != null && EndingDialog.activeInHierarchy)
            {
                dlgShow = true;
            }

            // The checks run in order, so the top view wins over the hint dialog, and the hint
            // dialog wins over the menu dialog.
            if (!dlgShow)
            {
                if (topView != null && topView.activeInHierarchy)
                {
                    if (bannerView1 != null)
                    {
                        bannerView1.Show();
                        HeaderAdBootFlag = true;
                    }
                    if (bannerView2 != null)
                    {
                        if (FooterAdAreaBootFlag == true)
                        {
                            bannerView2.Hide();
                        }
                    }

                    if (menuBanner != null)
                    {
                        if (MenuAdAreaBootFlag == true)
                        {
                            menuBanner.Hide();
                        }
                    }
                }
                else if (HintDialog != null && HintDialog.activeInHierarchy)
                {
                    // Hint screen: only the footer banner stays visible.
                    if (bannerView1 != null)
                    {
                        if (HeaderAdBootFlag == true)
                        {
                            bannerView1.Hide();
                        }
                    }
                    if (bannerView2 != null)
                    {
                        bannerView2.Show();
                        FooterAdAreaBootFlag = true;
                    }

                    if (menuBanner != null)
                    {
                        if (MenuAdAreaBootFlag == true)
                        {
                            menuBanner.Hide();
                        }
                    }
                }
                else if (MenuDialog != null && MenuDialog.activeInHierarchy)
                {
                    // Menu screen: only the menu banner is shown; it is the only place
                    // MenuAdAreaBootFlag becomes true.
                    if (bannerView1 != null)
                    {
                        if (HeaderAdBootFlag == true)
                        {
                            bannerView1.Hide();
                        }
                    }
                    if (bannerView2 != null)
                    {
                        if (FooterAdAreaBootFlag == true)
                        {
                            bannerView2.Hide();
                        }
                    }

                    if (menuBanner != null)
                    {
                        menuBanner.Show();
                        MenuAdAreaBootFlag = true;
                    }
                }
                else if ((topView != null && !topView.activeInHierarchy) &&
                         (HintDialog != null && !HintDialog.activeInHierarchy) &&
                         (MenuDialog != null && !MenuDialog.activeInHierarchy) &&
                         (StoryDialog != null && !StoryDialog.activeInHierarchy) &&
                         (EndingDialog != null && !EndingDialog.activeInHierarchy)
                        )
                {
                    // Plain game screen: header and footer banners, with the menu banner hidden.
                    if (bannerView1 != null)
                    {
                        bannerView1.Show();
                        HeaderAdBootFlag = true;
                    }
                    if (bannerView2 != null)
                    {
                        bannerView2.Show();
                        FooterAdAreaBootFlag = true;
                    }

                    if (menuBanner != null)
                    {
                        if (MenuAdAreaBootFlag == true)
                        {
                            menuBanner.Hide();
                        }
                    }
                }
            }
            else
            {
                // Because FooterAdAreaBootFlag was set just above, the footer banner is always
                // hidden here; the header and menu banners are hidden only if they were shown
                // before.
                if (bannerView1 != null)
                {
                    if (HeaderAdBootFlag == true)
                    {
                        bannerView1.Hide();
                    }
                }
                if (bannerView2 != null)
                {
                    if (FooterAdAreaBootFlag == true)
                    {
                        bannerView2.Hide();
                    }
                }

                if (menuBanner != null)
                {
                    if (MenuAdAreaBootFlag == true)
                    {
                        menuBanner.Hide();
                    }
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Resets every progress collection, the room manager state and both serialized strings, marks
    /// the data unsaved, and writes it out with SaveProcess(true).
    /// </summary>
    private void AllInitProcess()
    {
        saveData.itemDatas.Clear();
        saveData.roomManagerItem = new RoomManagerItem();
        saveData.gameBoolDatas.Clear();
        saveData.gameIntDatas.Clear();
        saveData.hintDatas.Clear();
        saveData.serizlizedGameBoolDatas = string.Empty;
        saveData.serizlizedGameIntDatas = string.Empty;
        saveData.saved = false;
        SaveProcess(true);
    }

    /// <summary>
    /// Hides the game chrome and ads, fades out immediately, configures the StoryController, and
    /// activates the story dialog last. The controller is looked up by the child path
    /// "Container/StoryItems/Text", so renaming that hierarchy makes GetComponent run on a null
    /// Transform.
    /// </summary>
    private void DisplayStory(string storyId, string backgroundImageId, bool isOpening = false)
    {
        if (StoryDialog != null)
        {
            HeaderArea.SetActive(false);
            FooterArea.SetActive(false);

            // Banners are closed before the header and footer ad areas are deactivated, so no ad
            // stays visible over the story.
            CloseAllAdView();

            HeaderAdArea.SetActive(false);
            FooterAdArea.SetActive(false);
            CloseAllMoveButtons();

            StartFadeAnimation(FadeAnimation.FADE_OUT_IM);

            // The opening flag and scenario list are set before InitAndStart so the controller
            // starts with the right content.
            StoryController storyController = StoryDialog.transform.Find("Container/StoryItems/Text").GetComponent<StoryController>();
            storyController.SetUpForOpening(isOpening);
            storyController.scenarioList = StoryItems.GetStoryListFromId(storyId);
            storyController.InitAndStart(storyId);

            StoryDialog.SetActive(true);
        }
    }

    /// <summary>
    /// Runs the opening-to-game transition on one timeline. At 0 s it plays the warp sound, blocks
    /// touch and hides the header and footer. At 1 s the fade-out starts, at 2 s the slow fade-in,
    /// at 3.5 s the story dialog closes. At 7 s the UI and ads return and touch is released.
    /// storyAnimationFlag blocks a second call until the 7 s step.
    /// </summary>
    public void ClosePopupToStartGame()
    {
        if (!storyAnimationFlag)
        {
            storyAnimationFlag = true;

            PlaySoundEffect("se_warp");
            RestrictTouch();

            HeaderArea.SetActive(false);
            FooterArea.SetActive(false);

            // The fader is switched to its second texture for this transition and back to the
            // first in the 7 s step.
            FadeImage fadeImage = screenFader.fade.GetComponent<FadeImage>();
            fadeImage.SetTexture2();
            StartCoroutine(DelayMethod(1f, () =>
            {
                screenFader.Fadeout(2.5f, 3.5f);
            }));

            StartCoroutine(DelayMethod(2f, () =>
            {
                StartFadeAnimation(FadeAnimation.FADE_IN_SL);
            }));

            StartCoroutine(DelayMethod(3.5f, () =>
            {
                StoryDialog.SetActive(false);
            }));

            StartCoroutine(DelayMethod(7.0f, () =>
            {
                HeaderArea.SetActive(true);
                FooterArea.SetActive(true);

                HeaderAdArea.SetActive(true);
                FooterAdArea.SetActive(true);
                RefreshAdView();

                fadeImage.SetTexture1();
                ReleaseTouch();
                storyAnimationFlag = false;

                // The blink is stopped before it is started, so each arrow restarts from the same
                // state.
                arrowLeft.transform.GetComponent<ArrowBlinker>().stopBlink();
                arrowRight.transform.GetComponent<ArrowBlinker>().stopBlink();

                arrowLeft.transform.GetComponent<ArrowBlinker>().startBlink();
                arrowRight.transform.GetComponent<ArrowBlinker>().startBlink();

                // The opening messages are shown only once per save ("keM01") and only when the
                // player is in room "bg_game01_01"; the key is set after the popups are created.
                if (!DictionaryExtensions.TryGetValueEx(saveData.gameBoolDatas, "keM01", false))
                {
                    if (SingletonMonoBehaviour<RoomManager>.Instance.CurrentRoomItem.roomId.Equals("bg_game01_01"))
                    {
                        List<string> notifyItems = new List<string>();
                        notifyItems.Add("何とかして、この世界から抜け出せないだろうか");
                        notifyItems.Add("どうやらここは、古新聞に掲載されていた事件現場のようだ");
                        notifyItems.Add("いかにも昭和後期といった、和室がメインの日本家屋");
                        notifyItems.Add("……タイムスリップでもしたのだろうか");
                        notifyItems.Add("知らない場所に迷い込んでしまったようだ");
                        notifyItems.Add("ここはどこだ");
                        CreateAndOpenMessages(PopupType.POPUP_MESSAGE, notifyItems);

                        DictionaryExtensions.AddOrReplace(saveData.gameBoolDatas, "keM01", true);
                    }
                }
            }));
        }
    }

    /// <summary>
    /// Closes a story with a 1.5 s curtain fade. story002, story003 and story004 lead to the ending
    /// dialog; any other id restores the header, footer and ad areas. storyAnimationFlag blocks
    /// repeat calls until the fade step finishes.
    /// </summary>
    public void ClosePopupDialogStory(string storyId)
    {
        if (!storyAnimationFlag)
        {
            storyAnimationFlag = true;

            PlaySoundEffect("se_curtain");

            FadeImage fadeImage = screenFader.fade.GetComponent<FadeImage>();
            fadeImage.SetTexture1();
            screenFader.Fadeout(1.5f, 1.5f);

            StartCoroutine(DelayMethod(1.5f, () =>
            {
                StartFadeAnimation(FadeAnimation.FADE_IN_IM);

                if (storyId.Equals("story002") ||
                    storyId.Equals("story003") ||
                    storyId.Equals("story004"))
                {
                    EndingDialog.SetActive(true);
                }
                else
                {
                    HeaderArea.SetActive(true);
                    FooterArea.SetActive(true);

                    HeaderAdArea.SetActive(true);
                    FooterAdArea.SetActive(true);
                }
                StoryDialog.SetActive(false);
                // Runs after StoryDialog is deactivated and EndingDialog possibly activated, so
                // RefreshAdView sees the final screen and hides the banners for the ending.
                RefreshAdView();
                storyAnimationFlag = false;
            }));

            StartCoroutine(DelayMethod(4.0f, () =>
            {
            }));
        }
    }

    /// <summary>
    /// Plays the opening story once per save, gated by "keop1". Setting the sprite's name keeps it
    /// equal to its atlas key.
    /// </summary>
    private void StartProcess()
    {
        if (!DictionaryExtensions.TryGetValueEx(saveData.gameBoolDatas, "keop1", false))
        {
            Image storyBackgroundImage = StoryDialog.transform.Find("Container/Background/Image").GetComponent<Image>();
            storyBackgroundImage.sprite = spriteAtlasBackground.GetSprite("bg_beginnig01");
            storyBackgroundImage.sprite.name = "bg_beginnig01";

            DisplayStory("story001", "bg_beginnig01", true);
            DictionaryExtensions.AddOrReplace(saveData.gameBoolDatas, "keop1", true);
        }
        // Cleared every time, because CallKeyEvent001 keeps "ke001" true while its sequence runs;
        // a save made during that sequence would otherwise block the event permanently.
        DictionaryExtensions.AddOrReplace(saveData.gameBoolDatas, "ke001", false);
    }

    /// <summary>
    /// メッセージ表示
    /// </summary>
    private void CreateAndOpenMessages(int type, List<string> messages)
    {
        // Only the first message gets true as the first CreatePopupItem argument. OpenPopupArea is
        // called once after all popups are created, even when the list is empty.
        for (int i = 0; i < messages.Count; i++)
        {
            if (i == 0)
            {
                CreatePopupItem(true, type, messages[i], false, false, null, null, null, null);
            }
            else
            {
                CreatePopupItem(false, type, messages[i], false, false, null, null, null, null);
            }
        }
        OpenPopupArea();
    }

    /// <summary>
    /// Cycles the popup item through suffixes d, b, e, c, e, b and finally a, one step per second
    /// from 1.5 s to 7.5 s, with a switch sound on each step except the last. "ke001" is true for
    /// the whole run, so further calls return false until it ends. Returns true only when a
    /// sequence was started.
    /// </summary>
    private bool CallKeyEvent001(EventItem thisEventItem)
    {
        bool isStarted = false;
        if (!DictionaryExtensions.TryGetValueEx(saveData.gameBoolDatas, "ke001", false))
        {
            RestrictTouch();
            DictionaryExtensions.AddOrReplace(saveData.gameBoolDatas, "ke001", true);
            EventItem tmpItem = thisEventItem;

            // Every step changes the same tmpItem and redraws it through
            // ChangeStateOfItemInPopupDialog1, so the steps must stay in time order.
            StartCoroutine(DelayMethod(1.5f, () =>
            {
                tmpItem.eventIdSuffix = "d";
                ChangeStateOfItemInPopupDialog1(tmpItem);
                PlaySoundEffect("se_switch1");
            }));

            StartCoroutine(DelayMethod(2.5f, () =>
            {
                tmpItem.eventIdSuffix = "b";
                ChangeStateOfItemInPopupDialog1(tmpItem);
                PlaySoundEffect("se_switch1");
            }));

            StartCoroutine(DelayMethod(3.5f, () =>
            {
                tmpItem.eventIdSuffix = "e";
                ChangeStateOfItemInPopupDialog1(tmpItem);
                PlaySoundEffect("se_switch1");
            }));

            StartCoroutine(DelayMethod(4.5f, () =>
            {
                tmpItem.eventIdSuffix = "c";
                ChangeStateOfItemInPopupDialog1(tmpItem);
                PlaySoundEffect("se_switch1");
            }));

            StartCoroutine(DelayMethod(5.5f, () =>
            {
                tmpItem.eventIdSuffix = "e";
                ChangeStateOfItemInPopupDialog1(tmpItem);
                PlaySoundEffect("se_switch1");
            }));

            StartCoroutine(DelayMethod(6.5f, () =>
            {
                tmpItem.eventIdSuffix = "b";
                ChangeStateOfItemInPopupDialog1(tmpItem);
                PlaySoundEffect("se_switch1");
            }));

            // The final step restores suffix "a", clears the running flag and releases touch,
            // which was restricted for the whole sequence.
            StartCoroutine(DelayMethod(7.5f, () =>
            {
                tmpItem.eventIdSuffix = "a";
                ChangeStateOfItemInPopupDialog1(tmpItem);
                DictionaryExtensions.AddOrReplace(saveData.gameBoolDatas, "ke001", false);
                ReleaseTouch();
            }));
            isStarted = true;
        }
        return isStarted;
    }

    /// <summary>
    /// Unlocks the drawer once per save, gated by "ke002". It succeeds only when the selected key
    /// item is "item006" and RemoveKeyItem reports removing it. Then it plays the key sound, marks
    /// "ke002" and shows one message popup. Returns false if it was already done, nothing is
    /// selected, or another item is selected.
    /// </summary>
    private bool CallKeyEvent002()
    {
        bool isResult = false;
        if (!DictionaryExtensions.TryGetValueEx(saveData.gameBoolDatas, "ke002", false))
        {
            if (currentSelectedItem != null)
            {
                if (currentSelectedItem.keyId != null)
                {
                    if (currentSelectedItem.keyId.Equals("item006"))
                    {
                        isResult = RemoveKeyItem(currentSelectedItem.keyId);
                    }
                }
            }

            // The flag is set only after a successful removal, so a failed attempt can be retried.
            if (isResult)
            {
                PlaySoundEffect("se_key1");
                DictionaryExtensions.AddOrReplace(saveData.gameBoolDatas, "ke002", true);
                string message = string.Empty;
                message = "引き出しのカギを開けた";

                CreatePopupItem(true, PopupType.POPUP_MESSAGE, message, false, false, null, null, null, null);
                OpenPopupArea();
            }
        }

        return isResult;
    }
}
