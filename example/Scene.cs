// Does Unity's part: builds in code the scene that Unity would load for GameManager.
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Every new GameObject joins the host's root list, so a null parent leaves it a root; the
    /// active flag is set after parenting.
    /// </summary>
    static GameObject Add(string name, GameObject parent, bool active = true)
    {
        var o = new GameObject(name);
        o.transform.SetParent(parent?.transform);
        o.SetActive(active);
        return o;
    }

    static Text AddText(string name, GameObject parent, string text = "", bool active = true)
    {
        var t = Add(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// Panels start inactive unless true is passed, which keeps popups such as Pn_Game and
    /// Pn_Katalog hidden at launch.
    /// </summary>
    static GameObject Panel(string name, GameObject parent, bool active = false)
    {
        var o = Add(name, parent, active);
        o.AddComponent<Image>();
        return o;
    }

    /// <summary>
    /// A letter tile is an active panel with a Button and a bukva whose textbukv is the child Text.
    /// Program's Tiles reads that text, and bukva's clicks move it.
    /// </summary>
    static GameObject Tile(string name, GameObject parent)
    {
        var o = Panel(name, parent, true);
        o.AddComponent<Button>();
        o.AddComponent<bukva>().textbukv = AddText("Text", o);
        return o;
    }

    public static GameManager Build()
    {
        // Named GameManager because bukva.Start looks it up with GameObject.Find, which only sees
        // active objects.
        var gm = Add("GameManager", null).AddComponent<GameManager>();
        var canvas = Add("Canvas", null);
        // Has no field on gm, so it exists only in the tree under this name.
        AddText("Text_Record_Start", canvas);
        gm.buttonSprites = new[] { new Sprite { name = "sound_off" }, new Sprite { name = "sound_on" } };
        gm.buttonSprites2 = new[] { new Sprite { name = "flag_en" }, new Sprite { name = "flag_ru" } };
        Panel("Image_Lng", canvas, true);
        // The sound button starts with the second sound sprite, sound_on.
        Panel("ImageSound", canvas, true).GetComponent<Image>().sprite = gm.buttonSprites[1];
        gm.Text_Money = AddText("Text_Money", canvas);

        gm.text_insta2 = AddText("text_insta2", canvas).gameObject;
        // These casts succeed because every GameObject here gets a RectTransform as its transform.
        gm.Display_roditel = Add("Display_roditel", canvas).transform as RectTransform;
        gm.Klava_roditel = Add("Klava_roditel", canvas).transform as RectTransform;
        gm.Pn_Start = Panel("Pn_Start", canvas, true);
        gm.Logo_Image = Panel("Logo_Image", gm.Pn_Start, true);
        gm.StartMult = Add("StartMult", gm.Pn_Start).AddComponent<Animator>();
        gm.bonustext = AddText("bonustext", gm.Pn_Start).gameObject;
        gm.Knopka = Panel("Knopka", gm.Pn_Start, true);
        gm.Knopka2 = Panel("Knopka2", gm.Pn_Start, true);

        gm.Pn_Game = Panel("Pn_Game", canvas);
        gm.Level_Image = Panel("Level_Image", gm.Pn_Game, true);
        // Nine Kvad squares, each with an Animator. Render counts a square as open when its
        // Animator has a state and a positive speed.
        gm.RTRoditel = Add("RTRoditel", gm.Level_Image).transform as RectTransform;
        for (int i = 0; i < 9; i++)
        {
            Panel("Kvad", gm.RTRoditel.gameObject, true).AddComponent<Animator>();
        }
        gm.Level_Number = AddText("Level_Number", gm.Pn_Game);
        gm.Text_Record = AddText("Text_Record", gm.Pn_Game);
        AddText("Text_Molodec", gm.Pn_Game);
        gm.text_insta = AddText("text_insta", gm.Pn_Game).gameObject;
        gm.Pn_Moneta = Panel("Pn_Moneta", gm.Pn_Game, true);
        gm.AR_Neverno = Add("AR_Neverno", gm.Pn_Game).AddComponent<Animator>();
        gm.AR_NewLevel = Add("AR_NewLevel", gm.Pn_Game).AddComponent<Animator>();
        gm.AR_PnMomey = Add("AR_PnMomey", gm.Pn_Game).AddComponent<Animator>();

        gm.Pn_NewGame = Panel("Pn_NewGame", canvas);
        gm.NewGame = Panel("NewGame", gm.Pn_NewGame, true);
        gm.ButClose1 = Panel("ButClose1", gm.Pn_NewGame);
        gm.ButClose2 = Panel("ButClose2", gm.Pn_NewGame);
        gm.Pn_Bigger = Panel("Pn_Bigger", canvas);
        gm.Pn_Bigger_Image = Panel("Pn_Bigger_Image", gm.Pn_Bigger, true);
        gm.Pn_Bigger_Text = AddText("Pn_Bigger_Text", gm.Pn_Bigger).gameObject;
        gm.Pn_Katalog = Panel("Pn_Katalog", canvas);
        gm.ScrollMy = Add("ScrollMy", gm.Pn_Katalog).AddComponent<ScrollRect>();
        // Program's level command looks for level entries among the children of katalog_roditel.
        gm.katalog_roditel = Add("katalog_roditel", gm.ScrollMy.gameObject);
        gm.Panel_Record = Panel("Panel_Record", canvas);
        gm.Php_Record = AddText("Php_Record", gm.Panel_Record);
        gm.Pn_Exit = Panel("Pn_Exit", canvas);
        gm.Pn_Vopros = Panel("Pn_Vopros", canvas);
        gm.InputText = AddText("InputText", gm.Pn_Vopros);
        AddText("Text_Error", gm.Pn_Vopros);
        gm.Pn_Rate = Panel("Pn_Rate", canvas);
        gm.Pn_Rate2 = Panel("Pn_Rate2", canvas);
        gm.Pn_MyGames = Panel("Pn_MyGames", canvas);
        gm.Pn_Win = Panel("Pn_Win", canvas);
        AddText("Text_Win", gm.Pn_Win);
        gm.MoneyHelp = Panel("MoneyHelp", canvas);

        // The inactive Prefabs root hides its children from Start, Update, Find and Render. Each
        // child is itself active, though, so a copy made with Instantiate under an active parent
        // shows and runs.
        var hidden = Add("Prefabs", null, false);
        gm.textconsole = AddText("textconsole", hidden);
        gm.Level_Text = AddText("Level_Text", hidden);
        gm.PrefDisplay = Tile("PrefDisplay", hidden);
        gm.PrefKlava = Tile("PrefKlava", hidden);
        gm.PrefCat_Level = Panel("PrefCat_Level", hidden, true);
        // This tag lets FindGameObjectsWithTag("Player") find every active copy of the level
        // prefab.
        gm.PrefCat_Level.tag = "Player";
        // Picture must stay the first child, since Program's level command clicks GetChild(0).
        Panel("Picture", gm.PrefCat_Level, true).AddComponent<Button>();
        AddText("Points", gm.PrefCat_Level);
        AddText("Number", gm.PrefCat_Level);

        // Eleven entries named sound0 to sound10, so the sound indices 1 and 9 that bukva plays
        // are in range.
        gm.MySound = new GameManager.SoundList[11];
        for (int i = 0; i < gm.MySound.Length; i++)
        {
            gm.MySound[i] = new GameManager.SoundList { SoundName = "sound" + i, SoundFile = new AudioClip { name = "sound" + i } };
        }
        gm.audio_src = gm.gameObject.AddComponent<AudioSource>();
        return gm;
    }
}
