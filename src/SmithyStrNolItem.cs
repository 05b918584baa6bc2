/*
 * Drives one row of the strengthen level list. Awake finds the row's child widgets, and the owning
 * list view then sets Level, fills the row with SetStrengthPercent and highlights it with
 * SelectItem. A click publishes SmithyStrNolItemSelected with the row itself, unless the row is
 * marked perfect.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;

// 铁匠铺 强化普通界面 - 每个阶段的基本显示 处理
public class SmithyStrNolItem : MonoBehaviour
{
    Button btn_self;
    Text txt_level;
    Slider sld_percent;
    Text txt_des;

    GameObject obj_select;

    GameObject obj_mask;

    bool bPerfect = false;
    public bool IsPerfect
    {
        get { return bPerfect; }
        set
        {
            bPerfect = value;
            // Showing the mask together with the flag covers a perfect row; obj_mask is found in
            // Awake, so this setter must not run before Awake.
            obj_mask.SetActive(bPerfect);
        }
    }

    int _level = -1;
    public int Level
    {
        get { return _level; }
        set
        {
            _level = value;
            txt_level.text = string.Format(GameGlobal.GetLang("{0}级") + ":  ", _level);
        }
    }
    void Awake()
    {
        txt_level = transform.Find("txt_level").GetComponent<Text>();
        sld_percent = transform.Find("sld_percent").GetComponent<Slider>();
        txt_des = transform.Find("txt_des").GetComponent<Text>();

        obj_select = transform.Find("obj_select").gameObject;
        obj_mask = transform.Find("obj_mask").gameObject;

        btn_self = GetComponent<Button>();
        btn_self.onClick.AddListener(btnSelfCallback);
    }

    void btnSelfCallback()
    {
        // A perfect row ignores clicks, so a level already at its maximum can't be selected by the
        // user.
        if (IsPerfect) return;
        LogicEvnetSystem.Publish("SmithyStrNolItemSelected", "Smithy", this);
    }

    public void SetStrengthPercent(int cur, int max, int min = 0)
    {
        // Clears the mask and the highlight first so that state from an earlier fill does not
        // carry over; IsPerfect below may switch the mask back on.
        Reset();

        if (cur >= max)
            IsPerfect = true;
        else
            IsPerfect = false;

        if(cur > 0)
        {
            sld_percent.gameObject.SetActive(true);
            // Maps cur onto the slider between min and max: min 2, max 10, cur 6 gives (6 - 2) / 8
            // = 0.5.
            sld_percent.value = (cur - min) * 1.0f / (max - min);
            txt_des.text = string.Format("{0}%({1}%)", cur, max);
        }
        else
        {
            sld_percent.gameObject.SetActive(false);
            txt_des.text = string.Format(GameGlobal.GetLang("可强化({0}-{1})%"), min, max);
        }
    }

    // 选中此条目
    public void SelectItem(bool bSel = true)
    {
        obj_select.SetActive(bSel);
    }

    // 重设状态
    public void Reset()
    {
        obj_mask.SetActive(false);
        obj_select.SetActive(false);
    }
}
