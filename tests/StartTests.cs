/*
 * Checks what a first start and a start after a gap show: the starting coins, the first level and
 * its keyboard, and the daily bonus.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartShowsCoinsFirstLevelAndKeysWithItsLetters()
    {
        var game = new Game();
        Assert.Equal(140, game.Money);
        Assert.Equal("Группа Полночь — Ночная река", Game.Text("text_insta2"));
        Assert.Equal("____", game.Slots);
        var keys = game.gm.KlavaChars.Select(k => k.GetComponent<bukva>().textbukv.text).ToList();
        Assert.Equal(14, keys.Count);
        Assert.All("ЛУНА", letter => Assert.Contains(letter.ToString(), keys));
    }

    [Fact]
    public void StartTwoDaysAfterTheLastAddsTheDailyBonus()
    {
        var game = new Game(() =>
        {
            // Two days after the stored date with 10 coins, a 300 bonus gives 310, and the restart
            // shows that it is not paid twice.
            var last = DateTime.Today.AddDays(-2);
            PlayerPrefs.SetInt("Money", 10);
            PlayerPrefs.SetInt("year", last.Year);
            PlayerPrefs.SetInt("month", last.Month);
            PlayerPrefs.SetInt("day", last.Day);
        });
        Assert.Equal(310, game.Money);
        Assert.Contains("Бонус за 2 дня 300", Game.Text("bonustext"));
        game.Restart();
        Assert.Equal(310, game.Money);
    }
}
