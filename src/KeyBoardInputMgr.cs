/*
 * Maps number keys 1 to 5 onto the main UI's five skill icons, calling the matching icon's click
 * handler. Update has to be driven each frame by its owner and does nothing while UISystem reports
 * a current view or before MainUIView is initialised.
 */
using UnityEngine;

public class KeyBoardInputMgr
{
	private static KeyBoardInputMgr _instance;

	/// <summary>
	/// Each field holds one icon's component, found by path on that key's first press and reused
	/// afterwards.
	/// </summary>
	private SkillIconCell skill1Cell;
	private SkillIconCell skill2Cell;
	private SkillIconCell skill3Cell;
	private SkillIconCell skill4Cell;
	private SkillIconCell skill5Cell;

	public KeyBoardInputMgr()
	{

	}

	/// <summary>
	/// Created on first access, then shared.
	/// </summary>
	public static KeyBoardInputMgr Instance
	{
		get
		{
			if (KeyBoardInputMgr._instance == null)
			{
				KeyBoardInputMgr._instance = new KeyBoardInputMgr();
			}
			return KeyBoardInputMgr._instance;
		}
	}

	public void Update()
	{
		if (UISystem.GetCurrentView() != null)
			return;
		UpdateSkillInput();
	}

	void UpdateSkillInput()
	{
		if (MainUIView.IsInit == false)
			return;
		// GetKey is true on every frame the key is held, so holding it clicks repeatedly; key N
		// maps to path index N minus 1.
		if (UnityEngine.Input.GetKey(KeyCode.Alpha1))
		{
			if(skill1Cell == null)
				skill1Cell = MainUIView.skillBox.transform.Find("root/Skill0/obj_skill_0").gameObject.GetComponent<SkillIconCell>();
			skill1Cell.OnClickSkillIcon();
		}
		if (UnityEngine.Input.GetKey(KeyCode.Alpha2))
		{
			if(skill2Cell == null)
				skill2Cell = MainUIView.skillBox.transform.Find("root/Skill1/obj_skill_1").gameObject.GetComponent<SkillIconCell>();
			skill2Cell.OnClickSkillIcon();
		}
		if (UnityEngine.Input.GetKey(KeyCode.Alpha3))
		{
			if(skill3Cell == null)
				skill3Cell = MainUIView.skillBox.transform.Find("root/Skill2/obj_skill_2").gameObject.GetComponent<SkillIconCell>();
			skill3Cell.OnClickSkillIcon();
		}
		if (UnityEngine.Input.GetKey(KeyCode.Alpha4))
		{
			if(skill4Cell == null)
				skill4Cell = MainUIView.skillBox.transform.Find("root/Skill3/obj_skill_3").gameObject.GetComponent<SkillIconCell>();
			skill4Cell.OnClickSkillIcon();
		}
		if (UnityEngine.Input.GetKey(KeyCode.Alpha5))
		{
			if(skill5Cell == null)
				skill5Cell = MainUIView.skillBox.transform.Find("root/Skill4/obj_skill_4").gameObject.GetComponent<SkillIconCell>();
			skill5Cell.OnClickSkillIcon();
		}
		
	}
}
