/*
 * Builds the scrollable list of hint buttons from the game manager's save data and lets the player
 * unlock a hint or its answer by watching a rewarded video. A DisplayMessageFor… call stores the
 * chosen item, its index and whether the answer is meant. The OK button then calls OnShowAd, which
 * plays the first ready video from Maio, nend or AdMob. Whichever network reports a reward calls
 * UnlockHint, which sets the flag on the stored item, saves, and hides the matching lock image.
 * The detail view slides the parent panel sideways and back, guarded by a shared flag.
 */
using UnityEngine;
using UnityEngine.UI;
using SaveGameFree;
using System.Collections.Generic;
using System;
//広告
using GoogleMobileAds;
using GoogleMobileAds.Api;
using System.Runtime.InteropServices;

public class SelectHintController : MonoBehaviour {

	public GameObject parentView;
	public GameObject listParentView;
	public GameObject detailParentView;

	public GameObject buttonPrefab;

	public GameObject messageDialog1;
	public GameObject	messageDialog2;

	public GameObject backButton;

	/// <summary>
	/// Index into both hintButtonList and the save's hint list; the unlock dialogs set it, and
	/// UnlockHint and displayErrorMessage read it.
	/// </summary>
	private int selectedIndex;
	/// <summary>
	/// True when the pending reward unlocks the answer, false when it unlocks the hint.
	/// </summary>
	private bool answerFlag;
	/// <summary>
	/// The item a reward will unlock; it stays null until a dialog opens, so a reward before that
	/// changes nothing.
	/// </summary>
	private HintItem selectedHintItem;

	private RewardBasedVideoAd rewardBasedVideo;

	[DllImport("__Internal")] static extern void adjustToOpenAdView();
	[DllImport("__Internal")] static extern void adjustToCloseAdView();

	//ヒントボタンリスト
	private List<GameObject> hintButtonList = new List<GameObject>();

	public Vector2 savedPositionForParentList;
	public Vector2 savedPositionForParentDetail;

	//Nend動画関連
	private NendUnityPlugin.AD.Video.NendAdRewardedVideo	m_RewardedVideoAd;

	/// <summary>
	/// Set while the detail view is shown; it stops RefreshDetailView and ButtonClickForBack from
	/// each shifting the panel twice in a row.
	/// </summary>
	private bool detailActive = false;

	public event NendUnityPlugin.AD.Video.NendAdRewardedVideo.NendAdVideoRewarded Rewarded;

	/// <summary>
	/// Hides both dialogs before anything can open them, builds the buttons, starts on the list
	/// view and records both views' anchored positions.
	/// </summary>
	void Awake() {
		//メッセージダイアログを出さないようにする
		messageDialog1.SetActive(false);
		messageDialog2.SetActive(false);

		createSelectHintButtons();

		listParentView.SetActive(true);
		detailParentView.SetActive(false);

		RectTransform listParentViewRt = (RectTransform)listParentView.transform;
		savedPositionForParentList = listParentViewRt.anchoredPosition;

		RectTransform detailParentViewRt = (RectTransform)detailParentView.transform;
		savedPositionForParentDetail = detailParentViewRt.anchoredPosition;
	}

	public void OpenListParentView() {
		listParentView.SetActive(true);
		detailParentView.SetActive (false);
	}

	public void OpenDetailParentView() {
		listParentView.SetActive(false);
		detailParentView.SetActive (true);
	}

