using System.Collections.Generic;
using UnityEngine;

//========================================================
//予備（拡大表示）アイテムクラス
//ゲーム内の予備アイテムを管理し
//必要に応じて予備アイテムの取得などを行う際に使用する
//========================================================
public static class SpareItems
{
    //プロセス全体の初期化
    public static void InitProcess()
    {
        //予備アイテム配列を初期化
        spareItems = new List<SaveGameFree.SpareItem>();

        //予備アイテムのリストを取得
        LoadSpareItemsData();
    }

    //予備アイテムのリストを行ごとに読み込む
    private static void LoadSpareItemsData()
    {
        spareItems.Clear();

        //指定して文字列を抜き出し
        TextAsset spareDataFile = Resources.Load("Text/spares") as TextAsset;
        // One spare per line (spareId, spareDescriptionJP); the last piece after the final
        // newline is skipped, so the file must end with a newline.
        string[] spareDataLines = spareDataFile.text.Split(char.Parse("\n"));

        //見たい行のインデックス数のループ処理
        for (int i = 0, iMax = spareDataLines.Length - 1; i < iMax; i++)
        {
            //予備アイテムクラスを作成
            SaveGameFree.SpareItem addedSpareItem = new SaveGameFree.SpareItem();

            //タブ文字を抜き出し
            itemsDataArray = spareDataLines[i].Split(char.Parse("\t"));

            //予備アイテムID
            addedSpareItem.spareId = itemsDataArray[0];

            //予備アイテムの説明
            addedSpareItem.spareDescriptionJP = itemsDataArray[1];

            //配列に加える
            spareItems.Add(addedSpareItem);
        }
    }

    //予備アイテムIDからリストのアイテムを取得するメソッド
    public static SaveGameFree.SpareItem GetSpareItemFromId(string spareId)
    {
        //戻り値用
        SaveGameFree.SpareItem retSpareItem = null;

        //予備アイテムリストのループ
        for (int i = 0; i < spareItems.Count; i++)
        {
            SaveGameFree.SpareItem tmpSpareItem = spareItems[i];

            //予備アイテムIDが等しいか判定する
            if (tmpSpareItem.spareId.Equals(spareId))
            {
                retSpareItem = tmpSpareItem;
                break;
            }
        }

        // Null when no spare has this id.
        return retSpareItem;
    }

    //SpareItemのリスト
    public static List<SaveGameFree.SpareItem> spareItems;

    //予備アイテムデータの配列
    private static string[] itemsDataArray;
}
