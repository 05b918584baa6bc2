using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.EvnetSystem;

/// <summary>
/// 锻造界面-强化: switches between its three pages, 装备强化 (ZBQH), 装备附魔 (ZBFM) and 强化转移 (QHZY),
/// and has the forge's left list show the equipment for the chosen page.
/// </summary>
public class SmithyView_Strengthen : MonoBehaviour
{
    private Toggle[] toggles;
    private GameObject[] pages;
    private smithyStrengthenType currentType;

    void Awake()
    {
        toggles = new[] { transform.Find("tgl_group/tgl_zbqh").GetComponent<Toggle>(), transform.Find("tgl_group/tgl_zbfm").GetComponent<Toggle>(), transform.Find("tgl_group/tgl_qhzy").GetComponent<Toggle>() };
        pages = new[] { transform.Find("strengthen_zbqh").GetComponent<SmithyView_StrengthenZBQH>().gameObject, transform.Find("strengthen_zbfm").GetComponent<SmithyView_StrengthenZBFM>().gameObject, transform.Find("strengthen_qhzy").GetComponent<SmithyView_StrengthenQHZY>().gameObject };
        for (int i = 0; i < toggles.Length; i++)
        {
            smithyStrengthenType type = (smithyStrengthenType)(i + 1);
            toggles[i].onValueChanged.AddListener(b => { if (b) tglChosed(type); });
        }
    }

    /// <summary>Called by the forge for every page switch: shown on the first page, or hidden.</summary>
    public void Refresh(bool isAlive)
    {
        gameObject.SetActive(isAlive);
        if (isAlive)
        {
            // Reset so the next page always counts as a change and the left list is rebuilt.
            currentType = smithyStrengthenType.none;
            SetPage(smithyStrengthenType.normalStrengthen);
        }
    }

    public void SetPage(smithyStrengthenType type)
    {
        if (type == smithyStrengthenType.none)
        {
            return;
        }
        Toggle toggle = toggles[(int)type - 1];
        // Setting isOn to the value it has raises no event, so an already-on toggle is handled here.
        if (toggle.isOn)
        {
            tglChosed(type);
        }
        else
        {
            toggle.isOn = true;
        }
    }

    private void tglChosed(smithyStrengthenType type)
    {
        if (type == currentType)
        {
            return;
        }
        if (SmithyView.SmithyPlaySound)
        {
            GlobalMethod.PlayUISound("ui_4", "ui");
        }
        for (int i = 0; i < pages.Length; i++)
        {
            pages[i].SetActive(i == (int)type - 1);
        }
        currentType = type;
        LogicEvnetSystem.Publish(LogicEventType.OnSmithyViewLeftRectReset, null);
        LogicEvnetSystem.Publish("SetLeftShow", "Smithy", (int)smithyType.strengthen, (int)type);
    }
}
