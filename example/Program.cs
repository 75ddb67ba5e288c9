// Does Unity's part: loads the scene, runs frames, passes on typed commands and prints the screen.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Shell
{
    public static void Main(string[] args)
    {
        // The first argument, if given, replaces the default data folder. Reset must run before
        // Scene.Build, since it empties the root list that every new GameObject joins and loads
        // PlayerPrefs from that folder.
        Host.Reset(args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "wordgame"));
        var gm = Scene.Build();
        // Lets Start methods and start-up coroutines finish before the first screen is printed.
        Host.RunUntilIdle();
        Console.Write(Render(gm));
        string line;
        // Ends at the end of input or once Host.quit is set, for example by the quit command
        // through Application.Quit.
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            Run(gm, line);
            Host.RunUntilIdle();
            if (!Host.quit)
                Console.Write(Render(gm));
        }
        if (!Host.quit)
            Application.Quit();
    }

    static void Click(GameObject o)
    {
        o.GetComponent<Button>().onClick.Invoke();
    }

    /// <summary>One typed command: what a button (a GameManager method, or OBJECT.SetActive), a key or the keyboard would do.</summary>
    public static void Run(GameManager gm, string line)
    {
        // Splits into at most two parts, so everything after the first space stays one argument,
        // and the type command keeps its spaces.
        var words = line.Trim().Split(' ', 2);
        var arg = words.Length > 1 ? words[1] : null;
        try
        {
            switch (words[0])
            {
                case "call":
                    // This split also stops at two parts, so call passes at most one argument.
                    // With no argument at all, arg is null and the error is printed below.
                    var parts = arg.Split(' ', 2);
                    var names = parts[0].Split('.');
                    // A dotted name targets the first object of that name in tree order, inactive
                    // ones included; a plain name targets the GameManager.
                    object target = names.Length > 1 ? Host.All().First(o => o.name == names[0]) : gm;
                    // Public methods are matched by the last name part and parameter count only.
                    // For example, call Pn_Start.SetActive false finds SetActive(bool).
                    var method = target.GetType().GetMethods().First(m => m.Name == names[^1] && m.GetParameters().Length == parts.Length - 1);
                    // The single argument text is converted to the parameter's type, so false
                    // becomes a bool; text that cannot convert throws and is printed.
                    var parameters = method.GetParameters().Select((p, i) => Convert.ChangeType(parts[i + 1], p.ParameterType)).ToArray();
                    method.Invoke(target, parameters);
                    break;
                case "key": Click(gm.KlavaChars[int.Parse(arg)]); break;
                case "slot": Click(gm.DisplayBukva[int.Parse(arg)]); break;
                // Clicks the first child of the Nth level entry, which in the entry Scene.Build
                // models is the Picture holding the Button.
                case "level": Click(gm.katalog_roditel.transform.GetChild(int.Parse(arg)).GetChild(0).gameObject); break;
                case "type": gm.InputText.text = arg ?? ""; break;
                case "esc": Host.Press(KeyCode.Escape); break;
                case "quit": Application.Quit(); break;
                default: Console.WriteLine("unknown command: " + line); break;
            }
        }
        catch (Exception e)
        {
            // Methods run through reflection throw wrapped exceptions, so the inner one carries
            // the useful message.
            Console.WriteLine("error: " + (e.InnerException ?? e).Message);
        }
    }

    /// <summary>
    /// White prints nothing; other colours print channels scaled to 0 to 255, so Color.red gives
    /// (color 255,0,0,255).
    /// </summary>
    static string Tint(Color c)
    {
        return c.Equals(Color.white) ? "" : string.Format(" (color {0},{1},{2},{3})", (int)Math.Round(c.r * 255), (int)Math.Round(c.g * 255), (int)Math.Round(c.b * 255), (int)Math.Round(c.a * 255));
    }

    static string Tiles(Transform parent, bool keys)
    {
        var tiles = Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).gameObject).ToList();
        // Each tile shows its letter, or _ when empty; keyboard tiles get their index first, as in
        // 0:A 1:_ 2:C, which is the number the key command takes.
        var text = string.Join(" ", tiles.Select((t, i) => (keys ? i + ":" : "") + (t.GetComponent<bukva>().textbukv.text is var s && s.Length > 0 ? s : "_")));
        // bukva tints the slots red after a wrong word, so one red tile marks the whole row.
        return text + (tiles.Any(t => t.GetComponent<Image>().color.Equals(Color.red)) ? " (red)" : "");
    }

    /// <summary>Each active object that shows something, in tree order.</summary>
    public static string Render(GameManager gm)
    {
        var screen = new StringBuilder("---- screen ----\n");
        foreach (var o in Host.All().Where(o => o.activeInHierarchy))
        {
            var indent = "";
            // Adds two spaces per ancestor. Anything inside the letter rows or the squares gets a
            // marker and is skipped, since its container prints one summary line.
            for (var p = o.transform.parent; p != null; p = p.parent)
                indent += p == gm.Display_roditel || p == gm.Klava_roditel || p == gm.RTRoditel ? "\0" : "  ";
            if (indent.Contains('\0'))
                continue;
            var text = o.GetComponent<Text>();
            var image = o.GetComponent<Image>();
            var animator = o.GetComponent<Animator>();
            // Checks run in order: container summaries, then non-empty text, then image, then a
            // playing animator, so each object prints at most one line. A square counts as open
            // when its Animator has a state and a positive speed.
            if (o.transform == gm.Display_roditel || o.transform == gm.Klava_roditel)
                screen.Append(indent + o.name + ": " + Tiles(o.transform, o.transform == gm.Klava_roditel) + "\n");
            else if (o.transform == gm.RTRoditel)
                screen.Append(indent + "squares open: " + Enumerable.Range(0, o.transform.childCount).Count(i => o.transform.GetChild(i).GetComponent<Animator>() is var a && a.state != null && a.speed > 0) + " of " + o.transform.childCount + "\n");
            else if (text != null && text.text?.Length > 0)
                screen.Append(indent + o.name + ": " + text.text.Replace("\n", " | ") + "\n");
            else if (image != null)
                screen.Append(indent + o.name + (image.sprite != null ? " [" + image.sprite.name + "]" : "") + Tint(image.color) + "\n");
            else if (animator != null && animator.state != null)
                screen.Append(indent + o.name + ": plays " + animator.state + " (speed " + animator.speed + ")\n");
        }
        return screen.ToString();
    }
}
