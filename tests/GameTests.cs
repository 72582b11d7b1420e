/*
 * Drives the game through Program.Boot and text commands (click, tap, hit, wait, key), then checks
 * the menu, tower, scoring, death, revives, wins and saved progress. Every test starts from
 * Play.Anew, so prefs and scenes begin empty. The saved "level" counts levels already finished: a
 * stored n unlocks buttons 1 to n+1, and finishing level 1 stores 1, so LEVEL 2 comes next. Ad
 * results are read from console text captured by Play.Output.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Names of the menu's level buttons that can currently be pressed, read from the levelSelect
    /// found in the loaded scene.
    /// </summary>
    static string[] Pressable()
    {
        return Object.FindObjectOfType<levelSelect>().allLevels.Where(b => b.interactable).Select(b => b.name).ToArray();
    }

    [Fact]
    public void BootOpensTheMenuWithTheSavedLevelsPressable()
    {
        Play.Anew();
        Program.Boot();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        var buttons = Object.FindObjectOfType<levelSelect>().allLevels;
        // The menu builds 200 buttons named "1" to "200", and each button's first child shows that
        // same name as its label.
        Assert.Equal(Enumerable.Range(1, 200).Select(n => n.ToString()), buttons.Select(b => b.name));
        Assert.Equal(buttons.Select(b => b.name), buttons.Select(b => b.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text));
        // With no save, only the first button is pressable, and booting does not write the "level"
        // key.
        Assert.Equal(new[] { "1" }, Pressable());
        Assert.False(PlayerPrefs.HasKey("level"));

        Play.Anew();
        PlayerPrefs.SetInt("level", 3);
        Program.Boot();
        // A stored 3 unlocks one button past it: "1" to "4".
        Assert.Equal(new[] { "1", "2", "3", "4" }, Pressable());
        Assert.Equal(3, PlayerPrefs.GetInt("level"));
    }

    [Fact]
    public void TheChosenLevelIsPlayed()
    {
        Play.Anew();
        // The stored 9 is ignored here; the pressed button decides which level is played.
        PlayerPrefs.SetInt("level", 9);
        Play.Level("5");
        Assert.Equal("LEVEL 5", player.Instance.l.text);
        Assert.Equal("LEVEL 5", ui.Instance.levelTxt[0].text);
        var heights = Play.Platforms().Select(t => t.position.y).OrderByDescending(y => y).ToArray();
        // Level 5 has 16 platforms, each 0.5 below the last: 0, -0.5, … -7.5. Play.Platforms
        // leaves out the Finish piece.
        Assert.Equal(Enumerable.Range(0, 16).Select(n => n * -0.5f), heights);
        // The Finish inside the tower (it has a parent) sits one step below the lowest platform,
        // at -8.
        Assert.Equal(-8, Object.FindObjectsOfType<Transform>().Single(t => t.gameObject.tag == "Finish" && t.parent != null).position.y);

        Program.Run("hit Finish");
        // The win is not handled until 0.5 s after the finish, so NextLevel is only clicked after
        // that wait.
        Program.Run("wait 0.5");
        Program.Run("click NextLevel");
        Assert.Equal("LEVEL 6", player.Instance.l.text);
    }

    [Fact]
    public void TheLastLevelBuildsTheTopTierAndWrapsToTheFirst()
    {
        Play.Anew();
        PlayerPrefs.SetInt("level", 199);
        Play.Level("200");
        // The top tier makes level 200 the tallest tower, with 438 platforms.
        Assert.Equal(438, Play.Platforms().Length);
        Program.Run("hit Finish");
        Program.Run("wait 0.5");
        Program.Run("click NextLevel");
        Assert.Equal("LEVEL 1", player.Instance.l.text);
        // After the last level, the stored value goes back to 0, which shows as LEVEL 1.
        Assert.Equal(0, PlayerPrefs.GetInt("level"));
    }

    [Fact]
    public void SmashingCombosScoreAndTheCameraFollows()
    {
        Play.Anew();
        Program.Boot();
        Program.Run("click 1");
        // Pressing a level button opens the start panel; play hides it and shows the game panel.
        Assert.True(ui.Instance.startPanel.activeSelf);
        Program.Run("click play");
        Assert.False(ui.Instance.startPanel.activeSelf);
        Assert.True(ui.Instance.gamePanel.activeSelf);

        int platforms = Play.Platforms().Length;
        // A hit before any tap breaks nothing.
        Program.Run("hit enemy");
        Assert.Equal(platforms, Play.Platforms().Length);
        Program.Run("tap");
        for (int n = 0; n < 3; n++)
        {
            Program.Run("hit enemy");
        }
        // After the tap, each of the three hits breaks one platform, for a score of 6.
        Assert.Equal(platforms - 3, Play.Platforms().Length);
        Assert.Equal("SCORE 6", ui.Instance.currentScoreTxt[0].text);

        Program.Run("wait 3");
        float ball = player.Instance.transform.position.y;
        // After 3 s the camera rests about 2 units above the ball, within a 0.1 tolerance.
        Assert.InRange(Object.FindObjectOfType<camFollow>().transform.position.y, ball + 1.9f, ball + 2.1f);
    }

    [Fact]
    public void DivingOntoAPlaneSavesTheBestAndOffersARevive()
    {
        Play.Anew();
        Play.Level("1");
        Program.Run("tap");
        Program.Run("hit enemy");
        Program.Run("tap");
        Program.Run("hit plane");
        // A single smash before the fall leaves a best score of 1, compared with 6 for three
        // smashes in a row.
        Assert.Equal(1, PlayerPrefs.GetInt("BestScore"));
        Assert.True(ui.Instance.revivePanel.activeSelf);
        // On death, the ball's first child is hidden until a revive.
        Assert.False(player.Instance.transform.GetChild(0).gameObject.activeSelf);

        var run = player.Instance;
        Program.Run("click ReTry");
        // ReTry destroys the run's player and goes back to the start panel at the same level.
        Assert.True(run == null);
        Assert.True(ui.Instance.startPanel.activeSelf);
        Assert.Equal("LEVEL 1", ui.Instance.levelTxt[0].text);
    }

    [Fact]
    public void AVideoRevivesOncePerRun()
    {
        Play.Anew();
        Play.Level("1");
        Program.Run("tap");
        Program.Run("hit plane");
        float died = player.Instance.transform.position.y;
        var ads = AdmobInterface.instance;
        Assert.Contains("Unity Ads shows", Play.Output(() => Program.Run("click ShowReward")));
        // The revive lifts the ball 2 above where it died and shows its child again.
        Assert.Equal(died + 2, player.Instance.transform.position.y);
        Assert.True(player.Instance.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(ui.Instance.gamePanel.activeSelf);
        Assert.True(ads.LoadingMask.activeSelf);
        Program.Run("wait 3.9");
        // The loading mask stays up for 4 s: it is still on at 3.9 s and off at 4.0 s.
        Assert.True(ads.LoadingMask.activeSelf);
        Program.Run("wait 0.1");
        Assert.False(ads.LoadingMask.activeSelf);

        Program.Run("tap");
        Program.Run("hit plane");
        Assert.True(ui.Instance.losePanel.activeSelf);
        // A second death in the same run skips the revive panel and goes straight to the lose
        // panel.
        Assert.False(ui.Instance.revivePanel.activeSelf);

        Program.Run("click restart");
        Program.Run("click play");
        Program.Run("tap");
        Program.Run("hit plane");
        died = player.Instance.transform.position.y;
        // After a restart a revive is offered again; this time it goes through AdMob and shows no
        // loading mask.
        Assert.Contains("AdMob shows rewarded video video-id", Play.Output(() => Program.Run("click ShowReward")));
        Assert.False(ads.LoadingMask.activeSelf);
        Assert.Equal(died + 2, player.Instance.transform.position.y);
        Assert.True(ui.Instance.gamePanel.activeSelf);
    }

    [Fact]
    public void TheFinishSavesTheNextLevelAndShowsTheWinLater()
    {
        Play.Anew();
        Play.Level("1");
        string shown = Play.Output(() =>
        {
            Program.Run("hit Finish");
            // The next level is saved at the moment of the hit, but the win panel waits until 0.5
            // s, not 0.4 s.
            Assert.Equal(1, PlayerPrefs.GetInt("level"));
            Program.Run("wait 0.4");
            Assert.False(ui.Instance.winPanel.activeSelf);
            Program.Run("wait 0.1");
            Assert.True(ui.Instance.winPanel.activeSelf);
        });
        // No interstitial appears on the first win, though one is loaded; the second win shows it
        // after the same 0.5 s.
        Assert.DoesNotContain("interstitial", shown);
        Assert.True(admob.Admob.Instance().isInterstitialReady());

        Program.Run("click NextLevel");
        Assert.Equal("LEVEL 2", ui.Instance.levelTxt[0].text);
        Program.Run("click play");
        Program.Run("hit Finish");
        Assert.Contains("AdMob shows interstitial interstitial-id", Play.Output(() => Program.Run("wait 0.5")));
        Assert.Equal(2, PlayerPrefs.GetInt("level"));
    }

    [Fact]
    public void PauseTogglesAndQuitSavesTheRemovedAds()
    {
        Play.Anew();
        Play.Level("1");
        Program.Run("click pause");
        // Pause sets timeScale to 0; a second press sets it back to 1.
        Assert.Equal(0, Time.timeScale);
        Program.Run("click pause");
        Assert.Equal(1, Time.timeScale);

        AdmobInterface.instance.isRemoveAd = true;
        Program.Run("click quit");
        // Quitting writes the removed-ads flag to prefs and destroys the player.
        Assert.Equal(1, PlayerPrefs.GetInt("RemoveAD"));
        Assert.True(Object.FindObjectOfType<player>() == null);
    }

    [Fact]
    public void ProgressIsSavedAndReadBack()
    {
        Play.Anew();
        Play.Level("1");
        var data = DataManager.Instance;
        data.AddExp(5);
        data.ChangeCoin(7);
        data.AddWinCount(1);
        data.ChangeBuyImfor(2);
        data.ChangeSceneImfor(1);
        // Starting from an empty save, these calls store Level 2, Exp 3, Coin 7 and WinCount 1.
        Assert.Equal(new[] { 2, 3, 7, 1 }, new[] { "Level", "Exp", "Coin", "WinCount" }.Select(PlayerPrefs.GetInt));
        // Bought guns are stored as comma-joined flags. The first flag is already 1, and
        // ChangeBuyImfor(2) sets the third.
        Assert.Equal("1,0,1", PlayerPrefs.GetString(Const.GunImfor));

        Program.Run("click quit");
        Play.Level("1");
        data = DataManager.Instance;
        Assert.Equal(new[] { 2, 3, 7, 1 }, new[] { data.level, data.exp, data.coin, data.winCount });
        Assert.Equal(new[] { 1, 0, 1 }, data.buyInforArray);
        // The values read back after quit and reboot match what was saved.
        Assert.Equal(new[] { 1, 1 }, data.sceneUnlockImfor);

        PlayerPrefs.SetString(Const.GunImfor, "1,1");
        data.GetBuyImfor();
        // A stored list of the wrong length is replaced by three flags with only the first set,
        // and that list is saved back.
        Assert.Equal(new[] { 1, 0, 0 }, data.buyInforArray);
        Assert.Equal("1,0,0", PlayerPrefs.GetString(Const.GunImfor));

        Program.Run("key D");
        // Key D deletes the saved level.
        Assert.False(PlayerPrefs.HasKey(Const.PlayerPrefsLevel));
    }
}
