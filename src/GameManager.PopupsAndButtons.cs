using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
using SaveGameFree;
using Attributes;

using SocialConnector;

public partial class GameManager : SingletonMonoBehaviour<GameManager> {

    private bool CheckAndSynthesizeItemInPopupDialog1() {
        bool result = false;
        // ポップアップがまだ対象物アイテムの場合
        if (popupDialog1 != null && popupDialog1.activeInHierarchy && currentItemInPopup != null
            && selectedItemFlag && currentSelectedItem != null
            && currentSelectedItem.keySynthesisItemIdList != null && currentItemInPopup.keySynthesisItemIdList != null
            && currentSelectedItem.keySynthesisItemIdList.Count > 0 && currentItemInPopup.keySynthesisItemIdList.Count > 0) {

            // アイテムIDのリストを作る
            List<string> itemIdList = new List<string>();
            for (int i = 0; i < currentItemInPopup.keySynthesisItemIdList.Count; i++) {
                itemIdList.Add(currentItemInPopup.keySynthesisItemIdList[i]);
            }
            for (int j = 0; j < currentSelectedItem.keySynthesisItemIdList.Count; j++) {
                itemIdList.Add(currentSelectedItem.keySynthesisItemIdList[j]);
            }
            
            // 作るアイテムの合成記述を取り出す
            List<KeyItem> keySynthesisItemList = new List<KeyItem> ();
            for (int i = 0; i < itemIdList.Count; i++) {
                string tmpItemId = itemIdList[i];
                for (int j = 0; j < KeyItems.keyItems.Count; j++) {
                    KeyItem item = KeyItems.keyItems[j];
                    if(item.keyId.Equals(tmpItemId)) {
                        keySynthesisItemList.Add (item);
                    }
                }
            }

            // 必要な材料が揃っているかを判断する
            KeyItem synthItemIfExist = null;
            for (int i = 0; i < keySynthesisItemList.Count; i++) {
                
                // 作る対象のitemIdのリストを作る
                List<string> tmpItemIdList = new List<string>();
                tmpItemIdList.Add (currentItemInPopup.keyId);
                tmpItemIdList.Add (currentSelectedItem.keyId);
                
                KeyItem tmpSynthesisItem = keySynthesisItemList[i];
                for (int j = 0; j < tmpSynthesisItem.keyMaterialItemIdList.Count; j++) {
                    string tmpItemId = tmpSynthesisItem.keyMaterialItemIdList[j];
                    for (int k = 0; k < tmpItemIdList.Count; k++) {
                        string tmp2ItemId = tmpItemIdList[k];
                        if(tmp2ItemId.Equals(tmpItemId)) {
                            tmpItemIdList.RemoveAt(k);
                            break;
                        }
                    }
                    if(tmpItemIdList.Count == 0) {
                        synthItemIfExist = tmpSynthesisItem;
                        break;
                    }
                }
                tmpItemIdList.Clear();
                tmpItemIdList = null;
                // アイテムが合成されるのを抜ける
                if(synthItemIfExist != null) {
                    break;
                }
            }
            keySynthesisItemList.Clear();
            keySynthesisItemList = null;

            // 合成が可能であればセーブデータもろもろを更新する
            if(synthItemIfExist != null) {
                KeyItem oldKeyItem01 = saveData.itemDatas.Find((KeyItem item) => item.keyId.Equals (currentItemInPopup.keyId));
                KeyItem oldKeyItem02 = saveData.itemDatas.Find((KeyItem item) => item.keyId.Equals (currentSelectedItem.keyId));
                if(oldKeyItem01.keyCount > 0 && oldKeyItem02.keyCount > 0) {
                    if(oldKeyItem01.keyCount >= 2) {
                        oldKeyItem01.keyCount--;
                    } else {
                        oldKeyItem01.keyCount = 0;
                        saveData.itemDatas.Remove(oldKeyItem01);
                    }
                    if(oldKeyItem02.keyCount >= 2) {
                        oldKeyItem02.keyCount--;
                    } else {
                        oldKeyItem02.keyCount = 0;
                        saveData.itemDatas.Remove(oldKeyItem02);
                    }
                    // ポップアップを閉じる
                    RemovePopupItem1InForeground();
                    // 合成したアイテムを追加する
                    AddKeyItem(synthItemIfExist.keyId, true, true);
                    
                    OpenPopupArea();
                    
                    result = true;
                    CancelSelectedItemInList(lastSelectedItemIndex);
                }
            }
        }
        return result;
    }
    
