/*
 * Checks the game's platform hooks: rewarded and interstitial ads, leaderboard, sharing, rating,
 * links, quitting, sound and the start animation. Each test uses a fresh Game driven by call
 * commands, and reads results from the printed output, GameManager fields and UI components.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlatformTests
{
    [Fact]
    public void VideoRevealsTheLevelWithItsAnswer()
    {
        var game = new Game();
        // GoogleVideoReklama with 1 is expected to solve the current level outright: it is marked
        // won, all four slots show ЛУНА and the help panel closes.
        game.Run("call StartGame", "call GoogleVideoReklama 1");
        Assert.True(game.gm.questions[0].win);
        Assert.Equal("ЛУНА", game.Slots);
        Assert.Contains("<color=red>ЛУНА</color>", Game.Text("text_insta"));
        Assert.False(game.gm.MoneyHelp.activeSelf);
    }

    [Fact]
    public void VideoForCoinsAddsThirtyAndAFailedLoadLetsANewTryStart()
    {
        var game = new Game();
        // A fresh game has 140 coins, so the 30 from this video gives 170.
        Assert.Contains("rewarded video shown", game.Run("call Video_Monets"));
        Assert.Equal(170, game.Money);
        // The next load fails with this message; the failed try must neither pay coins nor leave
        // MoneyHelp open.
        RewardBasedVideoAd.Instance.failNextLoad = "No fill";
        Assert.Contains("No fill", game.Run("call GoogleVideoReklama 0"));
        Assert.False(game.gm.MoneyHelp.activeSelf);
        Assert.Equal(170, game.Money);
        // RateNow adds 50 (see RateAddsCoinsAndLinksOpen), so reaching 280 from 170 means the
        // retried video and Video_Monets add 30 each.
        game.Run("call GoogleVideoReklama 0", "call RateNow", "call Video_Monets");
        Assert.Equal(280, game.Money);
        // Of the four video requests one failed, so three load callbacks appear in the in-game
        // console text.
        Assert.Equal(3, Regex.Matches(game.gm.textconsole.text, "HandleRewardBasedVideoLoaded").Count);
    }

    [Fact]
    public void InterstitialComesWhenTheLevelChangesAreCounted()
    {
        var game = new Game();
        var output = game.Run(Enumerable.Repeat("call NewLevel2", 13).ToArray());
        // Counts shown interstitials whatever their ad unit name, which \S+ matches.
        Assert.Equal(2, Regex.Matches(output, "interstitial \\S+ shown").Count);
    }

    [Fact]
    public void LeaderboardSignsInFirstThenShowsAndANewRecordIsReported()
    {
        var game = new Game();
        // The first ViewLiderBoard prints nothing about a leaderboard; it shows one only later,
        // after a score has been reported.
        Assert.DoesNotContain("leaderboard", game.Run("call ViewLiderBoard"));
        Assert.Equal(new Color32(0, 179, 255, 255), game.gm.Knopka.GetComponent<Image>().color);
        game.Run("call StartGame");
        // Spelling ЛУНА solves the first level for 7 points, and that is the score reported.
        Assert.Contains("score 7 reported", game.Run("key " + game.Key('Л'), "key " + game.Key('У'), "key " + game.Key('Н'), "key " + game.Key('А')));
        Assert.Contains("shows the leaderboard", game.Run("call ViewLiderBoard"));
        Assert.Contains("shows the achievements", game.Run("call ViewAchivki"));
        Assert.Contains("achievement ACHIEVEMENT_ID_2 at 100", game.Run("call SetAchivka 1"));
    }

    [Fact]
    public void ShareStartsATextIntentAndAScreenshotIntent()
    {
        var game = new Game();
        // Assert.Matches reads the expected text as a regular expression, so its dots match any
        // character.
        Assert.Matches("chooser 'Share' for intent android.intent.action.SEND, type text/plain, android.intent.extra.TEXT=Новая игра", game.Run("call OnShareClicked"));
        var output = game.Run("call ShareMe");
        // Single requires exactly one screenshot in the game's folder; 137, 80, 78, 71 are the
        // first four bytes of the PNG signature.
        var png = Directory.GetFiles(game.dir, "*.png").Single();
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(png).Take(4));
        Assert.Contains("type image/jpeg, android.intent.extra.STREAM=file://" + png, output);
    }

    [Fact]
    public void RateAddsCoinsAndLinksOpen()
    {
        var game = new Game();
        game.Run("call RateNow");
        // Each rating action adds 50: RateNow takes 140 to 190, and Rate2 takes 190 to 240.
        Assert.Equal(190, game.Money);
        Assert.Equal(1, PlayerPrefs.GetInt("rate"));
        game.Run("call Rate2");
        Assert.Equal(240, game.Money);
        Assert.Contains("OpenURL: mailto:", game.Run("call Rate3"));
        Assert.Contains("OpenURL: https://example.org", game.Run("call OpenUrl https://example.org"));
    }

    [Fact]
    public void ExitMyGameQuitsAfterRateAndOnlyClosesOtherwise()
    {
        var game = new Game();
        // Without a prior Rate, ExitMyGame only hides the panel; once Rate has reopened it,
        // ExitMyGame quits.
        game.Run("call ShowGamesMy", "call ExitMyGame");
        Assert.False(game.gm.Pn_MyGames.activeSelf);
        Assert.False(Host.quit);
        game.Run("esc", "call Rate");
        Assert.True(game.gm.Pn_MyGames.activeSelf);
        game.Run("call ExitMyGame");
        Assert.True(Host.quit);
    }

    [Fact]
    public void SoundButtonStartAnimationAndLogoPicture()
    {
        var game = new Game();
        game.Run("call NoSound");
        // NoSound toggles: once mutes and shows sound_off, twice shows sound_on again; StartSpeed
        // likewise flips the start animation speed between -1 and 1.
        Assert.Equal(0, game.gm.audio_src.volume);
        Assert.Equal("sound_off", GameObject.Find("ImageSound").GetComponent<Image>().sprite.name);
        game.Run("call NoSound", "call StartSpeed");
        Assert.Equal("sound_on", GameObject.Find("ImageSound").GetComponent<Image>().sprite.name);
        Assert.Equal(-1, game.gm.StartMult.speed);
        game.Run("call StartSpeed", "call Right_Game");
        Assert.Equal(1, game.gm.StartMult.speed);
        Assert.Equal("dozhd", game.gm.Logo_Image.GetComponent<Image>().sprite.name);
    }
}
