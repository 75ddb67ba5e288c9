/*
 * Wraps one game session: each Game gets a new temporary folder and its own GameServer, routes
 * HttpClient through it, resets Host with the folder and builds the scene. Run feeds Shell
 * commands one at a time, letting Host run until idle after each, and returns what was printed
 * meanwhile.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game as the example's scene joins it, with its own save folder and its own server stand-in.</summary>
public class Game
{
    /// <summary>
    /// Static and shared by every Game; each constructor repoints it at its own server, which is
    /// why the tests run one at a time.
    /// </summary>
    static readonly WebProxy proxy = new WebProxy();
    public readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
    /// <summary>
    /// Port 0 lets the system pick a free port, which Port then reports.
    /// </summary>
    public readonly GameServer server = new GameServer(0, Path.Combine(AppContext.BaseDirectory, "www"));
    public GameManager gm;

    public Game(Action before = null)
    {
        proxy.Address = new Uri("http://127.0.0.1:" + server.Port);
        HttpClient.DefaultProxy = proxy;
        Host.Reset(dir);
        // Runs after Host.Reset but before the scene is built, so PlayerPrefs stored here are in
        // place for the first start.
        before?.Invoke();
        Start();
    }

    public void Start()
    {
        gm = Scene.Build();
        Host.RunUntilIdle();
    }

    public void Restart()
    {
        Run("call AppQuit");
        Host.Reset(dir);
        Start();
    }

    public string Run(params string[] commands)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        foreach (var command in commands)
        {
            Shell.Run(gm, command);
            Host.RunUntilIdle();
        }
        Console.SetOut(console);
        return output.ToString();
    }

    public int Key(char letter)
    {
        return Array.FindIndex(gm.KlavaChars, k => k.GetComponent<bukva>().textbukv.text == letter.ToString());
    }

    public void Spell(string word)
    {
        foreach (var letter in word)
            Run("key " + Key(letter));
    }

    public void SolveAll()
    {
        Run("call StartGame");
        for (int i = 0; i < gm.questions.Length; i++)
        {
            // With no '0' in enterCharacters, IndexOf gives -1 and Substring throws.
            Spell(gm.completeWord.Substring(Array.IndexOf(gm.enterCharacters, '0')));
            Run("call NewLevel2");
        }
    }

    public string Slots => string.Concat(gm.DisplayBukva.Select(d => d.GetComponent<bukva>().textbukv.text is var s && s.Length > 0 ? s : "_"));
    public int Money => int.Parse(gm.Text_Money.text);

    public static string Text(string name)
    {
        return Host.All().First(o => o.name == name).GetComponent<Text>().text;
    }
}