    public void ButtonClickForClose() {
        if (restrictTouchFlag) {
            return;
        }
        
        if(chainSelectedItemFlag) {
            chainSelectedItemFlag = false;
        }
        
        if(gettingItemFlag) {
            gettingItemFlag = false;
        }
        
        // 長押し消しのバグ対策
        if(!gestureDownAndRemoveMessagePopupFlag) {
            PlaySoundEffect ("se_button1");
            RefreshForPopupContents (true);
        }
    }
    
    public void ButtonClickForHintClose() {
        if (HintDialog != null && HintDialog.activeInHierarchy) {
            PlaySoundEffect ("se_button1");
            HintDialog.SetActive (false);
            RefreshAdView();
        }

        if (AutoSave) {
            SaveProcess (false);
        }
    }
    
    public void ButtonClickForMenuClose() {
        if (MenuDialog != null && MenuDialog.activeInHierarchy) {
            PlaySoundEffect ("se_button1");
            MenuDialog.SetActive (false);
            RefreshAdView();
        }

        if (AutoSave) {
            SaveProcess (false);
        }
    }
    
    public void ButtonClickForHome() {
        PlaySoundEffect ("se_button1");
        PlaySoundEffect("se_curtain");
        RestrictTouch();
        CloseAllAdView();
        screenFader.Fadeout (1.5f, 1.5f);
        
        StartCoroutine( DelayMethod(1.5f, () => {
            if (topView != null) {
                topView.SetActive (true);
            }
            
            if (MenuDialog != null && MenuDialog.activeInHierarchy) {
                MenuDialog.SetActive (false);
            }
            
            if (HintDialog != null && HintDialog.activeInHierarchy) {
                HintDialog.SetActive (false);
            }
            
            if (EndingDialog != null && EndingDialog.activeInHierarchy) {
                EndingDialog.SetActive (false);
            }

            RefreshAdView();
            
            BgmManager.Instance.PlayImmediately ("bgm_main");
        }));
    }
    
    void CloseAllAdView() {
        if(DebugMode) {
            HeaderAdArea.SetActive(false);
            FooterAdArea.SetActive(false);
            MenuAdArea.SetActive(false);
        } else {
            ZucksBanner menuAdZucksBanner = MenuAdArea.GetComponent<ZucksBanner> ();
            
            if(bannerView1 != null && HeaderAdBootFlag) {
                bannerView1.Hide();
            }
            if(bannerView2 != null && FooterAdAreaBootFlag) {
                bannerView2.Hide();
            }
            if(menuAdZucksBanner != null && MenuAdAreaBootFlag) {
                menuAdZucksBanner.Hide();
            }
        }
    }
    
    [Serializable]
    public class PopupItem {
        
        public int popupNumber;
        public int popupType;
        public List<string> popupCustomTextList;
        public bool getNewItemFlag;
        public bool synthItemFlag;
        public bool soundFlag;
        public KeyItem popupKeyItem;
        public SpareItem popupSpareItem;
        public GimmickItem popupGimmickItem;
        public string popupImageStateCode;
    }
    
    // アイテム表示用のポップアップを開く
    void PrepareOpenItemInPopupDialog1(KeyItem item, bool getEvent, bool synthFlag) {
        
        if (item != null && popupDialog1 != null && MessageArea != null && CloseButton != null) {
            string tmpMessage = string.Empty;
            if (getEvent) {
                tmpMessage = "『" + item.keyNameJP + "』を手に入れた";
                for(int i=0; i<saveData.itemDatas.Count; i++) {
                    KeyItem tmpItem = saveData.itemDatas[i];
                    if(item.keyId.Equals(tmpItem.keyId)) {
                        AnimationForGetNewItemInItemList(i);
                        break;
                    }
                }
            }
            CreatePopupItem(true, PopupType.POPUP1, tmpMessage, getEvent, synthFlag, item, null, null, null);
        }
    }
    
