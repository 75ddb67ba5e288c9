/*
 * Runs a picture-and-word guessing game: each level shows a picture under cover squares, the
 * hidden answer as a row of tiles, and a shuffled keyboard of letter buttons. Levels are loaded
 * from a per-language JSON resource into questions. Progress is kept in two places: win flags and
 * points go through DataBaseWork, while coins and bests go into PlayerPrefs. Start loads coins,
 * the daily bonus, the user id, the level data and saved progress, then calls NewLevel. NewLevel
 * picks the next unsolved level and rebuilds the tiles and keyboard through LoadDisplay,
 * RandomizeKlava and LoadKlava. Around this sit the ad banners, interstitials and rewarded videos,
 * the Play Games sign-in, leaderboard and achievements, and HTTP calls for records and a
 * cross-promotion panel.
 */
using GooglePlayGames;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
    /// <summary>
    /// Log of ad events. Each append is copied into textconsole right away, and the log only grows
    /// for the life of the object.
    /// </summary>
    string sconsole;
    public Text textconsole;
    /// <summary>
    /// Letter hints bought in the current level. BustBukva caps it at half the answer length using
    /// integer division, so a 7-letter word allows 3 hints. NewLevel sets it back to 0.
    /// </summary>
    public int CountBustBukva;
    public int max_kvad = 3;
    /// <summary>
    /// Points that MoneyText adds to record on each call. NewLevel and ECloseAllKvad set it back to
    /// 7.
    /// </summary>
    public int record_add = 7;

    public string user_id;
    public int lng;//0-english 1-русский
    /// <summary>
    /// SetAchivka indexes this array directly, so an id outside 0..7 throws before anything is
    /// reported.
    /// </summary>
    public string[] achivemas = new string[] { "ACHIEVEMENT_ID_1", "ACHIEVEMENT_ID_2", "ACHIEVEMENT_ID_3", "ACHIEVEMENT_ID_4", "ACHIEVEMENT_ID_5", "ACHIEVEMENT_ID_6", "ACHIEVEMENT_ID_7", "ACHIEVEMENT_ID_8" };
    /// <summary>
    /// Incremented once per bought hint and reset to 0 at the start of NewLevel.
    /// </summary>
    public int MinusBukva;
    /// <summary>
    /// Once Rate or ShowGame sets this, Escape in Update and the ExitMyGame button both quit the
    /// application instead of only closing panels.
    /// </summary>
    bool bexit = false;
    public GameObject MoneyHelp;
    public Sprite[] buttonSprites2;
    /// <summary>
    /// Blocks a second GoogleVideoReklama call while a request is pending. The failed-to-load,
    /// loaded, left-application and rewarded handlers clear it.
    /// </summary>
    bool loading = false;
    public Sprite[] buttonSprites;
    /// <summary>
    /// Counts calls to Play_ReklamaGoogle_Big. The interstitial is shown only when this equals the
    /// count argument. Start sets it to -2 for a newly created user id, which delays the first
    /// interstitial.
    /// </summary>
    int reklama_count;
    /// <summary>
    /// The current interstitial. Play_ReklamaGoogle_Big destroys it before creating a replacement.
    /// </summary>
    InterstitialAd BigBanner;



#region Logo
    public GameObject Logo_Image;
    /// <summary>
    /// Index of the picture shown on the logo. Right_Game advances it.
    /// </summary>
    public int q_id;
#endregion


#region PlayGame alert
    public GameObject Pn_NewGame;
    public GameObject NewGame;
    public GameObject ButClose1, ButClose2;
    /// <summary>
    /// Entry picked from the downloaded list in GetNewGame. onOpenWeb2 opens it.
    /// </summary>
    string sitenewgame;
#endregion


#region Katalog Levels

    public GameObject Pn_Bigger_Text;
    public GameObject Pn_Bigger;
    public GameObject Pn_Bigger_Image;

    public GameObject Pn_Katalog;
    public GameObject PrefCat_Level;
    public GameObject katalog_roditel;


    public GameObject text_insta, text_insta2;

    public GameObject Knopka, Knopka2;

#endregion


#region Record

    public Text Php_Record;
    public GameObject Panel_Record;
#endregion



#region Video


    RewardBasedVideoAd rewardBasedVideo;

    /// <summary>
    /// Selects the reward: 1 solves the current level through BustLevel, and any other value grants
    /// 30 coins.
    /// </summary>
    int TypeVideo;

    /// <summary>
    /// Coins at the moment a video was requested. The reward sets money to CoinOld + 30, so any
    /// coin change made while the video plays is replaced by that sum.
    /// </summary>
    int CoinOld = 0;
    /// <summary>
    /// Requests a rewarded video and shows MoneyHelp as a wait indicator. The video is not shown
    /// here; HandleRewardBasedVideoLoaded shows it once the SDK reports the ad is loaded.
    /// </summary>
    public void GoogleVideoReklama(int TipVideo)
    {
        if (loading) return;
        CoinOld = money;

        loading = true;
        MoneyHelp.SetActive(true);
        sconsole = sconsole + "инилизация рекламы" + "\n";
        textconsole.text = sconsole;
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        sconsole = sconsole + "загрузка видео баннера=" + ban_video + "\n";
        textconsole.text = sconsole;
        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, ban_video);

        TypeVideo = TipVideo;



        // RewardBasedVideoAd.Instance is a shared singleton, so removing each handler before
        // adding it keeps exactly one subscription per handler. Without the removals, every call
        // would add another copy, and one reward would then be paid several times.
        rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdLoaded -= HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdLeavingApplication -= HandleRewardBasedVideoLeftApplication;
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
        rewardBasedVideo.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;

    }

    /// <summary>
    /// Clears loading and hides the wait indicator, so the player can ask for a video again.
    /// </summary>
    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
        loading = false;
        MoneyHelp.SetActive(false);
        sconsole = sconsole + "HandleRewardBasedVideoFailedToLoad" + "\n" + args.Message + "\n";
        textconsole.text = sconsole;
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {

    }
    public void OnDestroy()
    {


    }
    

    /// <summary>
    /// Called by the SDK when the player earns the reward. For type 1, the solve is delayed by 0.3
    /// s through the Bust coroutine. Bust is started by its name as a string, so renaming the
    /// method breaks this call.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        if (TypeVideo==1)
        {
            loading = false;
            MoneyHelp.SetActive(false);
           StartCoroutine("Bust");
            
        }
        else
        {



            loading = false;
            MoneyHelp.SetActive(false);
            // Example: with CoinOld at 12, money becomes 42. Nothing is written to PlayerPrefs
            // here, so the new total is saved only by a later write such as the one in BustBukva
            // or NewRecord.
            money = CoinOld + 30;
            Text_Money.text = money.ToString();
            PlaySnd(10,1);
        }


    }
    IEnumerator Bust()
    {
        yield return new WaitForSeconds(0.3f);
        BustLevel();
    }
    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoLeftApplication event received");
        loading = false;
        MoneyHelp.SetActive(false);
        sconsole += "HandleRewardBasedVideoLeftApplication event received"+ "\n";
        textconsole.text = sconsole;
    }

    /// <summary>
    /// Calls Show as soon as loading finishes, so the video appears without another tap. The wait
    /// indicator is hidden first.
    /// </summary>
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {

         sconsole += "HandleRewardBasedVideoLoaded event received";
        textconsole.text = sconsole;
        sconsole = sconsole + "показываем рекламу=" + ban_video + "\n";
        textconsole.text = sconsole;

        loading = false;
        MoneyHelp.SetActive(false);
        rewardBasedVideo.Show();
    }

#endregion


