/*
 * Checks word entry and level progress, starting from the first Russian level, whose answer ЛУНА
 * is worth 7 points. It covers typing through keys, freeing slots, hints, the win screen, the
 * solved-levels catalog, switching language and keeping progress across a restart.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SpellTests
{
    [Fact]
    public void RightWordSolvesTheLevelWithPoints()
    {
        var game = new Game();
        game.Run("call StartGame");
        game.Spell("ЛУНА");
        Assert.True(game.gm.questions[0].win);
        Assert.Equal(7, game.gm.questions[0].Points);
        Assert.Equal(7, game.gm.record);
        // Coins rise from 140 to 147, up by as many as the level's 7 points.
        Assert.Equal(147, game.Money);
        Assert.Equal("Над рекой плывёт <color=red>ЛУНА</color>, тихо светит до утра", Game.Text("text_insta"));
    }

    [Fact]
    public void WrongWordTurnsRedAndASlotGivesItsLetterBack()
    {
        var game = new Game();
        game.Run("call StartGame");
        // The first four keyboard letters not in ЛУНА fill all four slots with a wrong word.
        var wrong = game.gm.KlavaChars.Select(k => k.GetComponent<bukva>().textbukv.text).Where(l => !"ЛУНА".Contains(l)).Take(4);
        game.Spell(string.Concat(wrong));
        Assert.All(game.gm.DisplayBukva, d => Assert.Equal(Color.red, d.GetComponent<Image>().color));
        Assert.Equal("sound9", game.gm.audio_src.played.name);
        var first = game.Slots[0];
        // Tapping slot 0 empties it, gives its letter back to the keyboard and clears the red
        // marking; the next key press then fills that freed slot.
        game.Run("slot 0");
        Assert.Equal('_', game.Slots[0]);
        Assert.True(game.Key(first) >= 0);
        Assert.All(game.gm.DisplayBukva, d => Assert.Equal(Color.white, d.GetComponent<Image>().color));
        game.Run("key " + game.Key('Л'));
        Assert.Equal('Л', game.Slots[0]);
    }

    [Fact]
    public void HintCostsThreeCoinsUpToHalfTheWordAndLowersThePoints()
    {
        var game = new Game();
        // Half of four letters is two, so only two of the three hints open a letter and only those
        // are paid: 140 − 2 × 3 = 134, and the points drop from 7 to 5.
        game.Run("call StartGame", "call BustBukva", "call BustBukva", "call BustBukva");
        Assert.Equal("ЛУ__", game.Slots);
        Assert.Equal(134, game.Money);
        game.Spell("НА");
        Assert.Equal(5, game.gm.questions[0].Points);
    }

    [Fact]
    public void HintWithTooFewCoinsShowsNoMoney()
    {
        // 3 coins is exactly one hint's price, yet the hint is expected to be refused and the
        // money panel shown instead.
        var game = new Game(() => PlayerPrefs.SetInt("Money", 3));
        game.Run("call StartGame", "call BustBukva");
        Assert.Equal("____", game.Slots);
        Assert.Equal(3, game.Money);
        Assert.Equal("InfoMoney", game.gm.AR_PnMomey.state);
    }

    [Fact]
    public void AllLevelsSolvedShowWinKeepBestAndStartGameResets()
    {
        var game = new Game();
        game.SolveAll();
        Assert.True(game.gm.Pn_Win.activeSelf);
        // Four levels at 7 points make 28, which is also stored as RecordWin.
        Assert.Equal("28 очков!", Game.Text("Text_Win"));
        Assert.Equal(28, PlayerPrefs.GetInt("RecordWin"));
        game.Run("call StartGame");
        Assert.False(game.gm.Pn_Win.activeSelf);
        Assert.Equal(0, game.gm.record);
        Assert.Equal(0, game.gm.CountWinLevel());
        Assert.Equal("Рекорд: 0, рекорд игры: 28", Game.Text("Text_Record_Start"));
    }

    [Fact]
    public void LevelsCatalogShowsSolvedLevelsAndTheirAuthor()
    {
        var game = new Game();
        game.Run("call StartGame");
        game.Spell("ЛУНА");
        // Calling ShowLevelsWin twice must still leave four items, one per level; the solved first
        // one shows its 7 points and the unsolved second one an empty text.
        game.Run("call ShowLevelsWin", "call ShowLevelsWin");
        var items = game.gm.katalog_roditel.transform;
        Assert.Equal(4, items.childCount);
        Assert.Equal("7", items.GetChild(0).GetChild(1).GetComponent<Text>().text);
        Assert.Equal("", items.GetChild(1).GetChild(1).GetComponent<Text>().text);
        // An unsolved level opens no bigger panel, while the solved one shows its title.
        game.Run("level 1");
        Assert.False(game.gm.Pn_Bigger.activeSelf);
        game.Run("level 0");
        Assert.Equal("Группа Полночь — Ночная река", Game.Text("Pn_Bigger_Text"));
        Assert.Contains("banner YOUR_BANNER_AD_UNIT_ID destroyed", game.Run("call CloseLevels"));
        Assert.False(game.gm.Pn_Katalog.activeSelf);
    }

    [Fact]
    public void BackStartShowsTheRecordAndTheShareSolved()
    {
        var game = new Game();
        game.Run("call StartGame");
        game.Spell("ЛУНА");
        game.Run("call BackStart");
        Assert.False(game.gm.Pn_Game.activeSelf);
        // One solved level out of four shows as 25%.
        Assert.Equal("Рекорд: 7\n <color=red> 1 из 4 уровней (25%)</color>", Game.Text("Text_Record_Start"));
    }

    [Fact]
    public void ChangeLangSwitchesLevelsAlphabetAndTextsAndKeepsProgressAndRecord()
    {
        var game = new Game();
        game.Run("call StartGame");
        game.Spell("ЛУНА");
        game.Run("call ChangeLang");
        Assert.Equal("flag_en", GameObject.Find("Image_Lng").GetComponent<Image>().sprite.name);
        Assert.All(game.gm.KlavaChars, k => Assert.InRange(k.GetComponent<bukva>().textbukv.text[0], 'A', 'Z'));
        Assert.Equal("Level \n2/4", game.gm.Level_Number.text);
        Assert.Equal("Record: 7", Game.Text("Text_Record_Start"));
        // Solving the English level adds another 7, so back in Russian the record is 14 and two
        // levels count as won.
        game.Spell(game.gm.completeWord);
        Assert.Equal("<color=red>" + game.gm.completeWord + "</color>", Game.Text("text_insta"));
        game.Run("call ChangeLang");
        Assert.Equal("flag_ru", GameObject.Find("Image_Lng").GetComponent<Image>().sprite.name);
        Assert.Equal(2, game.gm.CountWinLevel());
        Assert.Equal("Рекорд: 14", Game.Text("Text_Record_Start"));
    }

    [Fact]
    public void ProgressIsKeptAcrossARestartUpToTheLastLevel()
    {
        var game = new Game();
        game.SolveAll();
        game.Restart();
        // All four solved levels and the 28 record survive Restart, which reuses the same folder.
        Assert.Equal(4, game.gm.CountWinLevel());
        Assert.Equal(28, game.gm.record);
    }

    [Fact]
    public void EscapeClosesADialogThenLeavesTheGameThenOpensExit()
    {
        var game = new Game();
        game.Run("call StartGame", "call ShowGamesMy", "esc");
        Assert.False(game.gm.Pn_MyGames.activeSelf);
        Assert.True(game.gm.Pn_Game.activeSelf);
        game.Run("esc");
        Assert.False(game.gm.Pn_Game.activeSelf);
        game.Run("esc");
        Assert.True(game.gm.Pn_Exit.activeSelf);
    }
}