    // サブアイテム間表示用のポップアップを開く
    void PrepareOpenItemInPopupDialog2(string spareId) {
        
        SpareItem spareItem = SpareItems.GetSpareItemFromId (spareId);

        if (popupDialog2 != null && MessageArea != null && CloseButton != null && spareItem != null) {
            CreatePopupItem(true, 2, null, false, false, null, spareItem, null, null);
            OpenPopupArea();
        }
    }

    // ギミックアイテムの中身表示用のポップアップを開く
    void PrepareOpenItemInPopupDialog3(string gimmickId) {

        GimmickItem gimmickItem = GimmickItems.GetGimmickItemFromId (gimmickId);

        if (popupDialog3 != null && MessageArea != null && CloseButton != null && gimmickItem != null) {
            CreatePopupItem(true, 3, null, false, false, null, null, gimmickItem, null);
            OpenPopupArea();
        }
    }
    
    // ポップアップスタックにアイテムポップアップを追加する
    // createNew:新規に作る場合はtrue
    // type:ポップアップの種類
    // message:ポップアップのタイトル文
    // getNewItem:新規アイテム獲得演出を行うか
    // synthFlag:合成したアイテムかどうか
    void CreatePopupItem(bool createNew, int type, string message, bool getNewItem = false, bool synthFlag = false, KeyItem keyItem = null, SpareItem spareItem = null, GimmickItem gimmickItem = null, string stateCode = null) {

        if (MessageArea != null) {
            PopupItem tmpPopupItem = null;
            if (createNew) {
                tmpPopupItem = new PopupItem();
                tmpPopupItem.popupNumber = popupItems.Count + 1;
                tmpPopupItem.popupType = type;
                tmpPopupItem.getNewItemFlag = getNewItem;
                tmpPopupItem.synthItemFlag = synthFlag;
                tmpPopupItem.soundFlag = true;
                tmpPopupItem.popupCustomTextList = new List<string>();
                tmpPopupItem.popupImageStateCode = stateCode;
                popupItems.Add(tmpPopupItem);
            } else {
                tmpPopupItem = popupItems[popupItems.Count-1];
            }

            switch (type) {
                case PopupType.POPUP_MESSAGE:
                if(message != null && !message.Equals(string.Empty)) {
                    tmpPopupItem.popupCustomTextList.Add(message);
                } else {
                    tmpPopupItem.popupCustomTextList.Add("……。");
                }
                break;
                    
                case PopupType.POPUP1:
                if(keyItem != null) {
                    if(tmpPopupItem.popupKeyItem == null) {
                        tmpPopupItem.popupKeyItem = new KeyItem();
                    }
                    if(message != null && !message.Equals(string.Empty)) {
                        tmpPopupItem.popupCustomTextList.Add(message);
                    } else {
                        if(keyItem.keyDescriptionJP != null && !keyItem.keyDescriptionJP.Equals(string.Empty)) {
                            tmpPopupItem.popupCustomTextList.Add(keyItem.keyDescriptionJP);
                        } else {
                            tmpPopupItem.popupCustomTextList.Add("……。");
                        }
                    }
                }
                tmpPopupItem.popupKeyItem = keyItem;
                break;
                    
                case 2:
                if(spareItem != null) {
                    if(tmpPopupItem.popupSpareItem == null) {
                        tmpPopupItem.popupSpareItem = new SpareItem();
                    }
                    if(spareItem.spareDescriptionJP != null && !spareItem.spareDescriptionJP.Equals(string.Empty)) {
                        tmpPopupItem.popupCustomTextList.Add(spareItem.spareDescriptionJP);
                    } else {
                        tmpPopupItem.popupCustomTextList.Add("……。");
                    }
                }
                tmpPopupItem.popupSpareItem = spareItem;
                break;
                    
                case 3:
                if(gimmickItem != null) {
                    if(tmpPopupItem.popupGimmickItem == null) {
                        tmpPopupItem.popupGimmickItem = new GimmickItem();
                    }
                    if(gimmickItem.gimmickDescriptionJP != null && !gimmickItem.gimmickDescriptionJP.Equals(string.Empty)) {
                        tmpPopupItem.popupCustomTextList.Add(gimmickItem.gimmickDescriptionJP);
                    } else {
                        tmpPopupItem.popupCustomTextList.Add("……。");
                    }
                }
                tmpPopupItem.popupGimmickItem = gimmickItem;
                break;
                    
                case PopupType.POPUP_ACTION:
                if(message != null && !message.Equals(string.Empty)) {
                    tmpPopupItem.popupCustomTextList.Add(message);
                } else {
                    tmpPopupItem.popupCustomTextList.Add("……。");
                }
                break;
                    
                default:
                tmpPopupItem.popupCustomTextList.Add("……。");
                break;
            }


            Text messageText = MessageArea.transform.Find ("Text").GetComponent<Text>();
            messageText.text = string.Empty;
        }
    }
    
