/*
 * SmithyRepSpeContext carries the equipment into the SmithyRepSpe view. SmithyRepSpeItem is
 * attached to each cloned row and writes its text to the child txt_word found in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using UIFramework;

public class SmithyRepSpeContext : BaseContext
{
    public TeldeRia.Common.Data.GoodsData goodsData;

    public SmithyRepSpeContext(TeldeRia.Common.Data.GoodsData gd)
        : base(UIType.SmithyRepSpe)
    {
        this.goodsData = gd;
    }
}

public class SmithyRepSpeItem : MonoBehaviour
{
    private Text txt_word;

    public string Word
    {
        set
        {
            this.txt_word.text = value;
        }
    }

    private void Awake()
    {
        if (this.txt_word == null)
        {
            this.txt_word = transform.Find("txt_word").GetComponent<Text>();
        }
    }
}