	/// <summary>
	/// Subscribes to all three ad networks and starts loading each one, so a video can be ready by
	/// the time the player confirms an unlock.
	/// </summary>
	void Start() {

		//MAIOイベントハンドラ登録
		Maio.OnFinishedAd += OnFinishedAd;
		Maio.OnClosedAd += OnClosedAd;
		Maio.OnFailed += OnFailed;

		if (AppProperty.Define.adTestMode)
		{
			Maio.SetAdTestMode(true);
		}

		Maio.Start("YOUR_MAIO_MEDIA_ID");


		//NEND動音声動画ロード
		m_RewardedVideoAd = NendUnityPlugin.AD.Video.NendAdRewardedVideo.NewVideoAd("YOUR_NEND_SPOT_ID",
			"YOUR_NEND_API_KEY");
		// 動画の読み込みに失敗した時に呼ばれるハンドラを登録
		m_RewardedVideoAd.AdFailedToLoad += (NendUnityPlugin.AD.Video.NendAdVideo instance, int errorCode) => {

		};

		// 動画が閉じられたときに呼ばれるハンドラを登録
		m_RewardedVideoAd.AdClosed += (NendUnityPlugin.AD.Video.NendAdVideo instance) => {

			//Maio動画すぐロードする
			Maio.Start("YOUR_MAIO_MEDIA_ID");
			//nend動画しすぐロードする
			RequestNendRewardVideo();
		};

		// 動画の再生が完了してリワードを獲得したときに呼ばれるハンドラを登録
		m_RewardedVideoAd.Rewarded += (NendUnityPlugin.AD.Video.NendAdVideo instance, NendUnityPlugin.AD.Video.NendAdRewardedItem rewardedItem) => {
			// A finished nend video logs the reward and unlocks; the reward's name and amount do
			// not change what gets unlocked.
			Debug.Log("CurrencyName = " + rewardedItem.currencyName);
			Debug.Log("CurrencyAmount = " + rewardedItem.currencyAmount);

			UnlockHint();
		};

		//動画ロード
		RequestNendRewardVideo();

		// AdMob exposes one shared rewarded-video object, so the handlers added here are removed
		// again in OnDestroy.
		this.rewardBasedVideo = RewardBasedVideoAd.Instance;

		// RewardBasedVideo events
		this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
		this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
		this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;

		RequestRewardBasedVideo();
	}

	/// <summary>
	/// The null check covers calls made before Start has created the nend ad.
	/// </summary>
	private void RequestNendRewardVideo() {
		if(m_RewardedVideoAd != null) {
			m_RewardedVideoAd.Load();
		}
	}

	private void RequestRewardBasedVideo()
	{
			if (rewardBasedVideo != null)
			{
				AdRequest request = new AdRequest.Builder().Build();
				this.rewardBasedVideo.LoadAd(request, "YOUR_ADMOB_REWARDED_UNIT_ID");
			}
}

	///リワードビデオ広告を正常に再生を完了した際のイベントに
	///呼ばれる（普通はこのイベント時にゲーム内通貨を付与する）
	public void HandleRewardBasedVideoRewarded(
		object sender, Reward args)
	{
		// The reward is always one unlock of the selected item.
		UnlockHint();
	}

	///リワードビデオ広告をクローズしたイベントに呼ばれる
	public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{
		// Closing an AdMob video reloads all three networks, while the nend close handler in Start
		// reloads only Maio and nend.
		Maio.Start("YOUR_MAIO_MEDIA_ID");
		//nend動画しすぐロードする
		RequestNendRewardVideo();
		//adAdmob広告しすぐロードする
		RequestRewardBasedVideo();
	}

	///リワードビデオ広告のロードが失敗した時のイベントに
	///呼ばれる
	public void HandleRewardBasedVideoFailedToLoad(
		object sender, AdFailedToLoadEventArgs args)
	{
	}

	//メッセージ表示後にOKボタンを押したらVIDEO広告表示
	public void OnShowAd() {
		// Tries the networks in a fixed order (Maio, then nend, then AdMob) and shows only the
		// first with a video ready. When none is ready, the player sees the error dialog and every
		// network is asked to load again for the next try.
		if (Maio.CanShow()) {
			Maio.Show ();
		} else if (m_RewardedVideoAd.IsLoaded()) {
			m_RewardedVideoAd.Show();
		} else if (rewardBasedVideo.IsLoaded()) {
			rewardBasedVideo.Show();
		} else {
			displayErrorMessage();
			//Maio動画すぐロードする
			Maio.Start("YOUR_MAIO_MEDIA_ID");
			//nend動画しすぐロードする
			RequestNendRewardVideo();
			RequestRewardBasedVideo();
		}
	}

	/// <summary>
	/// Undoes the subscriptions from Start; otherwise the static Maio events and the shared AdMob
	/// object would keep calling into this destroyed component.
	/// </summary>
	public void OnDestroy() {
		//MAIOイベントハンドラ解除
		Maio.OnFinishedAd -= OnFinishedAd;
		Maio.OnClosedAd -= OnClosedAd;
		Maio.OnFailed -= OnFailed;

		m_RewardedVideoAd.Release();

		//アドMOB
		this.rewardBasedVideo.OnAdClosed -= this.HandleRewardBasedVideoClosed;
		this.rewardBasedVideo.OnAdRewarded -= this.HandleRewardBasedVideoRewarded;
		this.rewardBasedVideo.OnAdFailedToLoad -= this.HandleRewardBasedVideoFailedToLoad;
	}