    // ポップアップを開く
    void OpenPopupArea() {
        if (MessageArea != null) {
            
            CloseAllMoveButtons();
            
            MessageArea.SetActive(true);
            CloseButton.SetActive(true);
            RefreshForPopupContents (false);
        }
    }

    // 一番前面にあるポップアップ情報を取得する
    int GetItemTypeInForegroundPopup() {
        
        if (popupItems.Count > 0) {
            return popupItems [popupItems.Count - 1].popupType;
        } else {
            return 0;
        }
    }
    
    // 背景色を変える
    void ChangeMessageBackgroundImage(int type) {
        
        RectTransform image1 = MessageArea.transform.Find("Image1") as RectTransform;
        RectTransform image2 = MessageArea.transform.Find("Image2") as RectTransform;
        
        if(type == PopupType.POPUP_ACTION) {
            image1.gameObject.SetActive(true);
            image2.gameObject.SetActive(false);
        } else {
            image1.gameObject.SetActive(false);
            image2.gameObject.SetActive(true);
        }
    }
    
    // ポップアップの中のコンテンツを更新する
    void RefreshForPopupContents (bool removeFlag) {
        
        if (popupItems.Count > 0) {
            
            CloseAllMoveButtons();

            popupBackground.SetActive (true);

            // テキスト
            Text messageText = MessageArea.transform.Find("Text").GetComponent<Text>();
            
            // 前面にあるポップアップアイテムの情報を取得する
            PopupItem tmpPopupItem = null;

            // メッセージポップアップを破棄する場合
            if(removeFlag) {
                tmpPopupItem = popupItems[popupItems.Count - 1];
                tmpPopupItem.popupCustomTextList.RemoveAt(tmpPopupItem.popupCustomTextList.Count-1);
                
                if(tmpPopupItem.popupCustomTextList.Count > 0) {
                    messageText.text = tmpPopupItem.popupCustomTextList[tmpPopupItem.popupCustomTextList.Count - 1];
                } else {
                    popupItems.RemoveAt(popupItems.Count-1);
                    if(popupItems.Count > 0) {
                        tmpPopupItem = popupItems[popupItems.Count - 1];
                        messageText.text = tmpPopupItem.popupCustomTextList[tmpPopupItem.popupCustomTextList.Count - 1];
                    } else {
                        tmpPopupItem = null;
                    }
                }
            } 
            // ポップアップを開いた直後になる場合
            else {
                tmpPopupItem = popupItems[popupItems.Count - 1];
                messageText.text = tmpPopupItem.popupCustomTextList[tmpPopupItem.popupCustomTextList.Count - 1];
            }

            if(tmpPopupItem != null) {
                ChangeMessageBackgroundImage(tmpPopupItem.popupType);

                switch (tmpPopupItem.popupType) {
                    // 汎用メッセージ
                case PopupType.POPUP_MESSAGE:
                    break;
                    // アイテムポップアップ
                case PopupType.POPUP1:
                    RectTransform itemBackImg01 = popupDialog1.transform.Find ("Container/Background/Frame01") as RectTransform;
                    RectTransform itemBackImg02 = popupDialog1.transform.Find ("Container/Background/Frame02") as RectTransform;

                    if(tmpPopupItem.getNewItemFlag) {
                        gettingItemFlag = true;
                        itemBackImg01.gameObject.SetActive(false);
                        itemBackImg02.gameObject.SetActive(true);
                        if(tmpPopupItem.soundFlag) {
                            if(tmpPopupItem.synthItemFlag) {
                                PlaySoundEffect("se_synthitem");
                            } else {
                                PlaySoundEffect("se_getitem");
                            }
                            tmpPopupItem.soundFlag = false;

                            // アイテム表示
                            ChangeItemInPopupDialog1(tmpPopupItem.popupKeyItem.keyId);
                        }
                    } else {
                        itemBackImg01.gameObject.SetActive(true);
                        itemBackImg02.gameObject.SetActive(false);
                    }
                    
                    
                    popupDialog1.SetActive (true);
                    popupDialog2.SetActive (false);
                    popupDialog3.SetActive (false);
                    break;
                    
                    // サブアイテムポップアップ
                case 2:
                    
                    popupDialog1.SetActive (false);
                    popupDialog2.SetActive (true);
                    popupDialog3.SetActive (false);
                    break;
                    
                    // ギミックアイテムポップアップ
                case 3:
                    
                    popupDialog1.SetActive (false);
                    popupDialog2.SetActive (false);
                    popupDialog3.SetActive (true);
                    break;
                    
                    // 何もしない
                default:
                    break;
                }
            }

            // ポップアップが閉じられた場合の全般的な処理
            if(popupItems.Count == 0) {
                
                popupBackground.SetActive (false);
                popupDialog1.SetActive (false);
                popupDialog2.SetActive (false);
                popupDialog3.SetActive (false);
                MessageArea.SetActive (false);
                CloseButton.SetActive (false);
                RefreshMoveButtons();
                RemoveAllActionItems();
            }
        }
    }
    
