using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SaveGameFree;

/// <summary>
/// ストーリーの文章を1ページずつ表示する（StoryDialog の Container/StoryItems/Text に付ける）.
/// The story dialog covers the whole screen, so any tap (mouse button 0, which a touch also
/// raises on a device) turns the page; after the last page the story is closed through GameManager.
/// </summary>
public class StoryController : MonoBehaviour
{
    //表示するストーリーのページ（InitAndStart の前に設定する）
    public List<StoryItem> scenarioList;

    string currentStoryId;
    int currentPage;
    bool openingFlag;
    bool playing;

    //オープニングのストーリーかどうか
    public void SetUpForOpening(bool flag)
    {
        openingFlag = flag;
    }

    //ストーリーの最初のページから表示を始める
    public void InitAndStart(string storyId)
    {
        currentStoryId = storyId;
        currentPage = 0;
        playing = true;

        Text messageText = GetComponent<Text>();
        messageText.enabled = true;
        ShowPage();
    }

    //文章を消す
    public void CloseMessageArea()
    {
        Text messageText = GetComponent<Text>();
        messageText.text = string.Empty;
        messageText.enabled = false;
    }

    void ShowPage()
    {
        Text messageText = GetComponent<Text>();
        if (scenarioList != null && currentPage < scenarioList.Count)
        {
            messageText.text = scenarioList[currentPage].storyDescriptionJP;
        }
        else
        {
            messageText.text = string.Empty;
        }
    }

    void Update()
    {
        if (!playing)
        {
            return;
        }

        // タップで次のページへ
        if (Input.GetMouseButtonDown(0))
        {
            currentPage++;
            if (scenarioList != null && currentPage < scenarioList.Count)
            {
                ShowPage();
            }
            else
            {
                // 最後のページの後：ストーリーを閉じる（1回だけ）
                playing = false;
                if (openingFlag)
                {
                    GameManager.Instance.ClosePopupToStartGame();
                }
                else
                {
                    GameManager.Instance.ClosePopupDialogStory(currentStoryId);
                }
            }
        }
    }
}