#region Reklamma baners

    /// <summary>
    /// Ad unit ids for the top banner, the interstitial and the rewarded video, passed as given to
    /// the ads SDK.
    /// </summary>
    string ban_mini = "YOUR_BANNER_AD_UNIT_ID";
    string ban_big = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    string ban_video = "YOUR_REWARDED_AD_UNIT_ID";

    /// <summary>
    /// Shows an interstitial only on the call where reklama_count equals count. Skipped calls add
    /// one to the counter, and a shown ad resets it to 0. With count 5 and a counter of 0, calls 1
    /// to 5 raise it to 5 and call 6 shows the ad, so one call in six shows it. A new user starting
    /// at -2 sees the first ad on call 8.
    /// </summary>
    public void Play_ReklamaGoogle_Big(string sban_big,int count)
    {
        if (reklama_count==count)
        {



            print("создание баннера=" + sban_big);
            if (BigBanner != null)
            {
                BigBanner.Destroy();
            }


            BigBanner = new InterstitialAd(sban_big);

            AdRequest request = new AdRequest.Builder().Build();
            BigBanner.LoadAd(request);

            // Each new InterstitialAd gets its own subscription, and the handler shows the ad once
            // loading completes.
            BigBanner.OnAdLoaded += OnBigBannerLoaded;


            reklama_count = 0;
        }
        else
        {


            reklama_count++;
            print("пропускаем баннер");

        }




    }
    /// <summary>
    /// Shows whichever interstitial BigBanner refers to when the load event arrives.
    /// </summary>
    public void OnBigBannerLoaded(object sender, EventArgs args)
    {
        BigBanner.Show();
    }

    

    BannerView NewBanner;
    /// <summary>
    /// Replaces any earlier banner with a new standard-size banner at the top of the screen. Show
    /// is called right after LoadAd.
    /// </summary>
    public void  Play_ReklamaGoogle_Mini(string sban_min)
    {

        print("создание баннера=" + sban_min);
        if (NewBanner != null)
        {
            NewBanner.Destroy();
        }
        NewBanner = new BannerView(sban_min, AdSize.Banner, AdPosition.Top);

        AdRequest request = new AdRequest.Builder().Build();
        NewBanner.LoadAd(request);
        NewBanner.Show();
    }


#endregion


#region Achivki


    /// <summary>
    /// Set only after a successful sign-in in ViewLiderBoard. NewRecord reports scores only when
    /// this is true.
    /// </summary>
    public bool google_play;

    public void ViewAchivki()
    {
        Social.ShowAchievementsUI();
    }

    /// <summary>
    /// The first tap only activates Play Games and signs in, tinting Knopka on success. The
    /// leaderboard opens on a later tap, once google_play is true.
    /// </summary>
    public void ViewLiderBoard()
    {
        if (!google_play)
        {
            PlayGamesPlatform.Activate();

            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    // Вошли
                    print("Вошли google play");
                    google_play = true;
                    Knopka.GetComponent<Image>().color = new Color32(0,179,255,255);
                }
                else
                {
                    print("Не получилось войдти google play");
                }
            });
        }
        else
        {
            Social.ShowLeaderboardUI();
        }
    }
    /// <summary>
    /// Leaderboard id passed to Social.ReportScore in NewRecord.
    /// </summary>
    string liderboard = "";

    

    /// <summary>
    /// Reporting 100 percent progress unlocks the achievement outright. Only success is logged.
    /// </summary>
    public void SetAchivka(int id)
    {
        Social.ReportProgress(achivemas[id], 100.0f, (bool success) =>
        {
            if (success)
            {
                print("Достижение открыто " + achivemas[id]);
            }
        });
  }

