/*
 * Drives four dial buttons that each step through a list of character sprites, with one click
 * handler per button. A click finds the position of the current sprite name, moves one place
 * forward with wraparound, stores that index in the manager's inputList at the button's child
 * position, and swaps in the matching sprite from the manager's atlas. The manager then compares
 * all four selections with the answer, which also saves the indexes. On a match, the saved key is
 * deleted, the puzzle is marked clear and a sound plays.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

public class GimmickController011 : MonoBehaviour {
    //選択リストパズルスクリプトのコンポーネント
    private GimmickController011Manager gimmickController011Manager;

    //ボタンイメージコンポーネント取得
    public Image buttonImage;

    // Awake
    void Awake() {
        //仕掛けスクリプトのコンポーネント取得
        gimmickController011Manager = transform.parent.GetComponent<GimmickController011Manager>();
    }

    //ボタンがクリックされた際の処理
    public void OnButtonClick1() {
        //クリア済みの場合はスルー
        if (gimmickController011Manager.GetClearStatus()) { return; }

        //現在表示されているスプライトのインデックス取得
        int nextListIndex = gimmickController011Manager.GetSelectListIndexFromString(buttonImage.sprite.name);
        // Wraps after the last entry; with ten names, index 9 goes to 0 and any other index goes
        // up by one, and an unrecognized name reads as 0 so it advances to 1.
        if (nextListIndex >= gimmickController011Manager.selectList1.Length - 1)
        {
            // Returns to the first name in the list.
            nextListIndex = 0;
        }
        else
        {
            // Advances to the next name in the list.
            nextListIndex++;
        }

        //対象ボタンの配列番号を取得
        int indexNumber = gimmickController011Manager.GetButtonIndexFromGameObject(buttonImage.transform);

        //入力リストに番号を代入してセーブ
        gimmickController011Manager.inputList[indexNumber] = nextListIndex;

        //変数にリストのスプライトを取得
        string spriteName = gimmickController011Manager.selectList1[nextListIndex];

        //再格納
        this.buttonImage.sprite = gimmickController011Manager.spriteAtlasGimmick.GetSprite(spriteName);

        //スプライトの名前を変更する
        this.buttonImage.sprite.name = spriteName;

        //現在のリストをチェックする
        if (gimmickController011Manager.CheckAvailable()) {
            //デバッグ
            Debug.Log("GimmickController011 チェックOK");

            //セーブ情報を削除する
            PlayerPrefs.DeleteKey("SGMK011");

            //セーブを実行
            PlayerPrefs.Save();

            //クリア条件が満たされた場合
            gimmickController011Manager.GameClear();

            // GimmickControllerから起動した場合はボタンを2回押してもSEが2度なるので、ひとまずここで発生させる
            //SE発生
            SingletonMonoBehaviour<GameManager>.Instance.PlaySoundEffect("se_gimmick");
        }
        else {
            //チェックされていない場合は何もしない
        }
    }

    /// <summary>
    /// Same steps as the first handler, but uses selectList2 for the wrap length and the sprite
    /// name; the stored slot still comes from the button's child position.
    /// </summary>
    public void OnButtonClick2() {
        //クリア済みの場合はスルー
        if (gimmickController011Manager.GetClearStatus()) { return; }

        //現在表示されているスプライトのインデックス取得
        int nextListIndex = gimmickController011Manager.GetSelectListIndexFromString(buttonImage.sprite.name);
        // Wraps back to 0 after the last index of selectList2.
        if (nextListIndex >= gimmickController011Manager.selectList2.Length - 1)
        {
            // Returns to the first name in selectList2.
            nextListIndex = 0;
        }
        else
        {
            // Advances to the next name in selectList2.
            nextListIndex++;
        }

        //対象ボタンの配列番号を取得
        int indexNumber = gimmickController011Manager.GetButtonIndexFromGameObject(buttonImage.transform);

        //入力リストに番号を代入してセーブ
        gimmickController011Manager.inputList[indexNumber] = nextListIndex;

        //変数にリストのスプライトを取得
        string spriteName = gimmickController011Manager.selectList2[nextListIndex];

        //再格納
        this.buttonImage.sprite = gimmickController011Manager.spriteAtlasGimmick.GetSprite(spriteName);

        //スプライトの名前を変更する
        this.buttonImage.sprite.name = spriteName;

        //現在のリストをチェックする
        if (gimmickController011Manager.CheckAvailable()) {
            //デバッグ
            Debug.Log("GimmickController011 チェックOK");

            //セーブ情報を削除する
            PlayerPrefs.DeleteKey("SGMK011");

            //セーブを実行
            PlayerPrefs.Save();

            //クリア条件が満たされた場合
            gimmickController011Manager.GameClear();

            // GimmickControllerから起動した場合はボタンを2回押してもSEが2度なるので、ひとまずここで発生させる
            //SE発生
            SingletonMonoBehaviour<GameManager>.Instance.PlaySoundEffect("se_gimmick");
        }
        else {
            //チェックされていない場合は何もしない
        }
    }
    /// <summary>
    /// Same steps as the first handler, using selectList3 for the wrap length and the sprite name.
    /// </summary>
    public void OnButtonClick3() {
        //クリア済みの場合はスルー
        if (gimmickController011Manager.GetClearStatus()) { return; }

        //現在表示されているスプライトのインデックス取得
        int nextListIndex = gimmickController011Manager.GetSelectListIndexFromString(buttonImage.sprite.name);
        // Wraps back to 0 after the last index of selectList3.
        if (nextListIndex >= gimmickController011Manager.selectList3.Length - 1)
        {
            // Returns to the first name in selectList3.
            nextListIndex = 0;
        }
        else
        {
            // Advances to the next name in selectList3.
            nextListIndex++;
        }

        //対象ボタンの配列番号を取得
        int indexNumber = gimmickController011Manager.GetButtonIndexFromGameObject(buttonImage.transform);

        //入力リストに番号を代入してセーブ
        gimmickController011Manager.inputList[indexNumber] = nextListIndex;

        //変数にリストのスプライトを取得
        string spriteName = gimmickController011Manager.selectList3[nextListIndex];

        //再格納
        this.buttonImage.sprite = gimmickController011Manager.spriteAtlasGimmick.GetSprite(spriteName);

        //スプライトの名前を変更する
        this.buttonImage.sprite.name = spriteName;

        //現在のリストをチェックする
        if (gimmickController011Manager.CheckAvailable()) {
            //デバッグ
            Debug.Log("GimmickController011 チェックOK");

            //セーブ情報を削除する
            PlayerPrefs.DeleteKey("SGMK011");

            //セーブを実行
            PlayerPrefs.Save();

            //クリア条件が満たされた場合
            gimmickController011Manager.GameClear();

            // GimmickControllerから起動した場合はボタンを2回押してもSEが2度なるので、ひとまずここで発生させる
            //SE発生
            SingletonMonoBehaviour<GameManager>.Instance.PlaySoundEffect("se_gimmick");
        }
        else {
            //チェックされていない場合は何もしない
        }
    }
    /// <summary>
    /// Same steps as the first handler, using selectList4 for the wrap length and the sprite name.
    /// </summary>
    public void OnButtonClick4() {
        //クリア済みの場合はスルー
        if (gimmickController011Manager.GetClearStatus()) { return; }

        //current listのindex取得
        int nextListIndex = gimmickController011Manager.GetSelectListIndexFromString(buttonImage.sprite.name);
        // Wraps back to 0 after the last index of selectList4.
        if (nextListIndex >= gimmickController011Manager.selectList4.Length - 1)
        {
            // Returns to the first name in selectList4.
            nextListIndex = 0;
        }
        else
        {
            // Advances to the next name in selectList4.
            nextListIndex++;
        }

        //対象ボタンの要素番号を取得
        int indexNumber = gimmickController011Manager.GetButtonIndexFromGameObject(buttonImage.transform);

        //入力リストに数字を代入してセーブ
        gimmickController011Manager.inputList[indexNumber] = nextListIndex;

        //変数にリストのスプライトを取得
        string spriteName = gimmickController011Manager.selectList4[nextListIndex];
        
        //再格納
        this.buttonImage.sprite = gimmickController011Manager.spriteAtlasGimmick.GetSprite(spriteName);

        //スプライトの名前を変更する
        this.buttonImage.sprite.name = spriteName;

        //現在のリストをチェックする
        if (gimmickController011Manager.CheckAvailable()) {
            //デバッグ
            Debug.Log("GimmickController011 チェックOK");

            //セーブ情報を削除する
            PlayerPrefs.DeleteKey("SGMK011");

            //セーブを実行
            PlayerPrefs.Save();

            //クリア条件が満たされた場合
            gimmickController011Manager.GameClear();

            // GimmickControllerから起動した場合はボタンを2回押してもSEが2度なるので、ひとまずここで発生させる
            //SE発生
            SingletonMonoBehaviour<GameManager>.Instance.PlaySoundEffect("se_gimmick");
        }
        else {
            //チェックされていない場合は何もしない
        }
    }
}