    // Update is called once per frame
    void Update () {

        // 広告の間隔カウント表示
        if (timeForDisplayInterAd <= 0.3f) {
            timeForDisplayInterAd -= 0.3f * Time.deltaTime;
        }
        
        if(timeForDisplayInterAd <= 0) {
            
            InterstitialAdZucks interstitialAdZucks = InterAdArea.GetComponent<InterstitialAdZucks>();
            if(interstitialAdZucks != null) {
                interstitialAdZucks.Show();
            }
            
            timeForDisplayInterAd = 1f;
        }
        
        // Androidの端末の戻るキーを押した場合
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape)) {
            if (topView != null) {
                if (topView.activeInHierarchy) {
                    ButtonClickForFinish();
                }
            }
        }
    }
    
    public void RestrictTouch() {
        restrictTouchFlag = true;
    }
    
    public void ReleaseTouch() {
        restrictTouchFlag = false;
    }
    
    public void ButtonClickForHint() {
        if (restrictTouchFlag) {
            return;
        }
        
        PlaySoundEffect ("se_button1");

        if (AutoSave) {
            SaveProcess (false);
        }

        if (HintDialog != null && !HintDialog.activeInHierarchy) {
            HintDialog.SetActive (true);
            RefreshAdView();
        }
    }
    
    public void ButtonClickForMenu() {
        if (restrictTouchFlag) {
            return;
        }
        
        PlaySoundEffect ("se_button1");

        if (AutoSave) {
            SaveProcess (false);
        }

        if (MenuDialog != null && !MenuDialog.activeInHierarchy) {
            MenuDialog.SetActive (true);
            RefreshAdView();
        }
    }
    
    public void ButtonClickForLeft() {
        if (restrictTouchFlag) {
            return;
        }
        
        RoomItem tmpItem = RoomManager.Instance.CurrentRoomItem;
        
        if (!fadeAnimation && tmpItem.leftRoomId != null && !tmpItem.leftRoomId.Equals (string.Empty)) {
            MoveMainRoom (tmpItem.leftRoomId);
        }
    }

    public void ButtonClickForBack() {
        if (restrictTouchFlag) {
            return;
        }
        
        RoomItem tmpItem = RoomManager.Instance.CurrentRoomItem;
        
        if (!fadeAnimation && tmpItem.backRoomId != null && !tmpItem.backRoomId.Equals (string.Empty)) {
            MoveMainRoom (tmpItem.backRoomId);
        }
    }

    public void ButtonClickForRight() {
        if (restrictTouchFlag) {
            return;
        }
        
        RoomItem tmpItem = RoomManager.Instance.CurrentRoomItem;
        
        if (!fadeAnimation && tmpItem.rightRoomId != null && !tmpItem.rightRoomId.Equals (string.Empty)) {
            MoveMainRoom (tmpItem.rightRoomId);
        }
    }
    
    void StartFadeAnimation(FadeAnimation request) {
        switch (request) {
        case FadeAnimation.FADE_IN:
            fadeDialog1.GetComponent<FadeController> ().StartFadeIn ();
            break;
        case FadeAnimation.FADE_OUT:
            fadeDialog1.GetComponent<FadeController> ().StartFadeOut ();
            break;
        case FadeAnimation.FADE_OUT_IN:
            fadeDialog1.GetComponent<FadeController> ().StartFadeOutIn ();
            break;
        case FadeAnimation.FADE_IN_IM:
            fadeDialog1.GetComponent<FadeController> ().StartFadeInImmediately ();
            break;
        case FadeAnimation.FADE_OUT_IM:
            fadeDialog1.GetComponent<FadeController> ().StartFadeOutImmediately ();
            break;
        case FadeAnimation.FADE_IN_SL:
            fadeDialog1.GetComponent<FadeController> ().StartFadeInSlowly ();
            break;
        case FadeAnimation.FADE_OUT_SL:
            fadeDialog1.GetComponent<FadeController> ().StartFadeOutSlowly ();
            break;
        default:
            break;
        }
    }
    
    public void ButtonClickForStart() {
        PlaySoundEffect ("se_button1");

        if (CheckSaveDataExist ()) {
            Text text = initDialog.transform.Find ("Container/ConstInitLabel").GetComponent<Text> ();
            if (Application.systemLanguage.ToString () == "Japanese") {
                text.text = "セーブデータを削除して\n最初からやり直しますか？";
            } else {
                text.text = "Are you sure you want to delete this save data?";
            }
            initDialog.SetActive(true);
        } else {
            RestrictTouch ();
            CloseAllAdView();
            PlaySoundEffect ("se_curtain");
            screenFader.Fadeout (1.5f, 1.5f);
            
            StartCoroutine (DelayMethod (1.5f, (() => {
                
                if (topView != null && topView.activeInHierarchy) {
                    topView.SetActive (false);
                }
                
                if (MenuDialog != null && MenuDialog.activeInHierarchy) {
                    MenuDialog.SetActive (false);
                }
                
                if (HintDialog != null && HintDialog.activeInHierarchy) {
                    HintDialog.SetActive (false);
                }
                
                if (EndingDialog != null && EndingDialog.activeInHierarchy) {
                    EndingDialog.SetActive (false);
                }
                
                HeaderArea.SetActive (true);
                FooterArea.SetActive (true);
                
                HeaderAdArea.SetActive (true);
                FooterAdArea.SetActive (true);
                
                RefreshMoveButtons ();
                RefreshAdView();
                
                BgmManager.Instance.PlayImmediately ("bgm_game01");
                
                Image backImg = headerScrollContent.GetChild(0).Find("Image").GetComponent<Image>();
                
                Canvas.ForceUpdateCanvases();
                headerScrollContent.anchoredPosition = new Vector2(0, headerScrollContent.anchoredPosition.y);
                OnChangedScrollByScroll(0);
                
                arrowLeft.transform.GetComponent<ArrowBlinker>().stopBlink();
                arrowRight.transform.GetComponent<ArrowBlinker>().stopBlink();
                arrowLeft.transform.GetComponent<ArrowBlinker>().startBlink();
                arrowRight.transform.GetComponent<ArrowBlinker>().startBlink();
            })));
            
            
            
            StartProcess ();
        }
    }
    
    public void ButtonClickForContinue() {
        
        RestrictTouch ();
        CloseAllAdView();
        PlaySoundEffect ("se_button1");

        PlaySoundEffect("se_curtain");
        screenFader.Fadeout (1.5f, 1.5f);
        
        StartCoroutine (DelayMethod (1.5f, (() => {
            
            if (topView != null && topView.activeInHierarchy) {
                topView.SetActive (false);
            }
            
            if (MenuDialog != null && MenuDialog.activeInHierarchy) {
                MenuDialog.SetActive (false);
            }
            
            if (HintDialog != null && HintDialog.activeInHierarchy) {
                HintDialog.SetActive (false);
            }
            
            if (EndingDialog != null && EndingDialog.activeInHierarchy) {
                EndingDialog.SetActive (false);
            }
            
            HeaderArea.SetActive (true);
            FooterArea.SetActive (true);
            
            HeaderAdArea.SetActive (true);
            FooterAdArea.SetActive (true);
            
            RefreshMoveButtons ();
            RefreshAdView();
            
            BgmManager.Instance.PlayImmediately ("bgm_game01");
            
            Image backImg = headerScrollContent.GetChild(0).Find("Image").GetComponent<Image>();
            
            Canvas.ForceUpdateCanvases();
            headerScrollContent.anchoredPosition = new Vector2(0, headerScrollContent.anchoredPosition.y);
            OnChangedScrollByScroll(0);

            arrowLeft.transform.GetComponent<ArrowBlinker>().stopBlink();
            arrowRight.transform.GetComponent<ArrowBlinker>().stopBlink();
            arrowLeft.transform.GetComponent<ArrowBlinker>().startBlink();
            arrowRight.transform.GetComponent<ArrowBlinker>().startBlink();
            
        })));
        
        StartCoroutine (DelayMethod (3.0f, (() => {
            ReleaseTouch ();
        })));
        
        StartProcess ();
    }
    
    public void ButtonClickForReport() {
        
        PlaySoundEffect ("se_button1");

        Mailer.OpenMailer ();
    }
    
    public void ButtonClickForSound() {
        
        Image soundButtonForMenuImage = soundButtonForMenu.GetComponent<Image>();
        Image soundButtonImage = soundButton.GetComponent<Image>();
        
        if(!PlayerPrefsX.GetBool("SOUND")) {
            BgmManager.Instance.CurrentAudioSource.volume = 0;
            soundButtonForMenuImage.sprite = spriteAtlasParts.GetSprite("bt_menu_sound_off");
            soundButtonImage.sprite = spriteAtlasParts.GetSprite("bt_sound_off");
            PlayerPrefsX.SetBool("SOUND", true);
            PlayerPrefs.Save();
        } else {
            BgmManager.Instance.CurrentAudioSource.volume = 1;
            PlaySoundEffect ("se_button1");
            soundButtonForMenuImage.sprite = spriteAtlasParts.GetSprite("bt_menu_sound_on");
            soundButtonImage.sprite = spriteAtlasParts.GetSprite("bt_sound_on");
            PlayerPrefsX.SetBool("SOUND", false);
            PlayerPrefs.Save();
        }
    }
    
    public void ButtonClickForFinish() {
        
        if (finishDialog != null && finishDialog.activeInHierarchy) {
        }
        
        Text text = finishDialog.transform.Find ("Container/ConstFinishLabel").GetComponent<Text> ();
        if (Application.systemLanguage.ToString () == "Japanese") {
            text.text = "アプリを終了しますか？";
        } else {
            text.text = "Do you want to finish?";
        }

        finishDialog.SetActive (true);
    }
    
    public void ButtonClickForFinishOk() {
        Application.Quit ();
    }
    
    public void ButtonClickForFinishCancel() {
        finishDialog.SetActive (false);
    }
    
    public void ButtonClickForInitOk() {
        initDialog.SetActive (false);
        
        AllInitProcess ();
        ResetItemListDisplay ();
        
        RestrictTouch ();
        CloseAllAdView();
        
        PlaySoundEffect("se_curtain");
        screenFader.Fadeout (1.5f, 1.5f);
        
        StartCoroutine (DelayMethod (1.5f, (() => {
            
            if (topView != null && topView.activeInHierarchy) {
                topView.SetActive (false);
            }
            
            if (MenuDialog != null && MenuDialog.activeInHierarchy) {
                MenuDialog.SetActive (false);
            }
            
            if (HintDialog != null && HintDialog.activeInHierarchy) {
                HintDialog.SetActive (false);
            }
            
            if (EndingDialog != null && EndingDialog.activeInHierarchy) {
                EndingDialog.SetActive (false);
            }
            
            HeaderArea.SetActive (true);
            FooterArea.SetActive (true);
            
            HeaderAdArea.SetActive (true);
            FooterAdArea.SetActive (true);
            
            RefreshMoveButtons ();
            RefreshAdView();
            
            BgmManager.Instance.PlayImmediately ("bgm_game01");
            
            Image backImg = headerScrollContent.GetChild(0).Find("Image").GetComponent<Image>();
            Canvas.ForceUpdateCanvases();
            
            headerScrollContent.anchoredPosition = new Vector2(0, headerScrollContent.anchoredPosition.y);
            OnChangedScrollByScroll(0);
            
            arrowLeft.transform.GetComponent<ArrowBlinker>().stopBlink();
            arrowRight.transform.GetComponent<ArrowBlinker>().stopBlink();
            arrowLeft.transform.GetComponent<ArrowBlinker>().startBlink();
            arrowRight.transform.GetComponent<ArrowBlinker>().startBlink();
            
        })));
        
        StartCoroutine (DelayMethod (1.5f, (() => {
            
            LoadProcess ();
            StartProcess ();
            
        })));
    }
    
    
    public void ButtonClickForInitCancel() {
        initDialog.SetActive (false);
    }
    
    public void ButtonClickForPR() {
        
        PlaySoundEffect ("se_button1");
        
        string URL = "http://promo.example/pr/promotion.html";
        Application.OpenURL (URL);
    }
    
    public void ButtonClickForReview() {
        
        PlaySoundEffect ("se_button1");
        
        string URL = string.Empty;

        #if UNITY_IOS
        Debug.Log ("サポートされていないプラットフォームです（iOS）");
        #elif UNITY_ANDROID
        URL = "https://play.google.com/store/apps/details?id=com.norlanix.escape1";
        #else
        Debug.Log ("サポートされていないプラットフォームです");
        #endif
        
        Application.OpenURL (URL);
    }
    
    public void ButtonClickForMoreApps() {
        
        PlaySoundEffect ("se_button1");
        
        string URL = "https://play.google.com/store/apps/developer?id=ELRAREN";
        Application.OpenURL (URL);
    }
    
    public void ButtonClickForShare() {
        
        string URL = string.Empty;
        
        PlaySoundEffect ("se_button1");
        
        #if UNITY_IOS
        Debug.Log ("サポートされていないプラットフォームです（iOS）");
        #elif UNITY_ANDROID
        URL = "https://play.google.com/store/apps/details?id=com.norlanix.escape1";
        #else
        Debug.Log ("サポートされていないプラットフォームです");
        #endif
        
        if (Application.systemLanguage.ToString () == "Japanese") {
            AndroidSocialGate.StartShareIntent(
                "アプリをシェアする",
                "呪われた家の謎を解いて脱出しよう！『脱出のじかん～呪われた家の古井戸～』\n" + URL + "\n#脱出ゲーム #脱出のじかん #脱出 #拡散希望",
                string.Empty
                );
        } else {
            AndroidSocialGate.StartShareIntent(
                "App Share",
                "Escape from the cursed house!『Escape Time - Cursed house』\n" + URL + "\n#EscapeGame #Escape",
                string.Empty
                );
        }
    }
    
    private IEnumerator Share(string text, string url, string streamAssetsImagePath){
        
        WWW www = new WWW(streamAssetsImagePath);
        yield return www;
        
        string imagePath = Application.temporaryCachePath + "/shareimage.png";
        System.IO.File.WriteAllBytes(imagePath, www.bytes);

        SocialConnector.SocialConnector.Share(text, url, imagePath);
    }
}