#endregion
#region prefab klava display


    /// <summary>
    /// Keyboard letters. The length is max(14, answer length), filled by RandomizeKlava.
    /// </summary>
    public char[] klava;
    /// <summary>
    /// Alphabet of the current language. RandomizeKlava shuffles it in place for each level, and
    /// ChangeLang and Start replace it.
    /// </summary>
    public char[] azbuka;
    public GameObject[] KlavaChars;
    /// <summary>
    /// Working pool of letters not yet placed on the keyboard. It is refilled from azbuka for every
    /// level.
    /// </summary>
    public List<char> azbuka2 = new List<char>();

    public GameObject PrefDisplay;
    public GameObject PrefKlava;

    /// <summary>
    /// One tile per answer character, in the same order as completeWord. BustLevel writes letter i
    /// into tile i.
    /// </summary>
    public GameObject[] DisplayBukva;

    public string completeWord;

    public char[] completeCharacters;
    /// <summary>
    /// Letters entered per answer position. '0' marks an empty position, which BustBukva looks for.
    /// </summary>
    public char[] enterCharacters;

    public Text InputText;
    public int indexbukva;
    public bool bwin;
    /// <summary>
    /// In-place Fisher–Yates shuffle: for each i from the end, j is drawn from 0..i inclusive and
    /// the two slots are swapped.
    /// </summary>
    void RandomizeAzbuka(char[] arr)
    {
        System.Random rand = new System.Random();
        for (int i = arr.Length - 1; i >= 1; i--)
        {
            int j = rand.Next(i + 1);
            char tmp = arr[j];
            arr[j] = arr[i];
            arr[i] = tmp;
        }
    }

    /// <summary>
    /// Builds the keyboard in three steps. First every slot is set to '0', meaning free. Then each
    /// answer letter goes into a random free slot and is removed once from the pool. Finally the
    /// remaining slots get pool letters, each removed after use, so filler letters do not repeat.
    /// Example: for a 3-letter word the keyboard has 14 slots, 3 answer letters and 11 fillers. For
    /// a 20-letter word it has 20 slots and no fillers.
    /// </summary>
    void RandomizeKlava()
    {
        RandomizeAzbuka(azbuka);

        klava = new char[Math.Max(14, completeWord.Length)];

        for (int i = 0; i < klava.Length; i++)
        {
            klava[i] = '0';
        }

        int index = UnityEngine.Random.Range(0, klava.Length);
        azbuka2.Clear();
        for (int i = 0; i < azbuka.Length; i++)
        {
            azbuka2.Add(azbuka[i]);
        }


        for (int i = 0; i < completeWord.Length; i++)
        {
            while (klava[index] != '0') index = UnityEngine.Random.Range(0, klava.Length);

            if (klava[index] == '0')
            {
                klava[index] = completeWord[i];
                azbuka2.Remove(completeWord[i]);
            }

        }


        // Fills exactly the slots left over after the answer letters, klava.Length -
        // completeWord.Length of them.
        for (int i = 0; i < klava.Length - completeWord.Length; i++)
        {

            while (klava[index] != '0') index = UnityEngine.Random.Range(0, klava.Length);

            if (klava[index] == '0')
            {

                klava[index] = azbuka2[UnityEngine.Random.Range(0, azbuka2.Count)];
                azbuka2.Remove(klava[index]);
            }

        }

    }
    public RectTransform RTRoditel;
    public RectTransform Display_roditel;
    public RectTransform Klava_roditel;

    public Animator StartMult;

    public Animator AR_Neverno, AR_NewLevel, AR_PnMomey;

    /// <summary>
    /// Creates one tile per answer character under Display_roditel and stores the character in its
    /// bukva component. The tile objects are kept in DisplayBukva in answer order.
    /// </summary>
    public void LoadDisplay(char[] words)
    {


        DisplayBukva = new GameObject[words.Length];
        for (int i = 0; i < words.Length; i++)
        {

            test = Instantiate(PrefDisplay, new Vector3(0, 0, 0), Quaternion.identity, Display_roditel);
            test.GetComponent<bukva>().textbukv_display = words[i];
            test.GetComponent<bukva>().index_bukva = -1;

            DisplayBukva[i] = test;

        }

    }

    /// <summary>
    /// Creates one white button per keyboard letter under Klava_roditel, in klava order, and keeps
    /// them in KlavaChars.
    /// </summary>
    public void LoadKlava(char[] words)
    {
        print("Загружаем клаву");
        KlavaChars = new GameObject[words.Length];

        for (int i = 0; i < words.Length; i++)
        {

            test = Instantiate(PrefKlava, new Vector3(0, 0, 0), Quaternion.identity, Klava_roditel);

            test.GetComponent<bukva>().textbukv.text = words[i].ToString();
            test.GetComponent<Image>().color = Color.white;
            KlavaChars[i] = test;
        }




    }
    /// <summary>
    /// True while a cover-square animation coroutine is running. NewLevel and BackStart do nothing
    /// while it is set, so a level cannot be rebuilt or left mid-animation.
    /// </summary>
    public bool banim = false;
    /// <summary>
    /// Plays the "kvad" animation forward on each cover square under RTRoditel, one every 0.06 s,
    /// so 20 squares take about 1.2 s.
    /// </summary>
    IEnumerator EOpenAllKvad()
    {
        banim = true;
        for (int i = 0; i < RTRoditel.childCount; i++)
        {


            RTRoditel.GetChild(i).GetComponent<Animator>().speed = 1;
            RTRoditel.GetChild(i).GetComponent<Animator>().enabled = true;
            RTRoditel.GetChild(i).GetComponent<Animator>().Play("kvad", -1, 0);


            yield return new WaitForSeconds(0.06f);
        }
        banim = false;
    }
    public void OpenAllKvad()
    {

        // Started by name, so the coroutine's name must match this string.
        StartCoroutine("EOpenAllKvad");

    }

    /// <summary>
    /// Plays the squares backward at speed -1, one every 0.012 s. Only after all of them does it
    /// load the picture for the current level, so the new image is swapped in behind the covered
    /// grid.
    /// </summary>
    IEnumerator ECloseAllKvad()
    {
        banim = true;
        for (int i = 0; i < RTRoditel.childCount; i++)
        {

            RTRoditel.GetChild(i).GetComponent<Image>().enabled = true;
            RTRoditel.GetChild(i).GetComponent<Animator>().speed = -1;

            RTRoditel.GetChild(i).GetComponent<Animator>().Play("kvad", -1, 0);
            

            yield return new WaitForSeconds(0.012f);
        }
        Level_Image.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/" + questions[level].ImageFile);
        int rad = 0;
        // The int overload of Random.Range excludes the upper bound, so v is 1 to 4 and each value
        // maps to one angle. The angle is only printed here.
        int v = UnityEngine.Random.Range(1, 5);
        if (v==1)
        {
            rad = 90;
        }
        if (v == 2)
        {
            rad = 180;
        }
        if (v == 3)
        {
            rad = 90+180;
        }
        if (v == 4)
        {
            rad = -90;
        }

        print(rad+"Радиусы");


        record_add = 7;
        max_kvad = 3;
        banim = false;
    }
    public void CloseAllKvad()
    {

        StartCoroutine("ECloseAllKvad");
    }
    /// <summary>
    /// In Russian mode the start text shows the record plus the number and percentage of solved
    /// levels. Integer division truncates the percentage, so 7 of 40 gives 700/40 = 17%. Panels
    /// switch only when no animation is running, but the banner is hidden in either case.
    /// </summary>
    public void BackStart()
    {
        if (lng == 1)
        {
            GameObject.Find("Text_Record_Start").GetComponent<Text>().text = "Рекорд: "+record.ToString()+ "\n <color=red> " +
                CountWinLevel().ToString()+" из "+ questions.Length.ToString()+" уровней (" +
                (100*CountWinLevel()/questions.Length).ToString()+"%)</color>";


        }
        Panel_Record.SetActive(false);
        if (banim == false)
            {
                Pn_Game.SetActive(false);
                Pn_Start.SetActive(true);
            }

            if (NewBanner != null)
            {
                NewBanner.Hide();
            }
        
    }
    /// <summary>
    /// Closes the catalogue and brings back the top banner, which ShowLevelsWin hid.
    /// </summary>
    public void CloseLevels()
    {

        Pn_Katalog.SetActive(false);
        Play_ReklamaGoogle_Mini(ban_mini);



    }
    public void ShowLevelsWin()
    {
        if (NewBanner != null)
        {
            NewBanner.Hide();
        }
        BuildCatKatalog();



    }

    /// <summary>
    /// Shows the level's picture enlarged, with its Avtor text as the caption.
    /// </summary>
    public void GetBigger(int index)
    {
        Pn_Bigger_Image.GetComponent<Image>().sprite=  Resources.Load<Sprite>("Sprites/" + questions[index].ImageFile);
        Pn_Bigger_Text.GetComponent<Text>().text = questions[index].Avtor;
        Pn_Bigger.SetActive(true);
    }
    public void GetBigger2(int index)
    {

    }

    /// <summary>
    /// Rebuilds the level catalogue from scratch. Every object tagged "Player" is destroyed first,
    /// so the entry prefab must carry that tag or old entries pile up. Solved levels show their
    /// points and open the enlarged view. Unsolved ones are dimmed to alpha 154, with no points
    /// shown.
    /// </summary>
    public void BuildCatKatalog()
    {
        Pn_Katalog.SetActive(true);
        // FindGameObjectsWithTag searches the whole scene, so any other object tagged "Player" is
        // destroyed as well.
        GameObject[] toDestroy = GameObject.FindGameObjectsWithTag("Player");
        for (int i = 0; i < toDestroy.Length; i++)
        {
            Destroy(toDestroy[i]);
        }

        GameObject test;

        for (int i = 0; i < questions.Length; i++)
        {
            



            if (questions[i].win)
            {

                test = Instantiate(PrefCat_Level, new Vector3(0, 0, 0), Quaternion.identity, katalog_roditel.transform);

                test.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/"+ questions[i].ImageFile);
                
                // The lambda captures this per-iteration copy. Capturing i directly would give
                // every button the value i has after the loop ends.
                int local_i=i;
                test.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(() => GetBigger(local_i));
                test.transform.GetChild(1).GetComponent<Text>().text = questions[local_i].Points.ToString();
                // Child order of the prefab: 0 is the picture button, 1 the points text, and 2 the
                // level number, shown 1-based.
                test.transform.GetChild(2).GetComponent<Text>().text = (local_i + 1).ToString();

            }
            else
            {
                test = Instantiate(PrefCat_Level, new Vector3(0, 0, 0), Quaternion.identity, katalog_roditel.transform);

                test.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/" + questions[i].ImageFile);
                test.transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color32(255,255,255,154);
                test.GetComponent<Image>().color = new Color32(255, 255, 255, 255);

                test.transform.GetChild(1).GetComponent<Text>().text = "";
                int local_i = i;
                test.transform.GetChild(2).GetComponent<Text>().text =(local_i + 1).ToString();
                test.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(() => GetBigger2(local_i));

            }
            
        }
        // Scrolls the list back to the top after rebuilding.
        ScrollMy.verticalNormalizedPosition = 1;

    }




    /// <summary>
    /// Solves the current level outright. It uncovers the picture, marks the level won, writes each
    /// answer letter into its tile and shows the result text. It adds no points or coins, and it
    /// does nothing if the level is already won.
    /// </summary>
    public void BustLevel()
    {

        if(questions[level].win==false)
        {
            OpenAllKvad();
            PlaySnd(4, 1f);
            AR_Neverno.enabled = true;
            AR_Neverno.Play("pravilno", -1, 0);
            questions[level].win = true;
            Pn_Moneta.SetActive(false);
            AR_NewLevel.speed = 1;
            AR_NewLevel.enabled = true;
            AR_NewLevel.Play("newlevel", -1, 0);

            for (int i = 0; i < completeWord.Length; i++)
            {

                DisplayBukva[i].GetComponent<bukva>().textbukv.text = completeWord.Substring(i, 1);
                DisplayBukva[i].GetComponent<Image>().color = Color.white;
            }
            Level_Image.transform.eulerAngles = new Vector3(0, 0, 0);
            if (lng == 0)
            {
                GameObject.Find("Text_Molodec").GetComponent<Text>().text ="Can you do it without any hints?";
            }
            if (lng == 1)
            { GameObject.Find("Text_Molodec").GetComponent<Text>().text = "Слабо без подсказки?)  ";
            }
            text_insta.SetActive(true);
            // The "vopros" marker in Insta is replaced by the answer in red. LoadJsonENG sets
            // Insta to just "vopros", so in English this line is the answer alone.
            text_insta.GetComponent<Text>().text = questions[level].Insta.Replace("vopros", "<color=red>"+questions[level].Question+"</color>");
        }
    }

    public void NoMOney()
    {
        AR_PnMomey.Play("InfoMoney", -1, 0);
    }
