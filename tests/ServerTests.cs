/*
 * Checks the game's traffic with the GameServer each Game starts: the promo picture read from www,
 * the question form whose entries the server keeps, and the record reply shown after all levels
 * are solved.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServerTests
{
    [Fact]
    public void PromoShowsTheDownloadedPictureAndOpensTheChosenSite()
    {
        var game = new Game();
        Assert.True(game.gm.Pn_NewGame.activeSelf);
        Assert.Equal("32x16", game.gm.NewGame.GetComponent<Image>().sprite.name);
        // Exactly one of the two close buttons is shown, whichever it is.
        Assert.True(game.gm.ButClose1.activeSelf ^ game.gm.ButClose2.activeSelf);
        var output = game.Run("call onOpenWeb2");
        Assert.Matches("OpenURL: https://(letters|pictures|riddles).example.org", output);
        Assert.False(game.gm.Pn_NewGame.activeSelf);
    }

    [Fact]
    public void SendZaprosSendsTheLevelAndTheQuestion()
    {
        var game = new Game();
        // With no question typed, SendZapros sends nothing to the server.
        game.Run("call Pn_Vopros.SetActive true", "call SendZapros");
        Assert.Empty(game.server.questions);
        game.Run("type Кто поёт?", "call SendZapros");
        // The server joins game_name, level and question with " | "; here the level field carries
        // the first level's title and its answer.
        Assert.Equal("Угадай звезду | Группа Полночь — Ночная река-ЛУНА | Кто поёт?", game.server.questions.Single());
        Assert.Equal("Запрос отправлен. Спасибо!", Game.Text("Text_Error"));
    }

    [Fact]
    public void PostRecordShowsABestOfTheYearThenALowerRecord()
    {
        var game = new Game();
        game.SolveAll();
        // Four levels at 7 make 28, the first record on this fresh server, so it is best of the
        // year and ranked first today.
        Assert.StartsWith("ПОБИЛИ РЕКОРД ГОДА: 28 \n  Вы в рейтинге сегодня №1\n Макс. рекорд сегодня: 28", game.gm.Php_Record.text);
        Assert.Equal(new Color32(217, 0, 0, 165), game.gm.Panel_Record.GetComponent<Image>().color);
        // One hint costs the first level a point, so the second run scores 27 and ranks second
        // behind the stored 28, today and for the year.
        game.Run("call StartGame", "call BustBukva");
        game.SolveAll();
        Assert.Equal("ВАШ РЕКОРД: 27 очков  \n  Вы в рейтинге сегодня №2\n Макс. рекорд сегодня: 28 \n Вы в рейтинге за год №2\n Макс. рекорд в игре: 28", game.gm.Php_Record.text);
        Assert.Equal(new Color32(0, 129, 0, 165), game.gm.Panel_Record.GetComponent<Image>().color);
    }
}