	/// <summary>
	/// OnInitialized, OnChangedCanShow, OnStartAd and OnClickedAd have empty bodies and are not
	/// subscribed in Start.
	/// </summary>
	public void OnInitialized()
	{
	}

	public void OnChangedCanShow(string zoneId, bool newValue)
	{
	}

	public void OnStartAd(string zoneId)
	{
	}

	//広告が再生完了したタイミングで呼ばれます
	public void OnFinishedAd(string zoneId, int playtime, bool skipped, string rewardParam)
	{

		// Unlocks whatever the skipped flag and reward parameter passed by Maio say.
		UnlockHint();
	}

	public void OnClickedAd(string zoneId)
	{

	}

	public void OnClosedAd(string zoneId)
	{
	}

	public void OnFailed(string zoneId, Maio.FailReason reason)
	{

	}

	void Saver_OnLoaded(System.Object obj) {
	}

	void Saver_OnSaved(System.Object obj) {
	}

	/// <summary>
	/// Makes one button per entry in the save's hint list, in list order. Index i in
	/// hintButtonList, the button's hintIndex and the save's hint list therefore all refer to the
	/// same item.
	/// </summary>
	private void createSelectHintButtons() {
		RectTransform scrollContentRt = listParentView.transform.Find("Viewport/Content").GetComponent<RectTransform> ();
		VerticalLayoutGroup scrollContentVlg = scrollContentRt.GetComponent<VerticalLayoutGroup> ();
		float scrollContentVerticalSpacing = scrollContentRt.GetComponent<VerticalLayoutGroup>().spacing;
		float selectHintButtonWidth = buttonPrefab.GetComponent<LayoutElement> ().preferredWidth;
		float selectHintButtonHeight = buttonPrefab.GetComponent<LayoutElement> ().preferredHeight;

		//ヒントをメモリに持つように変更
		for(int i = 0; i < SingletonMonoBehaviour<GameManager>.Instance.saveData.hintDatas.Count; i++) {
			//選択ヒント一覧ボタンを作る
			HintItem hintItem = SingletonMonoBehaviour<GameManager>.Instance.saveData.hintDatas [i];

			GameObject selectHintButton = GameObject.Instantiate (buttonPrefab);
			// Passing false keeps the prefab's local layout values instead of its world position,
			// so the vertical layout group places it.
			selectHintButton.transform.SetParent (scrollContentVlg.transform, false);

			//選択ヒントタイトルを作る
			RectTransform hintTitleTextRt = selectHintButton.transform.Find ("TitleText").GetComponent<RectTransform>();
			Text hintTitleText = hintTitleTextRt.GetComponent<Text>();
			hintTitleText.text = hintItem.hintTitleJP;

			// The lock images start visible from the prefab and are hidden only for parts already
			// unlocked; an item with both flags set shows no lock.
			if(hintItem.unlockHint) {
				//ヒントロック画像を作る
				RectTransform hintLockImageRt = selectHintButton.transform.Find("HintLockImage").GetComponent<RectTransform>();
				Image hintLockImage = hintLockImageRt.GetComponent<Image>();
				hintLockImage.enabled = false;
			}

			if(hintItem.unlockAnswer) {
				//アンサーロック画像を作る
				RectTransform answerLockImageRt = selectHintButton.transform.Find("AnswerLockImage").GetComponent<RectTransform>();
				Image answerLockImage = answerLockImageRt.GetComponent<Image>();
				answerLockImage.enabled = false;
			}

			SelectHintButton selectHintButtonScript = selectHintButton.GetComponent<SelectHintButton>();
			selectHintButtonScript.hintItem = hintItem;
			selectHintButtonScript.hintIndex = i;

			hintButtonList.Add(selectHintButton);
		}
	}

	//リストクリック時のスクロールビューを再表示
	public void ResetScrollPositionForParentList() {
		ScrollRect parentScrollView = listParentView.GetComponent<ScrollRect> ();
		// (0, 1) scrolls to the top, since a vertical normalized position of 1 is the top edge.
		parentScrollView.normalizedPosition = new Vector2 (0.0f, 1.0f);
	}

