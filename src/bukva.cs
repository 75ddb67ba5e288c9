/*
 * Letter tile behaviour shared by keyboard keys and answer slots. Clicking a key moves its letter
 * into the first slot whose gm.enterCharacters entry is '0' and records the key's index on that
 * slot. Clicking a filled slot sends the letter back to that key. When the last slot fills, the
 * typed word is compared with gm.completeWord: a match stores the level's points and advances, and
 * a miss tints every slot red.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class bukva : MonoBehaviour
{
    public Text textbukv;
    public char textbukv_display;
    public int index_bukva;
    GameManager gm;

    void Start()
    {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        GetComponent<Button>().onClick.AddListener(() => ClickBukva(true));
    }

    public void ClickBukva(bool zvuk)
    {
        if (gm.questions[gm.level].win) return;
        // Being listed in KlavaChars makes this tile a key; otherwise it acts as a slot.
        int index = Array.IndexOf(gm.KlavaChars, gameObject);
        if (index >= 0)
        {
            int i = Array.IndexOf(gm.enterCharacters, '0');
            if (textbukv.text.Length == 0 || i < 0) return;
            if (zvuk) gm.PlaySnd(1, 1f);
            bukva display = gm.DisplayBukva[i].GetComponent<bukva>();
            gm.enterCharacters[i] = textbukv.text[0];
            display.textbukv.text = textbukv.text;
            display.index_bukva = index;
            textbukv.text = "";
            if (Array.IndexOf(gm.enterCharacters, '0') < 0) Proverka();
        }
        else if (index_bukva >= 0)
        {
            if (zvuk) gm.PlaySnd(1, 1f);
            gm.KlavaChars[index_bukva].GetComponent<bukva>().textbukv.text = textbukv.text;
            gm.enterCharacters[Array.IndexOf(gm.DisplayBukva, gameObject)] = '0';
            textbukv.text = "";
            // After this reset, more clicks on the slot do nothing until a key fills it again.
            index_bukva = -1;
            for (int i = 0; i < gm.DisplayBukva.Length; i++)
            {
                gm.DisplayBukva[i].GetComponent<Image>().color = Color.white;
            }
        }
    }

    void Proverka()
    {
        if (new string(gm.enterCharacters) == gm.completeWord)
        {
            gm.questions[gm.level].Points = gm.record_add - gm.MinusBukva;
            gm.StartCoroutine(gm.NewRecord(gm.questions[gm.level].Points));
            gm.BustLevel();
        }
        else
        {
            for (int i = 0; i < gm.DisplayBukva.Length; i++)
            {
                gm.DisplayBukva[i].GetComponent<Image>().color = Color.red;
            }
            gm.PlaySnd(9, 1f);
        }
    }
}
