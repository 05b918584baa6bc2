/*
 * Shows a short popup for a change in combat power. OnEnter takes the delta from the context and
 * shows either the plus panel with the plain number or the minus panel with each digit mapped to a
 * letter. Update pops and hides the view once about one second has passed.
 */
using System.Text;
using TeldeRia.Common.EvnetSystem;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Carries the change value to FightingPointChangeView and binds the context to that view type.
/// </summary>
public class FightingPointChangeContent : BaseContext
{
    public int fightpoint;
    public FightingPointChangeContent(int value)
        : base(UIType.FightingPointChangeView)
    {
        fightpoint = value;
    }
}


public class FightingPointChangeView : BaseView
{
    private Transform AddTrans, SubTrans;
    private Text txt_addFight, txt_subFight;
    private int _fightvalue;

    private float _lastTimer;
    private float _playEffectTime = 1f;


    private void Awake()
    {
        AddTrans = transform.Find("BG/FightAll/AddTrans");
        SubTrans = transform.Find("BG/FightAll/SubTrans");
        txt_addFight = AddTrans.Find("Text").GetComponent<Text>();
        txt_subFight = SubTrans.Find("Text").GetComponent<Text>();

        LanguagesManager.Instance.OnLoadSprite(AddTrans.Find("UI_zdl01/jia_di03").GetComponent<Image>(), "mainui", "jia_zdl");
        LanguagesManager.Instance.OnLoadSprite(SubTrans.Find("UI_zdl02/jian_di03").GetComponent<Image>(), "mainui", "jian_zdl");
    }

    public override void StartEx()
    {
        base.StartEx();
    }

    /// <summary>
    /// The context must be a FightingPointChangeContent, because its field is read straight after
    /// the cast.
    /// </summary>
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        _fightvalue = (context as FightingPointChangeContent).fightpoint;
        RefreshFightValue(_fightvalue);
    }

    private void OnRefreshFightValueChange(LogicEventType e, object[] T)
    {
        int curFight = (int)T[0];
    }

    /// <summary>
    /// Hides both panels and resets the timer, so Update counts the display time from this call.
    /// </summary>
    private void RefreshFightValue(int value)
    {
        SubTrans.gameObject.SetActive(false);
        AddTrans.gameObject.SetActive(false);
        _fightvalue = value;
        _lastTimer = 0;

        int abs = Mathf.Abs(_fightvalue);
        // Only positive values use the plus panel. Zero and negatives take the minus branch: -305
        // shows "-dae", and 0 shows "-a".
        if (value > 0)
        {
            txt_addFight.text = string.Format("+{0}", _fightvalue);
            AddTrans.gameObject.SetActive(true);
        }
        else
        {
            char[] chars = abs.ToString().ToCharArray();
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < chars.Length; i++)
            {
                sb.Append(GetNumPic(chars[i]));
            }
            txt_subFight.text = string.Format("-{0}", sb);
            SubTrans.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Accumulates frame time until _playEffectTime, then pops the view; deactivating the object
    /// also stops further Update calls.
    /// </summary>
    void Update()
    {
        if (_lastTimer >= _playEffectTime)
        {
            UISystem.Pop(UIType.FightingPointChangeView);
            gameObject.SetActive(false);
        }
        else
        {
            _lastTimer += Time.deltaTime;
        }

    }

    /// <summary>
    /// 获取数字对应的图片
    /// </summary>
    private string GetNumPic(char numb)
    {
        // Maps '0' to '9' to "a" to "j"; any other character yields an empty string.
        string path = string.Empty;
        switch (numb)
        {
            case '0':
                path = "a";
                break;
            case '1':
                path = "b";
                break;
            case '2':
                path = "c";
                break;
            case '3':
                path = "d";
                break;
            case '4':
                path = "e";
                break;
            case '5':
                path = "f";
                break;
            case '6':
                path = "g";
                break;
            case '7':
                path = "h";
                break;
            case '8':
                path = "i";
                break;
            case '9':
                path = "j";
                break;
        }
        return path;
    }
}
