/*
 * Builds the list of gimmick entries from the tab-separated resource text "Text/gimmicks", one
 * entry per line. Each line becomes an ID and two Japanese text fields. The list is then looked up
 * by position or by ID. InitProcess must run first, because the lookups use gimmickItems.
 */
using System.Collections.Generic;
using UnityEngine;

//========================================================
//仕掛けアイテムクラス
//ゲーム内の仕掛けアイテムのソースコードを管理し
//必要に応じてソースコードの取得などを行う際に使用する
//========================================================
public static class GimmickItems
{
    //プロセス全体の初期化
    public static void InitProcess()
    {
        //ギミックアイテム配列を初期化
        gimmickItems = new List<SaveGameFree.GimmickItem>();

        //ギミックのリストを取得
        LoadGimmickItemsData();
    }

    //仕掛けアイテムのリストを行ごとに読み込む
    private static void LoadGimmickItemsData()
    {
        //リソーステキストからギミックを読み込んでアイテムデータに登録する
        gimmickItems.Clear();

        //指定して文字列を抜き出し
        TextAsset gimmickDataFile = Resources.Load("Text/gimmicks") as TextAsset;
        // The loop stops one short of the split count, so the part after the last newline is
        // dropped. A file without a trailing newline therefore loses its final line, and each kept
        // line needs at least three tab-separated fields.
        string[] gimmickDataLines = gimmickDataFile.text.Split(char.Parse("\n"));

        //見たい行のインデックス数のループ処理
        for (int i = 0, iMax = gimmickDataLines.Length - 1; i < iMax; i++)
        {
            //仕掛けアイテムクラスを作成
            SaveGameFree.GimmickItem addedGimmickItem = new SaveGameFree.GimmickItem();

            //タブ文字を抜き出し
            itemsDataArray = gimmickDataLines[i].Split(char.Parse("\t"));

            //配列はIDから始まる
            //象徴的なID
            addedGimmickItem.gimmickId = itemsDataArray[0];

            //日本語の仕掛けアイテムの説明
            addedGimmickItem.gimmickDescriptionJP = itemsDataArray[1];

            //日本語の仕掛けアイテムの説明
            addedGimmickItem.gimmickUnlockMessageJP = itemsDataArray[2];

            //配列に加える
            gimmickItems.Add(addedGimmickItem);
        }
    }

    //指定した場所の配列を抜き出す
    public static SaveGameFree.GimmickItem GetGimmickItemAtIndex(int index)
    {
        //戻り値用のクラス
        SaveGameFree.GimmickItem retGimmickItem = null;

        //指定した範囲が仕掛けアイテムリストの範囲内だったら
        if (gimmickItems.Count > index)
        {
            //加工した仕様画を戻り値用のクラスに格納する
            retGimmickItem = gimmickItems[index];
        }

        //戻り値用のクラスを戻り値で返す
        return retGimmickItem;
    }

    //仕掛けIDからリストのインデックスを取得するメソッド
    public static int GetGimmickItemIndexFromId(string gimmickId)
    {
        //戻り値用
        int retGimmickItemIndex = 0;
        // Records whether a match was found, since the loop variable alone cannot tell this.
        bool ret = false;

        //仕掛けリストのループ
        for (; retGimmickItemIndex < gimmickItems.Count; retGimmickItemIndex++) {
            //仕掛けリストの型変数
            SaveGameFree.GimmickItem tmpGimmickItem = gimmickItems[retGimmickItemIndex];

            //仕掛けIDが等しいか判定する
            if (tmpGimmickItem.gimmickId.Equals(gimmickId)) {
                // A match was found at the current index.
                ret = true;

                // Stops at the first entry with this ID.
                break;
            }
        }

        // Without a match, the loop leaves the index equal to the count.
        if (!ret) {
            // A missing ID returns 0, which looks the same as a match on the first entry.
            retGimmickItemIndex = 0;
        }

        // Returns the first matching index, or 0 when nothing matched.
        return retGimmickItemIndex;
    }

    //仕掛けIDからリストのアイテムを取得するメソッド
    public static SaveGameFree.GimmickItem GetGimmickItemFromId(string gimmickId) {
        //戻り値用
        SaveGameFree.GimmickItem retGimmickItem = null;

        //仕掛けリストのループ
        for (int i = 0; i < gimmickItems.Count; i++) {
            //仕掛けリストの型変数
            SaveGameFree.GimmickItem tmpGimmickItem = gimmickItems[i];

            //仕掛けIDが等しいか判定する
            if (tmpGimmickItem.gimmickId.Equals(gimmickId)) {
                // Keeps the first entry whose ID matches.
                retGimmickItem = tmpGimmickItem;
                // Later entries with the same ID are never returned.
                break;
            }
        }

        // The result is null when no entry has the ID.
        return retGimmickItem;
    }

    //GimmickItemのリスト
    public static List<SaveGameFree.GimmickItem> gimmickItems;

    //ギミックデータの配列
    private static string[] itemsDataArray;
}
