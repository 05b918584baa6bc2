/*
 * Popup shown before a Laba round starts, carrying a LaPaTrigger as its view data. Awake wires the
 * confirm button, hides the other buttons and places a role anchor from the LaBaConfig parameter.
 * OnEnter fills the message from a hint looked up by the trigger's type and zone. It builds the
 * NPC model once and shows a pointing-hand guide to low-level players. Pressing confirm plays a
 * sound, hides the hand and asks LaBaStateManager to begin the pre-start step.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UIFramework;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using Spine;
using System.Globalization;
using TeldeRia.Common.EvnetSystem;

public class LabaPopView : PopupUIBaseView
{
    private Button btn1;                //取消
    private Button btn2;                //取消
    private Button btn3;                //确定
    /// <summary>
    /// Shou and zhiyin are children of btn3 and are shown and hidden together as a guide on the
    /// confirm button.
    /// </summary>
    private GameObject Shou;
    private GameObject zhiyin;

    private Text txt_content;
    Text title;
    void Awake()
    {
        btn1 = this.transform.Find("btn_1").GetComponent<Button>();
        btn2 = this.transform.Find("btn_2").GetComponent<Button>();
        btn3 = this.transform.Find("btn_3").GetComponent<Button>();
        Shou = btn3.transform.Find("Shou").gameObject;
        zhiyin = btn3.transform.Find("zhiyin").gameObject;
        //关闭
        Transform btn_close = this.transform.Find("btn_close");
        btn_close.gameObject.SetActive(false);
        // Only btn3 stays visible and receives a click listener.
        btn1.gameObject.SetActive(false);
        btn2.gameObject.SetActive(false);
        btn3.gameObject.SetActive(true);
        txt_content = this.transform.Find("txt_content").GetComponent<Text>();
        title =  this.transform.Find("txt_title").GetComponent<Text>();
        // The title and body texts are language keys resolved through GameGlobal.GetLang.
        title.text = GameGlobal.GetLang("天机符令");
        //添加按钮事件
        btn3.onClick.AddListener(this.BtnOK);


        // LaBaConfig must be a comma list of at least ten fields: npc id, two animation names,
        // position xyz, rotation xyz and one uniform scale. Fewer fields throw on indexing.
        // float.Parse reads the values with the invariant culture.
        string lababaozhaxinnpc = DataTableManager.Get<ConfigSystemParams>().Dict["LaBaConfig"].Value;
        var lababaozhaxinnpcs = lababaozhaxinnpc.Split(',');
        // npcId is later passed to CreatModel when OnEnter builds the model.
        npcId = int.Parse(lababaozhaxinnpcs[0]);
        ani1 = lababaozhaxinnpcs[1];
        ani2 = lababaozhaxinnpcs[2];
        float x = float.Parse( lababaozhaxinnpcs[3], CultureInfo.InvariantCulture);
        float y = float.Parse(lababaozhaxinnpcs[4], CultureInfo.InvariantCulture);
        float z = float.Parse(lababaozhaxinnpcs[5], CultureInfo.InvariantCulture);
        float rx = float.Parse(lababaozhaxinnpcs[6], CultureInfo.InvariantCulture);
        float ry = float.Parse(lababaozhaxinnpcs[7], CultureInfo.InvariantCulture);
        float rz = float.Parse(lababaozhaxinnpcs[8], CultureInfo.InvariantCulture);
        float scale1 = float.Parse(lababaozhaxinnpcs[9], CultureInfo.InvariantCulture);
        pos = new Vector3(x, y,z);
        rota = new Vector3(rx, ry,rz);
        scale = Vector3.one * scale1;
        // The anchor's local position, scale and rotation come entirely from the config values.
        rolePoint = this.transform.Find("RolePoint");
        rolePoint.localPosition = pos;
        rolePoint.localScale = scale;
        rolePoint.localEulerAngles = rota;
    }

 

    /// <summary>
    /// Removes the listener added in Awake.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        //移走按钮事件
        btn3.onClick.RemoveListener(this.BtnOK);
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        // If the data is missing or is not a LaPaTrigger, the fixed default message is shown. The
        // same happens when no hint exists for the trigger's type and zone.
        var laBaTrigger = context.ViewType.Data as LaPaTrigger;
        string content = string.Empty;
        if (laBaTrigger != null)
        {
            // The hint's Name is itself a language key, not display text.
            var laBaHint = DataTableManager.Get<ConfigOneArmBandit>().GetLaBaHint(laBaTrigger.TriggerType, laBaTrigger.ZoneID);
            if (laBaHint != null) content = GameGlobal.GetLang(laBaHint.Name);
            else content = GameGlobal.GetLang(@"天机岂容人间世，独行天下不惘然。凡持天机符令者，皆可往天机门窥探天机一次！快来一试吧！");
        }
        else
        {
            content = GameGlobal.GetLang(@"天机岂容人间世，独行天下不惘然。凡持天机符令者，皆可往天机门窥探天机一次！快来一试吧！");
        }
        txt_content.text = content;

       // The model is created only while roleTran is null, so reopening the popup reuses the
       // existing model.
       if(roleTran == null)
        {
            CreatModel(rolePoint,npcId);
        }
        currentTime = Time.time;
        Shou.SetActive(false);
        zhiyin.SetActive(false);
        // Players at level 30 or below see the hand and guide and have the hand's scale tween
        // restarted; higher levels keep both hidden.
        if (GameGlobal.Data.roleData.Level <= 30)
        {
            Shou.SetActive(true);
            zhiyin.SetActive(true);
            ScaleTween2 scaleTween = Shou.GetComponent<ScaleTween2>();
            if (scaleTween != null) scaleTween.OnStart();
        }
            GlobalMethod.StopChangeMap(true);
    }

    /// <summary>
    /// Hides the hand and closes its tween before requesting the pre-start step; the popup itself
    /// is not closed here.
    /// </summary>
    private void BtnOK()
    {       
        GlobalMethod.PlayUISound("ui_5", "ui");       //按钮音效
        Shou.SetActive(false);
        ScaleTween2 scaleTween = Shou.GetComponent<ScaleTween2>();
        if (scaleTween != null) scaleTween.OnCloseBtn();
        LaBaStateManager.RequestPreStartLaba();
    }
}