	//戻るクリック時のスクロールビューを再表示
	public void ResetScrollPositionForParentDetail() {
		ScrollRect parentScrollView = detailParentView.GetComponent<ScrollRect> ();
		parentScrollView.normalizedPosition = new Vector2 (0.0f, 1.0f);
	}

	/// <summary>
	/// Remembers which item and part the next reward unlocks. A null item leaves the earlier
	/// selection and message in place, but the dialog still opens.
	/// </summary>
	public void DisplayMessageForUnlockHint(HintItem receivedHintItem, int receivedHintIndex) {
		if(messageDialog2 != null && receivedHintItem != null) {
			selectedHintItem = receivedHintItem;
			selectedIndex = receivedHintIndex;
			answerFlag = false;
			Text messageText = messageDialog2.transform.Find ("Container/MessageBlock/Message").GetComponent<Text> ();
			//デバイスの言語に依存
			if (Application.systemLanguage.ToString() == "Japanese") {
				messageText.text = "動画を視聴して\nヒントを解放しますか？";
			} else {
				messageText.text = "Would you like to watch videos and unlock hint？";
			}
		}
		messageDialog2.SetActive (true);
	}

	public void DisplayMessageForUnlockAnswer(HintItem receivedHintItem, int receivedHintIndex) {
		if(messageDialog2 != null && receivedHintItem != null) {
			selectedHintItem = receivedHintItem;
			selectedIndex = receivedHintIndex;
			answerFlag = true;
			Text messageText = messageDialog2.transform.Find ("Container/MessageBlock/Message").GetComponent<Text> ();
			//デバイスの言語に依存
			if (Application.systemLanguage.ToString() == "Japanese") {
				messageText.text = "動画を視聴して\n答えを解放しますか？";
			} else {
				messageText.text = "Would you like to watch videos and unlock answer？";
			}
		}
		messageDialog2.SetActive (true);
	}

	/// <summary>
	/// Fills the detail text with the hint or answer description, turning literal backslash-n pairs
	/// from the data into line breaks. It then switches to the detail view and moves the parent 750
	/// units left. ButtonClickForBack moves it 750 right, so with the detailActive guard a start at
	/// x = 0 goes to -750 and back to 0.
	/// </summary>
	public void RefreshDetailView(HintItem receivedHintItem, bool answer) {
		ResetScrollPositionForParentDetail ();

		if (!detailActive) {
			Text descriptionText = detailParentView.transform.Find ("Viewport/Content/Text").GetComponent<Text> ();
			if( answer ) {
				descriptionText.text = receivedHintItem.hintAnswerDescriptionJP.Replace ("\\n", "\n");
			}else {
				descriptionText.text = receivedHintItem.hintDescriptionJP.Replace ("\\n", "\n");
			}
			backButton.SetActive (true);
			detailActive = true;
			OpenDetailParentView ();
			parentView.transform.localPosition = new Vector3(parentView.transform.localPosition.x - 750.0f,parentView.transform.localPosition.y,parentView.transform.localPosition.z);
		}
	}

	//SE再生
	private void PlaySoundEffect(string key) {
		// The sound plays only when the stored SOUND boolean is false.
		if(!PlayerPrefsX.GetBool("SOUND")) {
			SeManager.Instance.PlayImmediately(key);
		}
	}

	/// <summary>
	/// Does nothing unless the detail view is open, which keeps the 750-unit shifts paired.
	/// </summary>
	public void ButtonClickForBack() {
		if (detailActive) {
			PlaySoundEffect ("se_button1");
			backButton.SetActive (false);
			detailActive = false;
			OpenListParentView ();
			parentView.transform.localPosition = new Vector3 (parentView.transform.localPosition.x + 750.0f, parentView.transform.localPosition.y, parentView.transform.localPosition.z);
		}
	}

	public void ButtonClickForUnlockOk() {
		//ダイアログを消す
		messageDialog2.SetActive(false);

		//SE再生
		PlaySoundEffect ("se_button1");

		// The dialog is hidden and the click sound played before the video takes over.
		OnShowAd();
	}

