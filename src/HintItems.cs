/*
 * Builds the list of hints from the tab-separated resource text "Text/hints", one hint per line
 * with an ID, a title, a description and an answer description. Both unlock flags start false. The
 * list is then looked up by position or by ID. InitProcess must run before any lookup, because
 * gimmickItems-style access here uses hintItems.
 */
using System.Collections.Generic;
using UnityEngine;

//========================================================
//ヒントアイテムクラス
//ゲーム内のヒントアイテムを管理し
//必要に応じてヒントの取得などを行う際に使用する
//========================================================
public static class HintItems
{
    //プロセス全体の初期化
    public static void InitProcess()
    {
        //ヒントアイテム配列を初期化
        hintItems = new List<SaveGameFree.HintItem>();

        //ヒントのリストを取得
        LoadHintItemsData();
    }

    //ヒントアイテムのリストを行ごとに読み込む
    private static void LoadHintItemsData()
    {
        //リソーステキストからヒントを読み込んでアイテムデータに登録する
        hintItems.Clear();

        //指定して文字列を抜き出し
        TextAsset hintDataFile = Resources.Load("Text/hints") as TextAsset;
        // The part after the last newline is skipped, so a file without a trailing newline loses
        // its final line; each kept line needs at least four tab-separated fields.
        string[] hintDataLines = hintDataFile.text.Split(char.Parse("\n"));

        //見たい行のインデックス数のループ処理
        for (int i = 0, iMax = hintDataLines.Length - 1; i < iMax; i++)
        {
            //ヒントアイテムクラスを作成
            SaveGameFree.HintItem addedHintItem = new SaveGameFree.HintItem();
            
            //タブ文字を抜き出し
            itemsDataArray = hintDataLines[i].Split(char.Parse("\t"));

            //配列はIDから始まる
            //象徴的なID
            addedHintItem.hintId = itemsDataArray[0];

            //ヒントのタイトル
            addedHintItem.hintTitleJP = itemsDataArray[1];

            //ヒントの説明
            addedHintItem.hintDescriptionJP = itemsDataArray[2];

            //ヒントの答えの説明
            addedHintItem.hintAnswerDescriptionJP = itemsDataArray[3];

            //初期化
            addedHintItem.unlockHint = false;
            // Each load starts every hint and every answer locked.
            addedHintItem.unlockAnswer = false;

            //配列に加える
            hintItems.Add(addedHintItem);
        }
    }

    //指定した場所の配列を抜き出す
    public static SaveGameFree.HintItem GetHintItemAtIndex(int index)
    {
        //戻り値用のクラス
        SaveGameFree.HintItem retHintItem = null;

        //指定した範囲がヒントアイテムリストの範囲内だったら
        if (hintItems.Count > index)
        {
            //戻り値用のクラスに格納する
            retHintItem = hintItems[index];
        }

        //戻り値用のクラスを戻り値で返す
        return retHintItem;
    }

    //ヒントIDからリストのインデックスを取得するメソッド
    public static int GetHintItemIndexFromId(string hintId)
    {
        //戻り値用
        int retHintItemIndex = 0;
        // Tells a real match apart from the loop simply running out.
        bool ret = false;

        //ヒントリストのループ
        for (; retHintItemIndex < hintItems.Count; retHintItemIndex++)
        {
            //ヒントリストの型変数
            SaveGameFree.HintItem tmpHintItem = hintItems[retHintItemIndex];

            //ヒントIDが等しいか判定する
            if (tmpHintItem.hintId.Equals(hintId))
            {
                // A match was found at the current index.
                ret = true;

                // Stops at the first hint with this ID.
                break;
            }
        }

        // Without a match, the index has run to the end of the list.
        if (!ret)
        {
            // A missing ID returns 0, the same value as a match on the first hint.
            retHintItemIndex = 0;
        }

        // Returns the first matching index, or 0 when nothing matched.
        return retHintItemIndex;
    }

    //ヒントIDからリストのアイテムを取得するメソッド
    public static SaveGameFree.HintItem GetHintItemFromId(string hintId)
    {
        //戻り値用
        SaveGameFree.HintItem retHintItem = null;

        //ヒントリストのループ
        for (int i = 0; i < hintItems.Count; i++)
        {
            //ヒントリストの型変数
            SaveGameFree.HintItem tmpHintItem = hintItems[i];

            //ヒントIDが等しいか判定する
            if (tmpHintItem.hintId.Equals(hintId))
            {
                // Keeps the first hint whose ID matches.
                retHintItem = tmpHintItem;
                // Any later duplicates are ignored.
                break;
            }
        }

        // The result is null when the ID is not found.
        return retHintItem;
    }

    //HintItemのリスト
    public static List<SaveGameFree.HintItem> hintItems;

    //ヒントデータの配列
    private static string[] itemsDataArray;
}
