/*
 * Carries the equipment GoodsData into the SmithyRepChg view. Also draws one row of that view: a
 * new word, optionally under the old word with an underscore line sized to the old word's width.
 */
using TeldeRia.Common.Data;
using System;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;

public class SmithyRepChgContext : BaseContext
{
    public GoodsData goodsData;

    public SmithyRepChgContext(GoodsData gd) : base(UIType.SmithyRepChg)
    {
        goodsData = gd;
    }
}

public class SmithyRepChgItem : MonoBehaviour
{
    public int itemId;
    private Text txt_word;
    private Text txt_slash;
    private GameObject obj_bg1;
    private GameObject obj_bg2;
    public string wordNow = string.Empty;

    public void SetContent(string newWord, string oldWord = "")
    {
        this.wordNow = newWord;
        this.txt_slash.text = string.Empty;
        if (!string.IsNullOrEmpty(oldWord))
        {
            // The old word loses its first 15 characters and every closing color tag, so it must
            // be at least 15 characters long. Its width is measured alone, before the new word is
            // added. Example: a width of 42 gives (42 + 5) / 10 = 4.7, so the loop writes 5
            // underscores.
            oldWord = oldWord.Substring(15);
            oldWord = oldWord.Replace("</color>", string.Empty);
            this.txt_word.text = oldWord;
            float preferredWidth = this.txt_word.preferredWidth;
            this.txt_word.text = string.Format("<color=#7a6f59ff>{0}</color>\n{1}", oldWord, newWord);
            for (int i = 0; i < (preferredWidth + 5f) / 10f; i++)
            {
                this.txt_slash.text += "_";
            }
        }
        else
        {
            this.txt_word.text = newWord;
        }
    }

    private void Awake()
    {
        obj_bg1 = transform.Find("obj_bg1").gameObject;
        obj_bg2 = transform.Find("obj_bg2").gameObject;
        txt_word = transform.Find("txt_word").GetComponent<Text>();
        txt_slash = transform.Find("txt_word/txt_slash").GetComponent<Text>();
    }

    public void SetBg(int t)
    {
        // An even t shows obj_bg2 and any other value shows obj_bg1, so consecutive row numbers
        // alternate.
        if (t % 2 == 0)
        {
            obj_bg1.SetActive(false);
            obj_bg2.SetActive(true);
        }
        else
        {
            obj_bg1.SetActive(true);
            obj_bg2.SetActive(false);
        }
    }
}