#endregion
  

    /// <summary>
    /// Saves progress before the question set is replaced. LoadData then applies the saved records
    /// to the new set by matching ImageFile, and NewLevel starts a level in the new language. The
    /// start text is written afterwards, and the RecordWin block rewrites it again whenever a game
    /// best exists.
    /// </summary>
    public void ChangeLang() {
        SaveData();
        if (lng == 0)
        {
            print(lng);
            GameObject.Find("Image_Lng").GetComponent<Image>().sprite = buttonSprites2[1];

            lng = 1;
            PlayerPrefs.SetInt("lng",1);


            LoadJsonRU();
            azbuka = new   char[] {   'А', 'Б', 'В', 'Г', 'Д', 'Е', 'Ё', 'Ж', 'З', 'И', 'Й', 'К', 'Л', 'М', 'Н', 'О', 'П', 'Р', 'С', 'Т', 'У', 'Ф', 'Х', 'Ц', 'Ч', 'Щ', 'Э', 'Ю', 'Я', 'Ь', 'Ы', 'Ъ' };
           
            LoadData();

            
              NewLevel();
        }
        else
        {
            print(lng);
            lng = 0;
            GameObject.Find("Image_Lng").GetComponent<Image>().sprite = buttonSprites2[0];
            PlayerPrefs.SetInt("lng", 0);
            LoadJsonENG();
            azbuka = new   char[] { 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'S', 'T', 'U', 'V', 'X', 'Y', 'Z' };
          
            LoadData();
            NewLevel();
        }



        if (record > 0)
        {
            Text_Record.text = record.ToString();
            if (lng == 1)
            {


                GameObject.Find("Text_Record_Start").GetComponent<Text>().text = "Рекорд: " + record.ToString();

            }

            if (lng == 0)
            {


                GameObject.Find("Text_Record_Start").GetComponent<Text>().text = "Record: " + record.ToString();

            }
        }
        else
        {
            Text_Record.text = "0";
            record = 0;
            if (lng == 1)
            {


                GameObject.Find("Text_Record_Start").GetComponent<Text>().text = "Рекорд: " + record.ToString();

            }
            if (lng == 0)
            {


                GameObject.Find("Text_Record_Start").GetComponent<Text>().text = "Record: " + record.ToString();

            }
        }


        if (PlayerPrefs.GetInt("RecordWin") > 0)
        {
            if (lng == 1)
            {


                GameObject.Find("Text_Record_Start").GetComponent<Text>().text = "Рекорд: " + record.ToString()+ ", рекорд игры: "+ PlayerPrefs.GetInt("RecordWin");

            }

            if (lng == 0)
            {

                GameObject.Find("Text_Record_Start").GetComponent<Text>().text = "Record: " + record.ToString()+ ", record game: " + PlayerPrefs.GetInt("RecordWin");

            }
        }

    }


    /// <summary>
    /// Buys one letter for 3 coins. It needs an unsolved level, more than 3 coins (exactly 3 is
    /// refused) and fewer hints than half the word length. It finds the first empty answer
    /// position, takes the correct letter for it, and clicks the first keyboard button, in child
    /// order, whose text contains that letter. The new coin total is saved at once.
    /// </summary>
    public void BustBukva()
    {

        if (questions[level].win == false)
        {
            if (money > 3)
            {
                if (CountBustBukva < completeWord.Length / 2)
                {
                    char find_char = ' ';
                    // If no position is still '0', find_char stays a space, and the search below
                    // matches only a button whose text contains a space.
                    for (int i = 0; i < enterCharacters.Length; i++)
                    {
                        if (enterCharacters[i] == '0')
                        {
                            find_char = completeWord[i];
                            print("Ищем букву: " + completeWord[i].ToString());
                            break;
                        }
                    }

                    for (int i = 0; i < Klava_roditel.childCount; i++)
                    {

                        if (Klava_roditel.GetChild(i).gameObject.GetComponent<bukva>().textbukv.text.IndexOf(find_char.ToString()) >= 0)
                        {

                            Klava_roditel.GetChild(i).gameObject.GetComponent<bukva>().ClickBukva(false);
                            break;
                        }
                    }


                    MinusBukva++;
                    CountBustBukva++;

                    money -= 3;

                    PlayerPrefs.SetInt("Money", money);
                    Text_Money.text = money.ToString();
                    PlaySnd(5, 1f);
                }
                else
                {
                    PlaySnd(9, 1f);
                } }
            else
            {
                print("Нет денег!");
                PlaySnd(9, 1f);
                AR_PnMomey.Play("InfoMoney", -1, 0);
            }
        }
    }




    /// <summary>
    /// Adds record_add to record and one coin, and updates both labels. Nothing is saved here.
    /// </summary>
    public void MoneyText()
    {
        record += record_add;
        Text_Record.text = record.ToString();
        money++;
        Text_Money.text = money.ToString();
    }

    

    /// <summary>
    /// Counts levels whose win flag is set.
    /// </summary>
    public int CountWinLevel()
    {
        int r = 0;
        for (int i = 0; i < questions.Length; i++)
        {
            if (questions[i].win == true) r = r + 1;
        }

        return r;
    }

    #region Start game

    /// <summary>
    /// Shows the banner and the game panel. If every level was solved earlier (bwin), the whole
    /// game restarts through ResetGame.
    /// </summary>
    public void StartGame()
    {
        Play_ReklamaGoogle_Mini(ban_mini);
        Pn_Game.SetActive(true);
        if (bwin)
        {
            
            ResetGame();
        }
            

       
            
        
    }

    /// <summary>
    /// Starts over. It removes all tiles, clears every win flag and saves that, and zeroes the
    /// stored Record. It then builds level index 1 and finally calls NewLevel, which searches for
    /// an unsolved level and rebuilds the tiles from it.
    /// </summary>
    public void ResetGame()
    {
        Panel_Record.SetActive(false);
        bwin = false;
        // Destroy is deferred to the end of the frame, so the children stay in place and
        // childCount stays valid while this loop runs.
        for (int i = 0; i < Display_roditel.childCount; i++)
        {
            Destroy(Display_roditel.GetChild(i).gameObject);
        }

        for (int i = 0; i < Klava_roditel.childCount; i++)
        {
            Destroy(Klava_roditel.GetChild(i).gameObject);
        }

        for (int i = 0; i < questions.Length; i++)
        {
            questions[i].win = false;
        }
        SaveData();
        record = 0;
            PlayerPrefs.SetInt("Record", record);
            if (lng == 1)
            {


                GameObject.Find("Text_Record_Start").GetComponent<Text>().text = "Рекорд: " + record.ToString();

            }

            if (lng == 0)
            {


                GameObject.Find("Text_Record_Start").GetComponent<Text>().text = "Record: " + record.ToString();

            }


        if (PlayerPrefs.GetInt("RecordWin") > 0)
        {
            if (lng == 1)
            {


                GameObject.Find("Text_Record_Start").GetComponent<Text>().text = "Рекорд: " + record.ToString() + ", рекорд игры: " + PlayerPrefs.GetInt("RecordWin");

            }

            if (lng == 0)
            {

                GameObject.Find("Text_Record_Start").GetComponent<Text>().text = "Record: " + record.ToString() + ", record game: " + PlayerPrefs.GetInt("RecordWin");

            }
        }

        Text_Record.text = record.ToString();
        // Index 1 is the second entry of questions.
        level = 1;




        completeWord = questions[level].Question.ToUpper();
        Level_Text.text = questions[level].Question.ToUpper();

        completeCharacters = completeWord.ToCharArray();


        LoadDisplay(completeCharacters);
        RandomizeKlava();
        LoadKlava(klava);


        enterCharacters = new char[completeWord.Length];


        for (int i = 0; i < enterCharacters.Length; i++)
        {
            enterCharacters[i] = '0';
        }




        AR_NewLevel.enabled = true;
        AR_NewLevel.speed = -1;
        AR_NewLevel.Play("newlevel", -1, 0);
        if (Pn_Win.activeSelf == true)
        {
            Pn_Win.SetActive(false);
        }

        NewLevel();
    }
    #endregion

    /// <summary>
    /// Moves past the current level, so NewLevel's search begins at the next one.
    /// </summary>
    public void NewLevel2() {
        level++;
        NewLevel();
	}
    /// <summary>
    /// Every call counts towards the interstitial, even when an animation blocks the rest. If all
    /// levels are won, it shows the win panel, posts the record and updates RecordWin. Otherwise it
    /// picks the next unsolved level and rebuilds everything for it.
    /// </summary>
    public void NewLevel()
    {
        MinusBukva = 0;
        text_insta.SetActive(true);
        Play_ReklamaGoogle_Big(ban_big, 5);
        if (banim == false )
        {
                // When level is the last index the search restarts at 0. Example: with 10 levels,
                // level 9 becomes 0, and index 9 is reached only if the wrapping scan gets to it.
                if (questions.Length - 1 == level)
                {
                    level = 0;
                }
            record_add = 7;
            PlaySnd(7, 1f);
            int kolvo = 0;
            for (int i = 0; i < questions.Length; i++)
            {

                if (questions[i].win == true)
                {

                    kolvo++;
                }
            }
            print("Кол-во верных ответов!" + kolvo.ToString());
            if (kolvo == questions.Length)
            { bwin = true;
                print("Игра пройдена!!!!");

                Pn_Win.SetActive(true);
                print("Прошли игру" + record.ToString());
                if (lng == 1)
                {


                    GameObject.Find("Text_Record_Start").GetComponent<Text>().text = "Прошли игру: " + record.ToString();

                }

                if (lng == 0)
                {


                    GameObject.Find("Text_Record_Start").GetComponent<Text>().text = "Record game: " + record.ToString();

                }

                StartCoroutine(PostRecord(user_id, record));
                if (lng == 1)
                {
                    GameObject.Find("Text_Win").GetComponent<Text>().text = record.ToString() + " очков!";
                }
                if (lng == 0)
                {
                    GameObject.Find("Text_Win").GetComponent<Text>().text = record.ToString() + " points!";
                }
                if (record > PlayerPrefs.GetInt("RecordWin"))
                {
                    PlayerPrefs.SetInt("RecordWin", record);
                    Debug.Log("Запишем новый рекорд");
                }
            }
            else
            {
                // Scans at most questions.Length slots from level, wrapping to 0. Example: with
                // wins [T,F,T,T,F] and level 2, z goes 2, 3, 4 and stops at 4. If every slot were
                // solved, level would stay unchanged, but that case is handled above.
                int z = level;
                   

                    for (int i = 0; i < questions.Length; i++)
                    {
                        if (questions[z].win == false)
                        {
                            level = z;
                            break;
                        }
                        else
                        {
                            z = z + 1;
                        print("Текущий z " + z.ToString());
                            if (z == questions.Length)
                            {
                                z = 0;
                                print("Перематываем цикл");
                            }
                        }



                    }
                print("Текущий левел " + questions[level].Question);

                
                CountBustBukva = 0;
                text_insta2.GetComponent<Text>().text = questions[level].Avtor;

                // Shows solved count + 1 out of the total, so with 3 of 40 solved the label reads
                // 4/40.
                if (lng == 1) { Level_Number.text = "Уровень \n" + (CountWinLevel() + 1).ToString() + "/" + questions.Length.ToString(); }

                if (lng == 0) { Level_Number.text = "Level \n" + (CountWinLevel() + 1).ToString() + "/" + questions.Length.ToString(); }

                // The covering coroutine starts before the tiles are rebuilt. It reads
                // questions[level] only after its loop, so level must already point to the new
                // level here.
                CloseAllKvad();

                for (int i = 0; i < Display_roditel.childCount; i++)
                {
                    Destroy(Display_roditel.GetChild(i).gameObject);
                }

                for (int i = 0; i < Klava_roditel.childCount; i++)
                {
                    Destroy(Klava_roditel.GetChild(i).gameObject);
                }

                completeWord = questions[level].Question.ToUpper();
                Level_Text.text = questions[level].Question.ToUpper();






                completeCharacters = completeWord.ToCharArray();
                LoadDisplay(completeCharacters);
                RandomizeKlava();
                LoadKlava(klava);



                // Every position starts as '0', the empty marker BustBukva searches for.
                enterCharacters = new char[completeWord.Length];
                for (int i = 0; i < enterCharacters.Length; i++)
                {
                    enterCharacters[i] = '0';
                }



                // Both animators run at speed -1, which plays their clips backward to hide the
                // previous level's result.
                AR_NewLevel.enabled = true;
                AR_NewLevel.speed = -1;
                AR_NewLevel.Play("newlevel", -1, 0);
                AR_Neverno.enabled = true;
                AR_Neverno.speed = -1;
                AR_Neverno.Play("pravilno", -1, 0);

            }
        }
    }

    /// <summary>
    /// Counts record up by one every 0.2 s for z steps, so z = 10 takes 2 s. It then refreshes the
    /// start text and saves Record if it is a new best, also reporting it to the leaderboard when
    /// signed in. Finally it adds z coins, saving them only if the total is above the stored value.
    /// </summary>
    public IEnumerator NewRecord(int z)
    {
        print("Отсчитываем рекорды" + z.ToString()+ "сейчас рекорд"+record);
        for (int i = 0; i < z; i++)
        {
           
            record = record + 1;
            Text_Record.text = record.ToString();
            yield return new WaitForSeconds(0.2f);
            
        }

        print("Отсчитываем рекорды" + z.ToString() + "потом рекорд" + record);

        if (lng == 0)
        {


            GameObject.Find("Text_Record_Start").GetComponent<Text>().text = "Record: " + record.ToString();

        }
        if (lng == 1)
        {


            GameObject.Find("Text_Record_Start").GetComponent<Text>().text = "Рекорд: " + record.ToString();

        }


        if (PlayerPrefs.GetInt("RecordWin") > 0)
        {
            if (lng == 0)
            {


                GameObject.Find("Text_Record_Start").GetComponent<Text>().text = "Record: " + record.ToString() + ", record game: " + PlayerPrefs.GetInt("RecordWin");

            }
            if (lng == 1)
            {


                GameObject.Find("Text_Record_Start").GetComponent<Text>().text = "Рекорд: " + record.ToString() + ", рекорд игры: " + PlayerPrefs.GetInt("RecordWin");

            }
        }


        if (record > PlayerPrefs.GetInt("Record"))
        {
            PlayerPrefs.SetInt("Record", record);
            Debug.Log("Запишем новый рекорд");
            if (google_play)
            {
                Social.ReportScore(record, liderboard, (bool success) =>
                {
                    if (success)
                    {
                        print("Удачно добавлен в рейтинг");

                    }

                });


            }

        }
        money = money + z;

        Text_Money.text = money.ToString();



        if (money > PlayerPrefs.GetInt("Money"))
        {
            PlayerPrefs.SetInt("Money", money);
            Debug.Log("Запишем деньги");
        }

    }
    #region Video monets

    /// <summary>
    /// Requests a rewarded video for 30 coins (type 0). Show runs here only if the instance already
    /// reports a loaded ad. Otherwise HandleRewardBasedVideoLoaded shows it when loading finishes.
    /// </summary>
    public void Video_Monets()
    {
        CoinOld = money;
        TypeVideo = 0;
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdLoaded -= HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardBasedVideo.LoadAd(request, "YOUR_REWARDED_COINS_AD_UNIT_ID");

        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
    }
    #endregion




    void Start_Show()
    {

    }

    /// <summary>
    /// Advances the logo picture. Once q_id passes Length - 2 it is set to 1 and then incremented,
    /// so after a wrap it runs from 2 to Length - 1. With 10 levels, 8 becomes 9, and 9 wraps to 2.
    /// </summary>
    public void Right_Game()
    {

        if (q_id > questions.Length-2)
		{
            q_id =1;
        }
        q_id++;


        Logo_Image.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/" + questions[q_id].ImageFile);

        PlaySnd(7, 1f);

    }

    /// <summary>
    /// Stores only the calendar date; the time of day is dropped.
    /// </summary>
    public void saveToPlayerPrefs(DateTime time)
    {
        PlayerPrefs.SetInt("year", time.Year);
        PlayerPrefs.SetInt("month", time.Month);
        PlayerPrefs.SetInt("day", time.Day);
    }

    /// <summary>
    /// When no date is stored, the default values are used, and Start then treats the run as a
    /// first start.
    /// </summary>
    public DateTime loadFromPlayerPrefs()
    {
        int year = PlayerPrefs.GetInt("year", 2000);
        int month = PlayerPrefs.GetInt("month", 1);
        int day = PlayerPrefs.GetInt("day", 1);

        return new DateTime(year, month, day, 0, 0, 0);
    }

    DateTime FirstStart;
    int moneyadd;
    public GameObject bonustext;
    /// <summary>
    /// Loads coins, with 140 on a first run. It then applies the daily bonus, creates a user id if
    /// none exists, loads the Russian set and the saved progress, sets the start texts and begins
    /// the first level.
    /// </summary>
    void Start()
    {
        print("Стартовое число монет=" + PlayerPrefs.GetInt("Money"));
        if (PlayerPrefs.HasKey("Money"))
        {
            money = PlayerPrefs.GetInt("Money");
            print("Есть параметр,считаем его=" + money);
        }
        else { money = 140; print("Нет параметра,установим 140=" + money); }
        Text_Money.text = money.ToString();


        FirstStart = loadFromPlayerPrefs();
        print("Дата" + FirstStart);
        // A missing "year" key reads as 0, so a first run takes this branch and stores today's
        // date.
        if (PlayerPrefs.GetInt("year") < 2018)
        {
            FirstStart = DateTime.Today;
            saveToPlayerPrefs(FirstStart);
            print("новый" + DateTime.Today);
        }
        else
        {
            TimeSpan ts = DateTime.Today.Subtract(FirstStart);
            print("Разница дат" + DateTime.Today.Subtract(FirstStart));


            // The bonus is 150 coins per whole day since the stored date. Stored three days ago,
            // that gives +450. The stored date then moves to today, so reopening the same day
            // gives nothing.
            if (ts.Days > 0)
            {
                moneyadd = ts.Days * 150;
                 money =money+ moneyadd;
                saveToPlayerPrefs(DateTime.Today);
                bonustext.GetComponent<Text>().text = "\t<color=yellow>Каждый день бонус +150 энергии</color> \n <color=black>Бонус за "+ts.Days.ToString()+" дня " + moneyadd.ToString() + " энергии</color>";
                Text_Money.text = money.ToString();
                print("Большая разница");
                PlayerPrefs.SetInt("Money", money);
                PlaySnd(10, 1f);
            }



        }



        print("Новый " + Guid.NewGuid());
        print("++++++++++");

        user_id = PlayerPrefs.GetString("user_id");
        print("Старый " + user_id);
        // A new GUID is created only when none is stored. That user also starts reklama_count at
        // -2, delaying the first interstitial.
        if (user_id.Length == 0)
        {
            user_id = Guid.NewGuid().ToString();
            PlayerPrefs.SetString("user_id", user_id);
            reklama_count = -2;
        }



        // Start always begins in Russian mode, with lng 1, the Russian alphabet and the Russian
        // data.
        lng = 1;


        print("Язык - Русский" + lng.ToString());
        GameObject.Find("Image_Lng").GetComponent<Image>().sprite = buttonSprites2[1];
        

        
            azbuka = new char[] { 'А', 'Б', 'В', 'Г', 'Д', 'Е', 'Ё', 'Ж', 'З', 'И', 'Й', 'К', 'Л', 'М', 'Н', 'О', 'П', 'Р', 'С', 'Т', 'У', 'Ф', 'Х', 'Ц', 'Ч', 'Щ', 'Э', 'Ю', 'Я', 'Ь', 'Ы', 'Ъ' };
            LoadJsonRU();
        

        
        // Started after lng is set, so GetNewGame downloads the Russian list.
        StartCoroutine(GetNewGame());


        Pn_Start.SetActive(true);
        Pn_Game.SetActive(false);



       

        LoadData();
        print("Число монет=" + money);
        if (record > 0)
        {
            Text_Record.text = record.ToString();
            if (lng == 1)
            {


                GameObject.Find("Text_Record_Start").GetComponent<Text>().text = "Рекорд: " + record.ToString()+"\n "+ CountWinLevel().ToString() + " из " + questions.Length.ToString() + " уровней (" + (100 * CountWinLevel() / questions.Length).ToString() + "%)";
            }
        }
        else
        {
            // With no recorded points, the current state, with every level unsolved, is written
            // out.
            SaveData();
            Text_Record.text = "0";
            if (lng == 1)
            {


                GameObject.Find("Text_Record_Start").GetComponent<Text>().text = "";
                   
            }
            record = 0;
        }

        if (PlayerPrefs.GetInt("RecordWin") > 0)
        {
            if (lng == 1)
            {


                GameObject.Find("Text_Record_Start").GetComponent<Text>().text = "Рекорд: " + record.ToString() + ", рекорд игры: " + PlayerPrefs.GetInt("RecordWin");

            }

            if (lng == 0)
            {

                GameObject.Find("Text_Record_Start").GetComponent<Text>().text = "Record: " + record.ToString() + ", record game: " + PlayerPrefs.GetInt("RecordWin");

            }
        }
        // Runs after LoadData, so the level search skips already solved levels.
        NewLevel();
    }
    /// <summary>
    /// Saves progress when the application quits.
    /// </summary>
    private void OnApplicationQuit()
    {
        SaveData();
    }
    void OnApplicationFocus(bool hasFocus)
    {

    }


    /// <summary>
    /// pauseStatus is not checked, so progress is saved both when the app goes to the background
    /// and when it returns.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        SaveData();
    }



    public void UnityReklama()
    {

    }







    #region Вопросы,Загрузка данных и сохранение
    /// <summary>
    /// One level. Question is the answer word, and Insta is a text template with a "vopros" marker.
    /// ImageFile names the sprite under Resources/Sprites and also serves as the key for saved
    /// progress. The win and Points fields are what SaveData stores.
    /// </summary>
    [System.Serializable]
    public class QuestionList
    {
        public string Question;
        public string Insta;
        public string Avtor;
        public string Kategori;
        public string ImageFile;
        public string ImageFile2;
        public float TimeOtvet;
        public int Views;
        public int Points;
        public Sprite image;
        public bool win = false;
    }

    /// <summary>
    /// One entry of MySound, which PlaySnd reads by index.
    /// </summary>
    [System.Serializable]
    public class SoundList
    {
        public string SoundName;
        public AudioClip SoundFile;
    }

    /// <summary>
    /// Escape first closes any open overlay panel. Otherwise it leaves the game panel for the start
    /// screen, or from the start screen opens the exit panel. bexit is checked on the same key
    /// press after this, so once it is set the app quits.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Pn_MyGames.activeSelf || Pn_Vopros.activeSelf || Pn_Bigger.activeSelf || Pn_Exit.activeSelf || Pn_Katalog.activeSelf)
            {
                Pn_Bigger.SetActive(false); Pn_Katalog.SetActive(false); Pn_MyGames.SetActive(false); Pn_Vopros.SetActive(false); Pn_Exit.SetActive(false);
            }
            else
            {
                if (Pn_Game.activeSelf)
                {
                    BackStart();
                }
                else
                {
                    Pn_Exit.SetActive(true);
                }
            }
            if (bexit) Application.Quit();

            
        }
    }

    /// <summary>
    /// Replaced as a whole by LoadJsonRU and LoadJsonENG, which drops the win flags until LoadData
    /// applies them again.
    /// </summary>
    public QuestionList[] questions;



    public SoundList[] MySound;

    public AudioSource audio_src;
    public AudioSource music_src;

    public AudioClip music;


    /// <summary>
    /// Builds a fresh DataBaseClass with one entry per question: its win flag, its ImageFile as the
    /// key, and its points. DataBaseWork.SaveData is called inside the loop, once per question,
    /// with the list built so far, so the final call carries every entry.
    /// </summary>
    public void SaveData()
    {

        dataBase = new DataBaseClass();

        
        for (int i = 0; i < questions.Length; i++)
        {
            DataBaseClass.DataBase data = new DataBaseClass.DataBase();
            data.win = questions[i].win;
            data.level = questions[i].ImageFile;

            data.points = questions[i].Points;

            dataBase.data.Add(data);

            DataBaseWork.SaveData(dataBase);
        }

    }

    /// <summary>
    /// Resets record to 0 and rebuilds it from the points of saved entries marked won. Each such
    /// entry marks the first question whose ImageFile contains its key. Example: won entries worth
    /// 5 and 8 points give a record of 13. Flags already set are never cleared.
    /// </summary>
    public void LoadData()
    {
        print("загружаем");
        record = 0;
        if (DataBaseWork.GetData() != null)
        {

            dataBase = DataBaseWork.GetData();
            for (int i = 0; i < dataBase.data.Count; i++)
            {
                if (dataBase.data[i].win == true)
                {
                    for (int z = 0; z < questions.Length; z++)
                    {
                        if (questions[z].ImageFile.Contains(dataBase.data[i].level))
                        {
                            questions[z].win = true;
                            questions[z].Points = dataBase.data[i].points;
                            record = record + dataBase.data[i].points;
                            break;
                        }
                    }
                }
            }
        }


    }




    DataBaseClass dataBase = new DataBaseClass();



    #endregion
    static bool StringIsValid(string str)
    {
        string pattern = "[^а-я ]{0,}";
        return Regex.IsMatch(str, pattern);
    }

    /// <summary>
    /// True only for ASCII letters A–Z (0x41–0x5A) and a–z (0x61–0x7A).
    /// </summary>
    static bool IsLatin(char ch)
    {
        return ((ch >= 0x0041) && (ch <= 0x005A)) ||
               ((ch >= 0x0061) && (ch <= 0x007A));
    }

    /// <summary>
    /// Covers the basic Russian uppercase range А–Я and lowercase range а–я. Ё and ё lie outside
    /// both ranges.
    /// </summary>
    static bool IsCyrillic(char ch)
    {
        return ((ch >= 0x0410) && (ch <= 0x042F)) ||
               ((ch >= 0x0430) && (ch <= 0x044F));
    }


    /// <summary>
    /// Builds questions from the Russian resource. string2 becomes the answer, string1 the Insta
    /// template, string4 the Avtor caption, and image1 the sprite name. The new objects start
    /// unsolved.
    /// </summary>
    void LoadJsonRU()
    {

        TextAsset mytxtData = Resources.Load<TextAsset>("mult.json");




        string s = mytxtData.text;

        var n = SimpleJSON.JSON.Parse(s);

        print("++++++++++++++++++");
        print("++++++++++++++++++");

        questions = new QuestionList[n.Count];

        for (int z = 0; z < n.Count; z++)
        {
            questions[z] = new QuestionList();
            questions[z].Question = n[z]["string2"];

            questions[z].Insta = n[z]["string1"];
            questions[z].Avtor = n[z]["string4"];
            questions[z].ImageFile = n[z]["image1"];

        }
        print("Кол-во уровней RUS" + questions.Length.ToString());

    }

    /// <summary>
    /// First runs a diagnostic pass that only prints. It counts words longer than 14 characters and
    /// words containing Latin letters or digits. It then builds questions with string1 as the
    /// answer, Insta set to "vopros", and image1 as the sprite.
    /// </summary>
    void LoadJsonENG()
    {

        TextAsset mytxtData = Resources.Load<TextAsset>("mult2.json");

        string s = mytxtData.text;

        var n = SimpleJSON.JSON.Parse(s);
        questions = new QuestionList[n.Count];

        string word;
        

        bool bad_char = false;
        int count_bad = 0;

        int count_summ_bad = 0;
        for (int i = 0; i < n.Count; i++)
        {

            word = n[i]["string1"];
            // 14 is also RandomizeKlava's minimum keyboard size. A longer word fills the whole
            // keyboard, leaving no filler letters.
            if (word.Length > 14)
            {
                print("!!! длинное слов - " + word);
                count_bad++;
            }
            
                bad_char = false;
                for (int k = 0; k < word.Length; k++)
                {
                if (IsLatin(word[k]) || Char.IsDigit(word[k]))
                { bad_char = true; }
                    
                }
                if (bad_char == true)
                {
                    print("### зарубежные символы - " + word);
                count_summ_bad++;
                }
            }
        print("++++++++++++++++++");
        print("ДЛИННОЕ СЛОВО - " +count_bad.ToString());
        print("ОШИБОЧНЫЕ СИМВОЛЫ - " + count_summ_bad.ToString());
        print("++++++++++++++++++");

        for (int z = 0; z < n.Count; z++)
        {
            questions[z] = new QuestionList();
            questions[z].Question = n[z]["string1"];
            questions[z].Insta = "vopros";
            questions[z].ImageFile = n[z]["image1"];
            questions[z].win = false;

        }
        print("Кол-во уровней ENG" + n.Count.ToString());
    }


 
   
    /// <summary>
    /// Shuffles questions in place. k is drawn from 0..n-1, never n itself, so each step swaps slot
    /// n with an earlier slot.
    /// </summary>
    void RandomVopros()
    {
        System.Random random = new System.Random();
        for (int n = questions.Length - 1; n > 0;n--)
        {
            int k = random.Next(n);
            QuestionList tmp = questions[n];
            questions[n] = questions[k];
            questions[k] = tmp;
        }
    }

    #region Звуки
    /// <summary>
    /// n indexes MySound, so it must be within that array.
    /// </summary>
    public void PlaySnd(int n, float pitch)
    {
        audio_src.clip = MySound[n].SoundFile;
        audio_src.Play();

        audio_src.pitch = pitch;
        audio_src.Play();
    }

    /// <summary>
    /// Ссылка на сайт
    /// </summary>
    /// <param name="site"></param>
    public void OpenUrl(string site)
    {
        
        Application.OpenURL(site);
    }
    /// <summary>
    /// Отправка запросов
    /// </summary>
    public void SendZapros()
    {
        // Empty input sends nothing.
        if (InputText.text.Length <= 0) return;
         
        StartCoroutine(WaitForRequest());
    }
    /// <summary>
    /// Sends a GET request with three escaped parameters: the game name, the level as
    /// "Avtor-Question", and the player's text. The Russian confirmation text is set once the
    /// request completes, before the error is checked, so only the log differs between success and
    /// failure.
    /// </summary>
    IEnumerator WaitForRequest()
    {
        


        string url = "http://games.example/index.php?game_name=" + WWW.EscapeURL("Угадай звезду") + "&level=" + WWW.EscapeURL(questions[level].Avtor + "-" + questions[level].Question) + "&question=" + WWW.EscapeURL(InputText.text);
         print(url);
        WWW www = new WWW(url);
        yield return www;
        if (lng == 1)
        {
            GameObject.Find("Text_Error").GetComponent<Text>().text = "Запрос отправлен. Спасибо!";

        }
        if (www.error == null)
        {
            Debug.Log("WWW Ok!: " + www.text);
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
        }
    }
    /// <summary>
    /// Toggles between full volume and mute. Any volume other than exactly 1 goes to 1.
    /// </summary>
    public void NoSound()
    {
        if (audio_src.volume == 1)
        {
            audio_src.volume = 0f;

            GameObject.Find("ImageSound").GetComponent<Image>().sprite = buttonSprites[0];
        }
        else
        {
            audio_src.volume = 1f;

            GameObject.Find("ImageSound").GetComponent<Image>().sprite = buttonSprites[1];
        }
    }


    /// <summary>
    /// Switches the "miki" animation between forward and reverse play. The sound plays only when
    /// switching to forward.
    /// </summary>
    public void StartSpeed()
    {
        print(StartMult.speed);
        if (StartMult.speed == 1)
        {

            StartMult.speed = -1;
            StartMult.Play("miki", -1, 0);
        }
        else
        {
            StartMult.speed = 1;
            StartMult.Play("miki", -1, 0);
            PlaySnd(0, 1f);
        }
    }
    /// <summary>
    /// Downloads a comma-separated list for the current language and picks a random entry, stored
    /// as sitenewgame. It then downloads the image whose name carries the same index. When that
    /// response is not empty, it shows the panel with one of two close buttons, chosen at random.
    /// </summary>
    IEnumerator GetNewGame()
    {


        int rn = 0;


        print(rn.ToString() + "реклама");


        print("Проверка связи");


        string url = "";
        if (lng==0)
        { url = "http://games.example/vereng.txt"; }
        else
        { url = "http://games.example/vernew.txt"; }
        WWW www = new WWW(url);



            yield return www;
            print(www.text);
            if (www.error == null)
            {
                string s = www.text;

                string[] words = s.Split(',');
                print("кол-во игр" + words.Length.ToString());


                // The int overload excludes the upper bound, so rn is a valid index into words.
                // Entry i of the list is paired with image i.
                rn = UnityEngine.Random.Range(0, words.Length);
                print("выбрали игру № " + rn.ToString());
                print(words[rn]);
                sitenewgame = words[rn];
                url = "http://games.example/reklama" + rn.ToString() + ".png";
                print("закачиваем " + url);
                WWW www2 = new WWW(url);

                    Texture2D tex = new Texture2D(4, 4, TextureFormat.DXT1, false);
                    yield return www2;
                    www2.LoadImageIntoTexture(tex);
                    if (string.IsNullOrEmpty(www2.text))
                    {
                        print("ошибка");


                    }
                    else
                    {
                        NewGame.GetComponent<Image>().sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
                        Pn_NewGame.SetActive(true);
                        // r is 1 or 2, so exactly one of the two close buttons is activated.
                        int r = UnityEngine.Random.Range(1, 3);
                        if (r == 1) { ButClose1.SetActive(true); }
                        if (r == 2) { ButClose2.SetActive(true); }
                    }

            }
    }

    /// <summary>
    /// Opens the entry chosen in GetNewGame and hides its panel.
    /// </summary>
    public void onOpenWeb2()
    {
        Application.OpenURL(sitenewgame);
        Pn_NewGame.SetActive(false);


    }

    /// <summary>
    /// Builds an Android ACTION_SEND intent with plain text and opens the system chooser. It relies
    /// on the Android Java bridge.
    /// </summary>
    public void OnShareClicked()
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Новая игра: Угадай ютубера 2019!\n https://play.google.com/store/apps/details?id=com.ZalvaRex.Utubera");
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share");
        currentActivity.Call("startActivity", chooser);
    }


    public GameObject Pn_Exit, Pn_Vopros, Pn_Rate, Pn_Rate2, Pn_MyGames;

    /// <summary>
    /// Index into questions of the level being played. NewLevel, NewLevel2 and ResetGame change it.
    /// </summary>
    public int level;
    public int level_count;
    /// <summary>
    /// Sum of the points of solved levels. LoadData rebuilds it, and MoneyText and NewRecord add to
    /// it.
    /// </summary>
    public int record;
    public GameObject Level_Image;
    public GameObject Pn_Moneta;
    public GameObject Pn_Game;
    public GameObject Pn_Start;
    public GameObject Pn_Win;
    public Color[] MasColor;
    /// <summary>
    /// Scratch reference reused by LoadDisplay and LoadKlava for each new object.
    /// </summary>
    GameObject test;
    public ScrollRect ScrollMy;
    /// <summary>
    /// Coins. The value is stored in PlayerPrefs under "Money".
    /// </summary>
    int money;



    public Text Level_Text;
    public Text Level_Number;
    public Text Text_Money;
    public Text Text_Record;

    public AnimationClip[] clips;



    /// <summary>
    /// Replaces the exit panel with the games panel and sets bexit, so closing that panel next
    /// quits the app.
    /// </summary>
    public void Rate()
    {
        Pn_Exit.SetActive(false);
        Pn_MyGames.SetActive(true);
        bexit = true;
    }

    /// <summary>
    /// Quits when bexit is set. Otherwise it only closes the games panel.
    /// </summary>
    public void ExitMyGame()
    {
        if (bexit)
        {
            Application.Quit();
        }
        else { Pn_MyGames.SetActive(false); }
    }

    public void ShowGame()
    {
        bexit = true;
        Pn_MyGames.SetActive(true);
    }

    public void ShowGamesMy()
    {
        Pn_MyGames.SetActive(true);

    }

    /// <summary>
    /// Grants 50 coins without saving them, hides the prompt and opens the store page.
    /// </summary>
    public void Rate2()
    {
        money = money + 50;

        Text_Money.text = money.ToString();

        Pn_Rate2.SetActive(false);
        Knopka2.SetActive(false);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.ZalvaRex.UgadaiInstu");


    }
    /// <summary>
    /// Hides the prompt and opens the mail client with a prefilled subject and body.
    /// </summary>
    public void Rate3()
    {
        Knopka2.SetActive(false);
        Pn_Rate2.SetActive(false);
        Application.OpenURL("mailto:zalvarex@gmail.com?subject=Игра: Угдай звезду!&body=Что добавить в игру");
    }

    /// <summary>
    /// Stores the "rate" flag, grants 50 coins without saving them, and opens the store page.
    /// </summary>
    public void RateNow()
    {
        PlayerPrefs.SetInt("rate", 1);
        money = money + 50;

        Text_Money.text = money.ToString();
        Pn_Rate.SetActive(false);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.ZalvaRex.UgadaiInstu");
    }

    /// <summary>
    /// Saves progress before quitting.
    /// </summary>
    public void AppQuit()
    {
        SaveData();
        print("Удалим все сохранялки");
        Application.Quit();
    }
   
    
