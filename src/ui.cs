/*
 * Switches the game's panels and fills score, best-score and level texts, each made of a localized
 * label followed by a number. player calls in with the level, score and the result of a run, and
 * the other public methods serve UI buttons. ShowOver chooses the win panel, a one-time revive
 * offer or the lose panel.
 */
using UnityEngine.Advertisements;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ui : Singleton<ui>
{
	public GameObject startPanel, gamePanel, winPanel, losePanel,revivePanel;
	/// <summary>
	/// Arrays, so the same value can appear on several screens at once.
	/// </summary>
	public Text[] BestScoreTxt, currentScoreTxt,levelTxt;

    bool hadReward;

    // Use this for initialization
    void Start()
    {
        UpdateBestScoreTxt();
    }

    public void restart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void play()
    {
        startPanel.SetActive(false);
        gamePanel.SetActive(true);
        UpdateCurrentScoreTxt(0);
    }

    public void UpdateLevelTxt(int level)
    {
        foreach (var text in levelTxt)
        {
            // level arrives 1-based from player.
            text.text = LocalizationManager.GetInstance.GetValue("Level") + level;
        }
    }
    public void UpdateCurrentScoreTxt(int score)
    {
        foreach (var text in currentScoreTxt)
        {
            text.text = LocalizationManager.GetInstance.GetValue("Score")  + score;
        }
    }

    public void UpdateBestScoreTxt()
    {
        foreach (var text in BestScoreTxt)
        {
            text.text = LocalizationManager.GetInstance.GetValue("Best") + PlayerPrefs.GetInt("BestScore").ToString();
        }
    }
   
    public void ShowWinPanel()
    {
        winPanel.SetActive(true);
        gamePanel.SetActive(false);
    }

    public void GetRevive()
    {
        revivePanel.SetActive(false);
        gamePanel.SetActive(true);
        // Marks the revive as used; nothing here clears it again.
        hadReward = true;        
    }

    public void ShowRevive()
    {
        gamePanel.SetActive(false);
        revivePanel.SetActive(true);
    }

    public void ShowLosePanel()
    {
        losePanel.SetActive(true);
        gamePanel.SetActive(false);
    }

    public void ShowOver(bool isWin)
    {
        if (isWin)
        {
            ShowWinPanel();
        }
        else
        {
            // A revive is offered only once, and only when the rewarded video placement is ready;
            // otherwise the loss is final.
            if (!hadReward && Advertisement.IsReady("rewardedVideo"))
            {
                ShowRevive();
            }
            else
            {
                ShowLosePanel();
            }
        }
    }

    public void NextLevel()
    {
        player.Instance.NextLevel();
    }

    public void ReTry()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Toggles only between 0 and 1; any other time scale is left unchanged.
    /// </summary>
    public void pause()
    {
        if(Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }
        else if (Time.timeScale == 1)
        {
            Time.timeScale = 0;
        }
    }

    public void quit()
    {
        Application.Quit();
    }

    public void ShowReward()
    {
        // Shows a rewarded video through the ad interface.
        AdmobInterface.instance.showRewardedVideo();
    }
}
