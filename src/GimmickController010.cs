/*
 * Handles one button of an order puzzle and its blink feedback. Clicking appends the button
 * sprite's name to the parent manager's inputList. Once the list holds as many names as the
 * answer, the manager checks it. A match clears the puzzle and plays a sound. A mismatch sets the
 * manager's shared blinkFlag and starts a fresh list. Every button's Update reads that flag, so
 * all buttons blink together until one of them finishes the half-second timer and clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GimmickController010 : MonoBehaviour {
    //ボタンイメージコンポーネント取得
    public Image buttonImage;

    //仕掛けスクリプトのコンポーネント
    private GimmickController010Manager gimmickController010Manager;

    //ブリンクを制御する時間
    private const float defaultAllTimeOut = 0.5f;

    //既に開始された時間
    private const float defaultAllTimeElapsed = 0;

    //制御する時間
    private float allTimeOut = defaultAllTimeOut;

    //既に開始された時間
    private float allTimeElapsed;

    //ブリンクを制御する時間
    private const float defaultTimeOut = 0.07f;

    //既に開始された時間
    private const float defaultTimeElapsed = 0;

    //制御する時間
    private float timeOut = defaultTimeOut;

    //既に開始された時間
    private float timeElapsed;

    // Awake
    void Awake() {
        //仕掛けスクリプトのコンポーネント
        gimmickController010Manager = transform.parent.GetComponent<GimmickController010Manager>();
    }

    //点滅時間の初期化
    private void InitializeBlinkTime()
    {
        //ブリンクを制御する時間
        if (allTimeOut != defaultAllTimeOut)
        {
            // The guarded assignments reset both timers every non-blinking frame, so each blink
            // sequence starts from zero elapsed time.
            allTimeOut = defaultAllTimeOut;
        }

        //既に開始された時間
        if (allTimeElapsed != defaultAllTimeElapsed)
        {
            allTimeElapsed = defaultAllTimeElapsed;
        }
        
        //ブリンクを制御する時間
        if (timeOut != defaultTimeOut)
        {
            timeOut = defaultTimeOut;
        }

        //既に開始された時間
        if (timeElapsed != defaultTimeElapsed)
        {
            timeElapsed = defaultTimeElapsed;
        }
    }

    //点滅
    void Update()
    {
        //点滅スイッチを判定
        if (gimmickController010Manager.blinkFlag)
        {
            //色を判定
            if (buttonImage.color != new Color(0.5f, 0.0f, 0.0f, 0.5f))
            {
                // Tints the button translucent dark red for the whole blink.
                buttonImage.color = new Color(0.5f, 0.0f, 0.0f, 0.5f);
            }
            
            //測定時間の加算
            timeElapsed += Time.deltaTime;
            // Visibility flips every 0.07 seconds, so a 0.5 second blink gives about seven
            // toggles.
            if (timeElapsed >= timeOut)
            {
                //コンポーネントの切り替え
                buttonImage.enabled = !buttonImage.enabled;
                
                //既に開始された時間
                timeElapsed = defaultTimeElapsed;
            }
            
            //全体測定時間の加算
            allTimeElapsed += Time.deltaTime;
            // The first button to reach 0.5 seconds clears the flag shared through the manager,
            // which ends the blink for all buttons on their next frame.
            if (allTimeElapsed >= allTimeOut)
            {
                //既に開始された時間
                allTimeElapsed = defaultAllTimeElapsed;

                //点滅スイッチの初期化
                gimmickController010Manager.blinkFlag = false;
            }
        }
        else
        {
            //色を判定
            if (buttonImage.color != new Color(1.0f, 1.0f, 1.0f, 1.0f))
            {
                // After a blink, the button goes back to opaque white.
                buttonImage.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            }

            //無効の場合
            if (!buttonImage.enabled)
            {
                // A toggle can leave the image hidden when the blink stops, so it is switched back
                // on here.
                buttonImage.enabled = true;
            }
            
            //点滅時間の初期化
            InitializeBlinkTime();
        }
    }

    //ボタンを押下した際のメソッド
    public void OnButtonClick() {
        //クリア済みの場合はスルー
        if (gimmickController010Manager.GetClearStatus()) { return; }

        //スクリプトコンポーネントを取得できている場合
        if (gimmickController010Manager != null && gimmickController010Manager.inputList != null) {
            //ボタン名をインプットリストへ入れる
            gimmickController010Manager.inputList.Add(buttonImage.sprite.name);

            //ボタンインデックスの判定
            if (gimmickController010Manager.buttonIndex >= gimmickController010Manager.selectList.Length - 1) {
                //選択リストのボタンインデックスを初期化する
                gimmickController010Manager.buttonIndex = 0;
            }
            else {
                //最後まで達していない場合はインクリメント
                gimmickController010Manager.buttonIndex++;
            }

            //インプットリストとアンサーリストを比較して判定を行う
            if (gimmickController010Manager.inputList.Count >= gimmickController010Manager.answerList.Length) {
                //回答が正しい場合
                if (gimmickController010Manager.CheckAvailable()) {
                    //クリア条件が満たされた場合
                    gimmickController010Manager.GameClear();

                    // GimmickControllerから起動した場合はボタンを2回押してもSEが2度なるので、ひとまずここで発生させる
                    //SE発生
                    SingletonMonoBehaviour<GameManager>.Instance.PlaySoundEffect("se_gimmick");
                }
                else {
                    //ブリンク
                    gimmickController010Manager.blinkFlag = true;

                    //入力リストを初期化する
                    gimmickController010Manager.InitializeInputList();
                }
            }
        }
    }
}