#endregion

    /// <summary>
    /// Waits for the end of the frame so the screen is fully rendered before ReadPixels. It
    /// captures the screen, encodes it as PNG and writes it to persistentDataPath under a
    /// timestamped name. Outside the editor, it then sends an ACTION_SEND intent carrying the file
    /// and the share text.
    /// </summary>
    public IEnumerator ShareScreenshot()
    {




        var shareText = "Угадай песню слово? \n";
        var gameLink = "Скачай игру на андроид, Угадай песню слово?\n https://play.google.com/store/apps/details?id=com.ZalvaRex.UgadaiInstu";
        var subject = "Угадай песню слово?";
        var imageName = "MyPic";


        if (lng == 0)
        {
            shareText = "Угадай песню слово \n"; // Share text
            gameLink = "Скачай игру на андроид, Угадай песню слово?\n https://play.google.com/store/apps/details?id=com.ZalvaRex.UgadaiInstu"; // Share gameLink
            subject = "Угадай песню слово?"; // Share subject
            imageName = "MyPic"; // Share image name


        }
        if (lng == 1)
        {
            shareText = "Угадай песню слово?\n"; // Share text
            gameLink = "Скачай игру на андроид, Угадай песню слово?\n https://play.google.com/store/apps/details?id=com.ZalvaRex.UgadaiInstu"; // Share gameLink
            subject = "Угадай песню слово?"; // Share subject
            imageName = "MyPic"; // Share image name
        }


        // Wait for graphics to render
        yield return new WaitForEndOfFrame();

        // Create a new 2D texture (ensure it has RGB24 format)
        var screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
        // Read the pixels in the Rect starting at 0,0 and ending at the screen's width and height
        screenTexture.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0);
        // Apply the pixels
        screenTexture.Apply();

        // Encode the image using PNG
        var dataToSave = screenTexture.EncodeToPNG();
        // EncodeToPNG has already produced the bytes, so the texture is no longer needed.
        Destroy(screenTexture);

        // Save in persistent data folder (temp storage)
        var destination = System.IO.Path.Combine(Application.persistentDataPath, DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
        System.IO.File.WriteAllBytes(destination, dataToSave);

        // Check if we are the editor because this won't work outside of a built apk
        if (!Application.isEditor)
        {
            // Get a reference to the intent class
            var intentClass = new AndroidJavaClass("android.content.Intent");

            // Use the ACTION_SEND intent of the intent class
            var intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            // If you want an image attached to your intent
            var uriClass = new AndroidJavaClass("android.net.Uri");
            // Turns the absolute file path into a file URI for the intent's stream extra.
            var uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);

            // If you want to send text with your intent
            intentObject.Call<AndroidJavaObject>("setType", "text/plain");

            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareText + gameLink);

            // If you want your intent to have a subject
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "SUBJECT");

            // setType replaces the earlier type, so the intent goes out as image/jpeg.
            intentObject.Call<AndroidJavaObject>("setType", "image/jpeg");

            // Get the current Unity activity
            var unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            var currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

            // Launch the activity to share
            currentActivity.Call("startActivity", intentObject);
        }

    }

    public void ShareMe()
    {
        StartCoroutine(ShareScreenshot());
    }

    /// <summary>
    /// Posts the final record with the user id and game tag, then reads a comma-separated reply.
    /// Word 0 must be "Records". Words 1 to 4 are today's rank, today's best, the yearly rank and
    /// the game's best. Words 5 and 6 are "1" when the day's or the year's record was beaten.
    /// </summary>
    IEnumerator PostRecord(string user_id, int records)
    {
        string url = "http://records.example/index.php?user="+user_id+"&record="+records+"&game=pesnia";
        WWW www2 = new WWW(url);
        yield return www2;
        if (www2.error == null && www2.text.Length > 0)
        {

            string s = www2.text;
            string[] words = s.Split(',');
            if (words[0] == "Records")
            {
                print(www2.text);
                print("Добавлен рекорд успешно!");

                // The year flag is checked first, so a reply that beats both records shows the
                // yearly message.
                if (words[6]=="1")

                {
                   Php_Record.text = "ПОБИЛИ РЕКОРД ГОДА: " + records.ToString() + " \n  Вы в рейтинге сегодня №" + words[1] + "\n Макс. рекорд сегодня: " + words[2] + "\n Вы в рейтинге за год №" + words[3] + "\n Макс. рекорд в игре: " + words[4] + "";
                   
                    PlaySnd(8, 1);
                    Panel_Record.GetComponent<Image>().color = new Color32(217, 0, 0, 165);
                }
                else if (words[5] == "1")
                {
                    PlaySnd(8, 1);
                    Php_Record.text = "ПОБИЛИ РЕКОРД ДНЯ: " + records.ToString() + " \n  Вы в рейтинге сегодня №" + words[1] + "\n Макс. рекорд сегодня: " + words[2] + "\n Вы в рейтинге за год №" + words[3] + "\n Макс. рекорд в игре: " + words[4] + "";
                    
                    Panel_Record.GetComponent<Image>().color = new Color32(217, 0, 0, 165);
                }
                else
                {
                    Php_Record.text = "ВАШ РЕКОРД: " + records.ToString() + " очков  \n  Вы в рейтинге сегодня №" + words[1] + "\n Макс. рекорд сегодня: " + words[2] + " \n Вы в рейтинге за год №" + words[3] + "\n Макс. рекорд в игре: " + words[4] + "";
                    
                    // Red backs a beaten record and green a normal result. The panel opens in all
                    // three cases.
                    Panel_Record.GetComponent<Image>().color = new Color32(0, 129, 0, 165);
                }
                Panel_Record.SetActive(true);
            }
            else
            {
                print(www2.text);
                print("рекорд не записан");
            }
        }
    }
}