	//エラー用のダイアログを表示
	public void displayErrorMessage() {
		// Shows the dialog only when selectedIndex is inside the save's hint list, for example
		// index 3 with 5 hints.
		if(messageDialog1 != null && SingletonMonoBehaviour<GameManager>.Instance.saveData.hintDatas.Count > selectedIndex) {
			Text messageText = messageDialog1.transform.Find ("Container/MessageBlock/Message").GetComponent<Text> ();
			//デバイスの言語に依存
			if (Application.systemLanguage.ToString() == "Japanese") {
				messageText.text = "動画広告の読み込みができません。時間を空けて再度お試しください";
			} else {
				messageText.text = "You can not load video ads.Please leave a while and try again.";
			}
			messageDialog1.SetActive(true);
		}
	}

	//ヒントアンロック処理
	public void UnlockHint() {
		// Runs from whichever network's reward callback fires, using the item and answerFlag
		// stored when the dialog opened.
		if(selectedHintItem != null) {
			if(answerFlag) {
				selectedHintItem.unlockAnswer = true;
			}else {
				selectedHintItem.unlockHint = true;
			}
			// Writes the whole save data first, so the unlock is stored before the UI is updated.
			Saver.Save(SingletonMonoBehaviour<GameManager>.Instance.saveData, "SAVE_V1.0.0");

			//選択中のヒントのロック画像を非表示
			if(hintButtonList.Count > selectedIndex) {
				GameObject hintButton = hintButtonList[selectedIndex];
				RectTransform lockImageRt;
				if(answerFlag) {
					lockImageRt = hintButton.transform.Find("AnswerLockImage").GetComponent<RectTransform>();
				}else {
					lockImageRt = hintButton.transform.Find("HintLockImage").GetComponent<RectTransform>();
				}
				Image lockImage = lockImageRt.GetComponent<Image>();
				lockImage.enabled = false;

				// The same dialog used for load errors reports the successful unlock here.
				if(messageDialog1 != null && SingletonMonoBehaviour<GameManager>.Instance.saveData.hintDatas.Count > selectedIndex) {
					Text messageText = messageDialog1.transform.Find ("Container/MessageBlock/Message").GetComponent<Text> ();
					if(answerFlag) {
						//デバイスの言語に依存
						if (Application.systemLanguage.ToString() == "Japanese") {
							messageText.text = "答えを解放しました！";
						} else {
							messageText.text = "New answer has been unlocked!";
						}
					}else {
						//デバイスの言語に依存
						if (Application.systemLanguage.ToString() == "Japanese") {
							messageText.text = "ヒントを解放しました！";
						} else {
							messageText.text = "New hint has been unlocked!";
						}
					}
					messageDialog1.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Locks every button again and clears the unlock flags on the items the buttons held.
	/// </summary>
	public void ResetUnlockDataForParentList() {
		RectTransform scrollContentRt = listParentView.transform.Find("Viewport/Content") as RectTransform;
		// Loops over childCount but indexes hintButtonList, which assumes the content holds only
		// these buttons in list order. Each button is then pointed at the save's hint item.
		for (int i = 0; i < scrollContentRt.childCount; i++) {
			GameObject selectHintButton = hintButtonList [i];
			SelectHintButton script = selectHintButton.GetComponent<SelectHintButton> ();

			if(script.hintItem.unlockHint) {
				RectTransform hintLockImageRt;
				hintLockImageRt = selectHintButton.transform.Find("HintLockImage").GetComponent<RectTransform>();
				Image hintLockImage = hintLockImageRt.GetComponent<Image>();
				hintLockImage.enabled = true;
				script.hintItem.unlockHint = false;
			}

			if(script.hintItem.unlockAnswer) {
				RectTransform answerLockImageRt;
				answerLockImageRt = selectHintButton.transform.Find("AnswerLockImage").GetComponent<RectTransform>();
				Image answerLockImage = answerLockImageRt.GetComponent<Image>();
				answerLockImage.enabled = true;
				script.hintItem.unlockAnswer = false;
			}
			script.hintItem = SingletonMonoBehaviour<GameManager>.Instance.saveData.hintDatas [i];
		}
	}

	/// <summary>
	/// Hides both dialogs, whichever one is open.
	/// </summary>
	public void ButtonClickForUnlockCancel() {
		//ダイアログを消す
		messageDialog1.SetActive(false);
		messageDialog2.SetActive(false);

		//SE再生
		PlaySoundEffect ("se_button1");
	}
}
