using System.Collections.Generic;
using UnityEngine;

//========================================================
//ストーリーアイテムクラス
//ゲーム内のストーリー（1行が1ページ）を管理し
//必要に応じてストーリーのページの取得などを行う際に使用する
//========================================================
public static class StoryItems
{
    //プロセス全体の初期化
    public static void InitProcess()
    {
        //ストーリーアイテム配列を初期化
        storyItems = new List<SaveGameFree.StoryItem>();

        //ストーリーのリストを取得
        LoadStoryItemsData();
    }

    //ストーリーアイテムのリストを行ごとに読み込む
    private static void LoadStoryItemsData()
    {
        storyItems.Clear();

        //指定して文字列を抜き出し
        TextAsset storyDataFile = Resources.Load("Text/stories") as TextAsset;
        // One page per line (storyId, storyPage, storyDescriptionJP); the last piece after the
        // final newline is skipped, so the file must end with a newline.
        string[] storyDataLines = storyDataFile.text.Split(char.Parse("\n"));

        //見たい行のインデックス数のループ処理
        for (int i = 0, iMax = storyDataLines.Length - 1; i < iMax; i++)
        {
            //ストーリーアイテムクラスを作成
            SaveGameFree.StoryItem addedStoryItem = new SaveGameFree.StoryItem();

            //タブ文字を抜き出し
            itemsDataArray = storyDataLines[i].Split(char.Parse("\t"));

            //ストーリーID
            addedStoryItem.storyId = itemsDataArray[0];

            //ストーリーのページ（整数）
            addedStoryItem.storyPage = int.Parse(itemsDataArray[1]);

            //ストーリーの文章
            addedStoryItem.storyDescriptionJP = itemsDataArray[2];

            //配列に加える
            storyItems.Add(addedStoryItem);
        }
    }

    /// <summary>
    /// Every page of one story, ordered by storyPage (rows with equal pages keep file order).
    /// Empty when no row has this id.
    /// </summary>
    public static List<SaveGameFree.StoryItem> GetStoryListFromId(string storyId)
    {
        //戻り値用
        List<SaveGameFree.StoryItem> retStoryList = new List<SaveGameFree.StoryItem>();

        //ストーリーリストのループ
        for (int i = 0; i < storyItems.Count; i++)
        {
            SaveGameFree.StoryItem tmpStoryItem = storyItems[i];

            //ストーリーIDが等しいか判定する
            if (tmpStoryItem.storyId.Equals(storyId))
            {
                //ページ順に並ぶ位置に入れる
                int index = retStoryList.Count;
                while (index > 0 && retStoryList[index - 1].storyPage > tmpStoryItem.storyPage)
                {
                    index--;
                }
                retStoryList.Insert(index, tmpStoryItem);
            }
        }

        return retStoryList;
    }

    //StoryItemのリスト
    public static List<SaveGameFree.StoryItem> storyItems;

    //ストーリーデータの配列
    private static string[] itemsDataArray;
}
