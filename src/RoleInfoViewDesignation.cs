/*
 * Sets up a designation info panel opened through RoleInfoViewDesignationContext. Awake finds
 * child objects by fixed paths, wires the close, activate and use buttons, and caches the six info
 * labels. OnValueChange writes the Time label.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;

/// <summary>
/// Ties this context to UIType.RoleInfoViewDesignation, which is the type UISystem uses to resolve
/// the view.
/// </summary>
public class RoleInfoViewDesignationContext : UIFramework.BaseContext { 
    public RoleInfoViewDesignationContext() : base(UIFramework.UIType.RoleInfoViewDesignation) { 
    }
}

public class RoleInfoViewDesignation : UIFramework.BaseView
{
	private DoubleToggle dToggle;

	/// <summary>
	/// 备注记录的字典 key为称号名，value为称号备注
	/// </summary>
	private Dictionary<string, string[]> list = new  Dictionary<string, string[]>();

    private Text Time;
    private Text Name;
    private Text DescTitle;
    private Text DescText;
    private Text GainTitle;
    private Text GainText;

    private void Awake()
    {
		// These paths must match the prefab hierarchy, because GetComponent on a missing child
		// throws and stops the rest of Awake.
		dToggle = transform.Find ("Tags/DoubleToggles").GetComponent<DoubleToggle> ();

		transform.Find ("Btn_Close").GetComponent<Button> ().onClick.AddListener (BtnCloseCallBack);

		// The sound plays on press through onDown, while the close itself runs later through
		// onClick.
		EventTriggerListener.Get (transform.Find ("Btn_Close").gameObject).onDown = delegate {
			GlobalMethod.PlayUISound("ui_8","ui");
		};

		transform.Find ("Info/BtnActive").GetComponent<Button> ().onClick.AddListener (BtnActiveCallBack);

		transform.Find ("Info/BtnUse").GetComponent<Button> ().onClick.AddListener (BtnUseCallBack);

		Time = transform.Find ("Info/Time/Text").GetComponent<Text> ();
		Name = transform.Find ("Info/Name/Text").GetComponent<Text> ();
		DescTitle = transform.Find ("Info/Desc/Title").GetComponent<Text> ();
		DescText = transform.Find ("Info/Desc/Text").GetComponent<Text> ();
		GainTitle = transform.Find ("Info/Gain/Title").GetComponent<Text> ();
		GainText = transform.Find ("Info/Gain/Text").GetComponent<Text> ();
    }

    public override void OnEnter(UIFramework.BaseContext context)
    {
        base.OnEnter(context);
		//测试数据；
        Dictionary<string, string[]> testList = new Dictionary<string, string[]>();
        testList["测试主1"] = new string[] { "测试1", "测试2" };
        testList["测试主2"] = new string[] { "测试1", "测试2", "测试3", "测试4" };
        testList["测试主3"] = new string[] { "测试1", "测试2", "测试3" };
    }

	void BtnCloseCallBack(){
		// Pop is given null rather than a UIType.
		UISystem.Pop(null);
	}

	void BtnActiveCallBack(){
		NKDebugTool.Log ("BtnActiveCallBack");
	}

	void  BtnUseCallBack(){
		NKDebugTool.Log ("BtnUseCallBack");
	}

	/// <summary>
	/// Logs both indices, but sets the Time label to the same localized text whatever the indices
	/// are.
	/// </summary>
	void OnValueChange(int i1 ,int i2){
		NKDebugTool.Log ("Value Change "+i1+","+i2);

		Time.text =  TeldeRia.Common.Data.GameGlobal.GetLang("永久");
	
	}
}
