/*
 * Switches the reproduce panel of the smithy window between three sub-pages, one per toggle. The
 * outer smithy view calls Refresh, which activates this object and asks SetPage for the first
 * page. Any toggle turning on, whether the player clicks it or SetPage sets it, goes through
 * tglChosed. tglChosed shows the matching sub-page, stores currentType and publishes the
 * left-panel events, and it skips any type equal to currentType, so Refresh clears that field to
 * none first.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TeldeRia.Common.EvnetSystem;

/// <summary>
/// 锻造界面-重铸，负责三个子页面的切换。
/// </summary>
public class SmithyView_Reproduce : MonoBehaviour
{
    private Toggle 
        tgl_ctxl,   //重铸新词按钮
        tgl_jcxl,   //继承洗炼按钮
        tgl_ctzh;   //重铸转换按钮

    private SmithyView_ReproduceCTXL reproduce_ctxl;
    private SmithyView_ReproduceJCXL reproduce_jcxl;
    private SmithyView_ReproduceCTZH reproduce_ctzh;

    /// <summary>
    /// currentType mirrors the sub-page last chosen; none means nothing has been chosen since the
    /// last Refresh.
    /// </summary>
    private smithyReproduceType currentType;

    void Awake()
    {
        tgl_ctxl = transform.Find("tgl_group/tgl_ctxl").GetComponent<Toggle>();
        tgl_jcxl = transform.Find("tgl_group/tgl_jcxl").GetComponent<Toggle>();
        tgl_ctzh = transform.Find("tgl_group/tgl_ctzh").GetComponent<Toggle>();
        reproduce_ctxl = transform.Find("reproduce_ctxl").GetComponent<SmithyView_ReproduceCTXL>();
        reproduce_jcxl = transform.Find("reproduce_jcxl").GetComponent<SmithyView_ReproduceJCXL>();
        reproduce_ctzh = transform.Find("reproduce_ctzh").GetComponent<SmithyView_ReproduceCTZH>();
        // Awake runs when Refresh first activates the view, before its first SetPage.
        AddToggleListeners();
    }

    /// <summary>
    /// 根据【重铸新词】，【继承洗炼】，【重铸置换】三个Toggle的值改变进行不同的操作。
    /// </summary>
    void AddToggleListeners()
    {
        // Each listener acts only when its toggle turns on, so a toggle being switched off never
        // triggers a page change.
        tgl_ctxl.onValueChanged.AddListener(( b )=>{
            if (b == true)
            {
                tglChosed(smithyReproduceType.specialAttribute);
                // The sound flag is set after tglChosed has already run, so it affects later
                // switches rather than this one.
                SmithyView.SmithyPlaySound = true;
            }
        });
        tgl_jcxl.onValueChanged.AddListener((b) => {
            if (b == true)
            {
                tglChosed(smithyReproduceType.baseAttribute);
            }
        });
        tgl_ctzh.onValueChanged.AddListener((b) => {
            if (b == true)
            {
                tglChosed(smithyReproduceType.attributeChange);
            }
        });
        // Clearing all three toggles fires no page change, because the listeners ignore false. It
        // leaves each toggle off, so the first SetPage can turn one on and raise its event.
        tgl_ctxl.isOn = false;
        tgl_jcxl.isOn = false;
        tgl_ctzh.isOn = false;
    }

    /// <summary>
    /// 刷新该视图函数，是整个锻造界面统一调用。
    /// </summary>
    /// <param name="isAlive"></param>
    public void Refresh(bool isAlive)
    {
        gameObject.SetActive(isAlive);
        if (isAlive)
        {
            // Resetting currentType stops tglChosed from returning early, so reopening the view
            // repeats the sub-page activation and the left-panel publish even when the first page
            // was already current.
            this.currentType = smithyReproduceType.none;
            this.SetPage(smithyReproduceType.specialAttribute);
        }
    }

    /// <summary>
    /// 设定当前选中的Toggle页面。
    /// </summary>
    /// <param name="srt"></param>
    public void SetPage(smithyReproduceType srt)
    {
        switch (srt)
        {
            case smithyReproduceType.specialAttribute:
                // Setting isOn to true on a toggle that is already on raises no onValueChanged
                // event, so that case calls tglChosed directly; otherwise the listener does it.
                if (tgl_ctxl.isOn == true)
                {
                    tglChosed(smithyReproduceType.specialAttribute);
                }
                else
                {
                    tgl_ctxl.isOn = true;
                }
                break;
            case smithyReproduceType.baseAttribute:
                if (tgl_jcxl.isOn == true)
                {
                    tglChosed(smithyReproduceType.baseAttribute);
                }
                else
                {
                    tgl_jcxl.isOn = true;
                }
                break;
            case smithyReproduceType.attributeChange:
                if (tgl_ctzh.isOn == true)
                {
                    tglChosed(smithyReproduceType.attributeChange);
                }
                else
                {
                    tgl_ctzh.isOn = true;
                }
                break;
        }
    }

    /// <summary>
    /// 刷新该窗口左边栏的信息，三个Toggle不同的值对应不同的左窗口信息。
    /// </summary>
    private void RefreshLeftShow()
    {
        // The reset is published before SetLeftShow, so the left panel is cleared and then filled
        // for the page held in currentType.
        LogicEvnetSystem.Publish(LogicEventType.OnSmithyViewLeftRectReset, null);
        LogicEvnetSystem.Publish("SetLeftShow", "Smithy", (int)smithyType.reproduce, (int)currentType);
    }

    private void tglChosed(smithyReproduceType srt)
    {
        // Choosing the page that is already current does nothing at all, not even the sound.
        if (srt == currentType)
            return;
        
        if(SmithyView.SmithyPlaySound == true)
            GlobalMethod.PlayUISound("ui_4", "ui");

        // A type with no case here, such as NoDrillChange, leaves the sub-pages as they are, but
        // it is still stored and published below.
        switch (srt)
        {
            case smithyReproduceType.specialAttribute:
                this.reproduce_ctxl.gameObject.SetActive(true);
                this.reproduce_jcxl.gameObject.SetActive(false);
                this.reproduce_ctzh.gameObject.SetActive(false);
                break;
            case smithyReproduceType.baseAttribute:
                this.reproduce_ctxl.gameObject.SetActive(false);
                this.reproduce_jcxl.gameObject.SetActive(true);
                this.reproduce_ctzh.gameObject.SetActive(false);
                break;
            case smithyReproduceType.attributeChange:
                this.reproduce_ctxl.gameObject.SetActive(false);
                this.reproduce_jcxl.gameObject.SetActive(false);
                this.reproduce_ctzh.gameObject.SetActive(true);
                break;
        }

        // currentType must be assigned before RefreshLeftShow, because that call publishes it.
        currentType = srt;
        RefreshLeftShow();
    }
}
