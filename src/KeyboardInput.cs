/*
 * Turns keyboard input into skill casts and panel toggles for the local player, using key bindings
 * kept in PlayerPrefs. Start caches the skill-bar cells and a table of unlock levels per seat,
 * then initKeySetting loads or seeds one combo key and one main key for each action. Each frame,
 * Update runs one handler per action in a fixed order, but only on the player's own object and
 * only while shortcuts are enabled. Skill handlers cast on key down and cancel on key up, while
 * panel handlers act on key up. The shared bComboState flag is set by any combo hit and cleared
 * once no key is held, so single-key handlers skip keys that were part of a combo.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Common.Enum;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Scene;
using UnityEngine;
using GameModule.Skill;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using UIFramework;
using UIFramework.Core;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Must sit on the same GameObject as GameSystem.Instance.PlayerSelf, because Update ignores every
/// other instance. Start also needs MainUIView.skillBox to already hold the skill-bar hierarchy it
/// searches.
/// </summary>
public class KeyboardInput : MonoBehaviour
{
    //使用KeyCode枚举该表检查按键情况
    public sFuncType skillKey1;
    /// <summary>
    /// Each of these fields holds a comboKeyCode and a mainKeyCode. skillKey1 to skillKey6 drive
    /// skill slots and funcKey1 to funcKey22 drive panels and toggles. They are public, but
    /// initKeySetting overwrites every one of them in Start, so values set in the Inspector never
    /// reach the handlers.
    /// </summary>
    public sFuncType skillKey2;
    public sFuncType skillKey3;
    public sFuncType skillKey4;
    public sFuncType skillKey5;
    public sFuncType skillKey6;
    public sFuncType funcKey1;
    public sFuncType funcKey2;
    public sFuncType funcKey3;
    public sFuncType funcKey4;
    public sFuncType funcKey5;
    public sFuncType funcKey6;
    public sFuncType funcKey7;
    public sFuncType funcKey8;
    public sFuncType funcKey9;
    public sFuncType funcKey10;
    public sFuncType funcKey11;
    public sFuncType funcKey12;
    public sFuncType funcKey13;
    public sFuncType funcKey14;
    public sFuncType funcKey15;
    public sFuncType funcKey16;
    public sFuncType funcKey17;
    public sFuncType funcKey18;
    public sFuncType funcKey19;
    public sFuncType funcKey20;
    public sFuncType funcKey21;
    public sFuncType funcKey22;
    //组合键、主键后缀
    public const string comboKeySuffix = "ComboKey";
    /// <summary>
    /// A binding name such as skillToggleBtn1 plus these suffixes forms its two PlayerPrefs keys,
    /// skillToggleBtn1ComboKey and skillToggleBtn1MainKey. They are public constants, so other code
    /// can read or write the same entries.
    /// </summary>
    public const string mainKeySuffix = "MainKey";

    //是否捕获到组合键
    bool bComboState = false;

    /// <summary>
    /// Cached once in Start. The skill handlers read seat, SkillFullId and Category from the cell
    /// each time a key fires, so a cast always uses the cell's current values.
    /// </summary>
    private SkillIconCell skill1Cell;
    private SkillIconCell skill2Cell;
    private SkillIconCell skill3Cell;
    private SkillIconCell skill4Cell;
    private SkillIconCell skill5Cell;
    private SoulTaskSkill soulTaskSkill;
    /// <summary>
    /// Update returns before running any handler while this is false. bComboState is therefore not
    /// cleared either until it turns true again.
    /// </summary>
    public bool bShortCutValid = true;

    //技能位置，解锁等级读表
    private Dictionary<int,int> seat_dic = new Dictionary<int, int>();

	/// <summary>
	/// Runs once before the first Update. Every Find path must exist under skillBox: a missing node
	/// makes Find return null, the .gameObject access then throws, and Start aborts before any
	/// binding is loaded.
	/// </summary>
	void Start()
	{
	    skill1Cell = MainUIView.skillBox.transform.Find("root/Skill0/obj_skill_0").gameObject.GetComponent<SkillIconCell>();
        skill2Cell = MainUIView.skillBox.transform.Find("root/Skill1/obj_skill_1").gameObject.GetComponent<SkillIconCell>();
        skill3Cell = MainUIView.skillBox.transform.Find("root/Skill2/obj_skill_2").gameObject.GetComponent<SkillIconCell>();
        skill4Cell = MainUIView.skillBox.transform.Find("root/Skill3/obj_skill_3").gameObject.GetComponent<SkillIconCell>();
        skill5Cell = MainUIView.skillBox.transform.Find("root/Skill4/obj_skill_4").gameObject.GetComponent<SkillIconCell>();
        soulTaskSkill = MainUIView.skillBox.transform.Find("root/SoulTaskSkill/SoulTaskSkill").gameObject.GetComponent<SoulTaskSkill>();

	    // Keeps the table limited to what this parse produces.
	    seat_dic.Clear();
	    // The config value is a '|'-separated list of 'level,seat' pairs. For example, '10,1|20,2'
	    // maps seat 1 to level 10 and seat 2 to level 20. An empty or null value leaves the table
	    // empty.
	    var str = DataTableManager.Get<ConfigSystemParams>().Dict["jinengjiesuo"].Value;
	    if (!string.IsNullOrEmpty(str))
	    {
	        var arr = str.Split('|');
	        foreach (string vo in arr)
	        {
	            // Empty pieces, such as the one after a trailing '|', are skipped. A piece without
	            // a comma, or with non-numeric text, throws from the index or from int.Parse and
	            // stops Start here.
	            if (string.IsNullOrEmpty(vo)) continue;
	            var vos = vo.Split(',');
	            var lv = int.Parse(vos[0]);
	            var seat = int.Parse(vos[1]);
                // When a seat appears twice, the first level listed is kept. skilIIsVaild later
                // indexes this table by seat, so a seat missing from the config throws there.
                if (!seat_dic.ContainsKey(seat))
                    seat_dic.Add(seat, lv);
            }
        }

		//init key
		initKeySetting();
	}
	
	/// <summary>
	/// The handlers run in this order and share bComboState. A combo handler that fires on key down
	/// therefore sets the flag before a single-key handler on the same main key sees that key's
	/// release.
	/// </summary>
	void Update()
	{
	    //技能按键和快捷键开关(聊天输入框时关闭)
	    if (!bShortCutValid)
	        return;
        
        // Only the object that is the local player's own processes input; instances on any other
        // object do nothing.
        if (GameSystem.Instance.PlayerSelf != gameObject)
			return;

		// Skill slots run first. Their single-key branches act on key down, so a combo registered
		// later in this same frame cannot stop a press that has already been handled.
		processSkill1();
		processSkill2();
		processSkill3();
		processSkill4();
		processSkill5();
		processSkill6();

		// Panel and toggle handlers follow. In single-key mode each one acts on key up, when any
		// combo that shares its main key has already set bComboState on the earlier key-down
		// frame.
		processQuickLiquid();
		processPack();
		processHorse();
		processFriend();
		processTask();
	    processJiaoYiSuo();
        processWelfare();
        processActivitySchedule();
	    processShopRecharge();
        processChat();
	    processRoleInfo();
        processSmithy();
        processSkill();
	    processGuild();
        processPaiHangBang();
	    processSystemSetting();
	    processMaster();
	    processTeamUI();
	    processMap();
	    processAutoFight();
	    processFollow();
	    processBossKey();

	    // Cleared only when no key is held and none went down this frame. Example: LeftShift+G
	    // sets the flag in processAutoFight when G goes down. When G is released, processGuild
	    // still sees the flag and skips its G action, and only afterwards, here, is the flag
	    // cleared, provided Shift is released too.
	    if (bComboState && !Input.anyKeyDown)
	    {
	        if (!Input.anyKey)
	        {
	            bComboState = false;
	        }
	    }
    }

	/// <summary>
	/// Called from Start after the seat table is built. Every binding is first blanked, then
	/// checkKeyValue fills it from PlayerPrefs, or from the default given below, writing any
	/// missing default back.
	/// </summary>
	void initKeySetting()
	{
		skillKey1.comboKeyCode = KeyCode.None;
		skillKey1.mainKeyCode = KeyCode.None;
		skillKey2.comboKeyCode = KeyCode.None;
		skillKey2.mainKeyCode = KeyCode.None;
		skillKey3.comboKeyCode = KeyCode.None;
		skillKey3.mainKeyCode = KeyCode.None;
		skillKey4.comboKeyCode = KeyCode.None;
		skillKey4.mainKeyCode = KeyCode.None;
		skillKey5.comboKeyCode = KeyCode.None;
		skillKey5.mainKeyCode = KeyCode.None;
        skillKey6.comboKeyCode = KeyCode.None;
        skillKey6.mainKeyCode = KeyCode.None;

        funcKey1.comboKeyCode = KeyCode.None;
		funcKey1.mainKeyCode = KeyCode.None;
		funcKey2.comboKeyCode = KeyCode.None;
		funcKey2.mainKeyCode = KeyCode.None;
		funcKey3.comboKeyCode = KeyCode.None;
		funcKey3.mainKeyCode = KeyCode.None;
		funcKey4.comboKeyCode = KeyCode.None;
		funcKey4.mainKeyCode = KeyCode.None;
		funcKey5.comboKeyCode = KeyCode.None;
		funcKey5.mainKeyCode = KeyCode.None;
		funcKey6.comboKeyCode = KeyCode.None;
		funcKey6.mainKeyCode = KeyCode.None;
		funcKey7.comboKeyCode = KeyCode.None;
		funcKey7.mainKeyCode = KeyCode.None;
		funcKey8.comboKeyCode = KeyCode.None;
		funcKey8.mainKeyCode = KeyCode.None;
		funcKey9.comboKeyCode = KeyCode.None;
		funcKey9.mainKeyCode = KeyCode.None;
		funcKey10.comboKeyCode = KeyCode.None;
		funcKey10.mainKeyCode = KeyCode.None;
		funcKey11.comboKeyCode = KeyCode.None;
		funcKey11.mainKeyCode = KeyCode.None;
		funcKey12.comboKeyCode = KeyCode.None;
		funcKey12.mainKeyCode = KeyCode.None;
		funcKey13.comboKeyCode = KeyCode.None;
		funcKey13.mainKeyCode = KeyCode.None;
		funcKey14.comboKeyCode = KeyCode.None;
		funcKey14.mainKeyCode = KeyCode.None;
		funcKey15.comboKeyCode = KeyCode.None;
		funcKey15.mainKeyCode = KeyCode.None;
		funcKey16.comboKeyCode = KeyCode.None;
		funcKey16.mainKeyCode = KeyCode.None;
		funcKey17.comboKeyCode = KeyCode.None;
		funcKey17.mainKeyCode = KeyCode.None;
		funcKey18.comboKeyCode = KeyCode.None;
		funcKey18.mainKeyCode = KeyCode.None;

        funcKey19.comboKeyCode = KeyCode.None;
        funcKey19.mainKeyCode = KeyCode.None;
        funcKey20.comboKeyCode = KeyCode.None;
        funcKey20.mainKeyCode = KeyCode.None;
        funcKey21.comboKeyCode = KeyCode.None;
        funcKey21.mainKeyCode = KeyCode.None;
	    funcKey22.comboKeyCode = KeyCode.None;
	    funcKey22.mainKeyCode = KeyCode.None;

		//skill panel key
		checkKeyValue(out skillKey1, "skillToggleBtn1", KeyCode.None, KeyCode.Alpha1);
		// Skill slots default to the number-row keys Alpha1 to Alpha6 with no combo key. They
		// therefore take the single-key path: cast on press, cancel on release.
		checkKeyValue(out skillKey2, "skillToggleBtn2", KeyCode.None, KeyCode.Alpha2);
		checkKeyValue(out skillKey3, "skillToggleBtn3", KeyCode.None, KeyCode.Alpha3);
		checkKeyValue(out skillKey4, "skillToggleBtn4", KeyCode.None, KeyCode.Alpha4);
		checkKeyValue(out skillKey5, "skillToggleBtn5", KeyCode.None, KeyCode.Alpha5);
        checkKeyValue(out skillKey6, "skillToggleBtn6", KeyCode.None, KeyCode.Alpha6);

        //func panel key
        checkKeyValue(out funcKey1, "funcToggleBtn1", KeyCode.None, KeyCode.BackQuote);
		// Panel defaults are single keys with KeyCode.None as the combo key, so each one toggles
		// its panel when the key is released.
		checkKeyValue(out funcKey2, "funcToggleBtn2", KeyCode.None, KeyCode.B);
		checkKeyValue(out funcKey3, "funcToggleBtn3", KeyCode.None, KeyCode.Z);
		checkKeyValue(out funcKey4, "funcToggleBtn4", KeyCode.None, KeyCode.O);
		checkKeyValue(out funcKey5, "funcToggleBtn5", KeyCode.None, KeyCode.L);
		checkKeyValue(out funcKey6, "funcToggleBtn6", KeyCode.None, KeyCode.Y);
		checkKeyValue(out funcKey7, "funcToggleBtn7", KeyCode.None, KeyCode.I);
		checkKeyValue(out funcKey8, "funcToggleBtn8", KeyCode.None, KeyCode.H);
		checkKeyValue(out funcKey9, "funcToggleBtn9", KeyCode.None, KeyCode.N);
		checkKeyValue(out funcKey10, "funcToggleBtn10", KeyCode.None, KeyCode.X);
		checkKeyValue(out funcKey11, "funcToggleBtn11", KeyCode.None, KeyCode.C);
		checkKeyValue(out funcKey12, "funcToggleBtn12", KeyCode.None, KeyCode.V);
		checkKeyValue(out funcKey13, "funcToggleBtn13", KeyCode.None, KeyCode.K);
		checkKeyValue(out funcKey14, "funcToggleBtn14", KeyCode.None, KeyCode.G);
		checkKeyValue(out funcKey15, "funcToggleBtn15", KeyCode.None, KeyCode.R);
		checkKeyValue(out funcKey16, "funcToggleBtn16", KeyCode.None, KeyCode.J);
		checkKeyValue(out funcKey17, "funcToggleBtn17", KeyCode.None, KeyCode.Slash);
		checkKeyValue(out funcKey18, "funcToggleBtn18", KeyCode.None, KeyCode.T);
		checkKeyValue(out funcKey19, "funcToggleBtn19", KeyCode.None, KeyCode.M);

        // The last three defaults are two-key combos. LeftShift+G shares G with funcKey14 and
        // LeftCommand+H shares H with funcKey8. bComboState stops those single-key panels from
        // toggling as well when the combo is used.
        checkKeyValue(out funcKey20, "funcToggleBtn20", KeyCode.LeftShift, KeyCode.G);
        checkKeyValue(out funcKey21, "funcToggleBtn21", KeyCode.LeftShift, KeyCode.F);
	    checkKeyValue(out funcKey22, "funcToggleBtn22", KeyCode.LeftCommand, KeyCode.H);

		// Writes the defaults seeded above to disk, so later runs read them back instead of
		// writing them again.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Resolves the combo key and the main key independently: a stored value wins, otherwise the
	/// default is used and written back. Example: on a first run for funcToggleBtn20 neither key
	/// exists, so (int)LeftShift and (int)G are stored and returned. Once stored, the defaults are
	/// ignored. All callers here use the default suffixes.
	/// </summary>
	void checkKeyValue(out sFuncType funcType, string strName, KeyCode originComboKeyCode, KeyCode originMainKeyCode, string strComboKeySuffix = comboKeySuffix, string strMainKeySuffix = mainKeySuffix)
	{
		// An out parameter must be fully assigned on every path, so both fields start as None
		// before the branches below fill them.
		funcType.comboKeyCode = KeyCode.None;
		funcType.mainKeyCode = KeyCode.None;

		// No stored combo key: the default is used and saved. The main key is then resolved on its
		// own.
		if (false == PlayerPrefs.HasKey(strName + strComboKeySuffix))
		{
			funcType.comboKeyCode = originComboKeyCode;
			PlayerPrefs.SetInt(strName + strComboKeySuffix, (int)originComboKeyCode);

			// The main key is checked separately, so a stored main key survives even when the
			// combo entry was missing.
			if (false == PlayerPrefs.HasKey(strName + strMainKeySuffix))
			{
				funcType.mainKeyCode = originMainKeyCode;
				PlayerPrefs.SetInt(strName + strMainKeySuffix, (int)originMainKeyCode);
			}
			else
			{
				// Stored ints are cast directly back to KeyCode.
				funcType.mainKeyCode = (KeyCode)PlayerPrefs.GetInt(strName + strMainKeySuffix);
			}
		}
		else
		{
			// A stored combo key is used as is, including a stored KeyCode.None, which puts the
			// binding on the single-key path.
			funcType.comboKeyCode = (KeyCode)PlayerPrefs.GetInt(strName + strComboKeySuffix);

			// A missing main key falls back to the default and is saved, while the stored combo
			// key stays.
			if (false == PlayerPrefs.HasKey(strName + strMainKeySuffix))
			{
				funcType.mainKeyCode = originMainKeyCode;
				PlayerPrefs.SetInt(strName + strMainKeySuffix, (int)originMainKeyCode);
			}
			else
			{
				funcType.mainKeyCode = (KeyCode)PlayerPrefs.GetInt(strName + strMainKeySuffix);
			}
		}
	}

	/// <summary>
	/// Combo mode: holding the combo key while the main key goes down pushes the skill, and
	/// releasing either key breaks it; both set bComboState. Single-key mode: a press pushes and a
	/// release breaks, but only while no combo is in progress. Only the push goes through
	/// skilIIsVaild, so a release sends BreakSkill even when the press was refused.
	/// </summary>
	void processSkill1()
	{
		//check skill1 key
		if (skillKey1.comboKeyCode != KeyCode.None)//if use combo key
		{
			// If both keys are None, for example after updateSameKey, neither branch does
			// anything, so the slot is disabled.
			if (skillKey1.mainKeyCode != KeyCode.None)//check vaild main key
			{
				//key down
				if (Input.GetKey(skillKey1.comboKeyCode) && Input.GetKeyDown(skillKey1.mainKeyCode))
				{
                    // Set before the validity check, so the keys count as a combo even when the
                    // cast is refused with a hint.
                    bComboState = true;
                    // skilIIsVaild can refuse the cast and show a hint, for example while a panel
                    // is open, an InputField has focus or the seat is still locked.
                    if (skilIIsVaild(skill1Cell.seat, skill1Cell.SkillFullId))
				        GameSkillSystem.Instance.PushSkill(GameSystem.Instance.PlayerSelf, skill1Cell.Category);
				}
				//key up
				else if (Input.GetKeyUp(skillKey1.comboKeyCode) || Input.GetKeyUp(skillKey1.mainKeyCode))
				{
                    // Setting the flag on release as well keeps the single-key handler for the
                    // same main key from treating this release as its own.
                    bComboState = true;
				    GameSkillSystem.Instance.BreakSkill(GameSystem.Instance.PlayerSelf, skill1Cell.Category);
				}
				else
				{
				}
			}
		}
		else//if use single main key
		{
			// Single-key path, taken when no combo key is bound.
			if (skillKey1.mainKeyCode != KeyCode.None)//check vaild main key
			{
				//key down
                if (Input.GetKeyDown(skillKey1.mainKeyCode) && bComboState== false)
				{
                    // A key-down that arrives while a combo is still held is ignored until every
                    // key has been released.
                    if (skilIIsVaild(skill1Cell.seat, skill1Cell.SkillFullId))
                        GameSkillSystem.Instance.PushSkill(GameSystem.Instance.PlayerSelf, skill1Cell.Category);
				}
				//key up
                else if (Input.GetKeyUp(skillKey1.mainKeyCode) && bComboState== false)
				{
				    // BreakSkill goes out on every release with no validity check, even if the
				    // matching press never pushed a skill.
				    GameSkillSystem.Instance.BreakSkill(GameSystem.Instance.PlayerSelf, skill1Cell.Category);
				}
				else
				{
				}
			}
		}
	}

	/// <summary>
	/// Follows the same scheme as processSkill1, using skillKey2 and skill2Cell.
	/// </summary>
	void processSkill2()
	{
		if (skillKey2.comboKeyCode != KeyCode.None)//if use combo key
		{
			if (skillKey2.mainKeyCode != KeyCode.None)//check vaild main key
			{
				//key down
				if (Input.GetKey(skillKey2.comboKeyCode) && Input.GetKeyDown(skillKey2.mainKeyCode))
				{
                    bComboState = true;
                    // The cell's seat selects the unlock level from seat_dic, and SkillFullId is
                    // the id looked up in the skill table.
                    if (skilIIsVaild(skill2Cell.seat, skill2Cell.SkillFullId))
				        GameSkillSystem.Instance.PushSkill(GameSystem.Instance.PlayerSelf, skill2Cell.Category);
				}
				//key up
				else if (Input.GetKeyUp(skillKey2.comboKeyCode) || Input.GetKeyUp(skillKey2.mainKeyCode))
				{
                    bComboState = true;
                    // Cancels through the same Category that the push used.
                    GameSkillSystem.Instance.BreakSkill(GameSystem.Instance.PlayerSelf,skill2Cell.Category);
				}
				else
				{
				}
			}
		}
		else//if use single main key
		{
			if (skillKey2.mainKeyCode != KeyCode.None)//check vaild mian key
			{
				//key down
				if (Input.GetKeyDown(skillKey2.mainKeyCode) && bComboState == false)
				{
                    if (skilIIsVaild(skill2Cell.seat, skill2Cell.SkillFullId))
                        GameSkillSystem.Instance.PushSkill(GameSystem.Instance.PlayerSelf, skill2Cell.Category);
				}
				//key up
                else if (Input.GetKeyUp(skillKey2.mainKeyCode) && bComboState == false)
				{
                    GameSkillSystem.Instance.BreakSkill(GameSystem.Instance.PlayerSelf, skill2Cell.Category);
				}
				else
				{
				}
			}
		}
	}

	/// <summary>
	/// Follows the same scheme as processSkill1, using skillKey3 and skill3Cell.
	/// </summary>
	void processSkill3()
	{
		if (skillKey3.comboKeyCode != KeyCode.None)//if use combo key
		{
			if (skillKey3.mainKeyCode != KeyCode.None)//check vaild main key
			{
				//key down
				if (Input.GetKey(skillKey3.comboKeyCode) && Input.GetKeyDown(skillKey3.mainKeyCode))
				{
                    bComboState = true;
                    if (skilIIsVaild(skill3Cell.seat, skill3Cell.SkillFullId))
				        GameSkillSystem.Instance.PushSkill(GameSystem.Instance.PlayerSelf, skill3Cell.Category);
				}
				//key up
				else if (Input.GetKeyUp(skillKey3.comboKeyCode) || Input.GetKeyUp(skillKey3.mainKeyCode))
				{
                    bComboState = true;
                    GameSkillSystem.Instance.BreakSkill(GameSystem.Instance.PlayerSelf,skill3Cell.Category);
				}
				else
				{
				}
			}
		}
		else//if use single main key
		{
			if (skillKey3.mainKeyCode != KeyCode.None)//check vaild main key
			{
				//key down
                if (Input.GetKeyDown(skillKey3.mainKeyCode) && bComboState == false)
				{
                    if (skilIIsVaild(skill3Cell.seat, skill3Cell.SkillFullId))
                        GameSkillSystem.Instance.PushSkill(GameSystem.Instance.PlayerSelf, skill3Cell.Category);
				}
				//key up
                else if (Input.GetKeyUp(skillKey3.mainKeyCode) && bComboState == false)
				{
				    GameSkillSystem.Instance.BreakSkill(GameSystem.Instance.PlayerSelf, skill3Cell.Category);
				}
				else
				{
				}
			}
		}
	}

	/// <summary>
	/// Follows the same scheme as processSkill1, using skillKey4 and skill4Cell.
	/// </summary>
	void processSkill4()
	{
		if (skillKey4.comboKeyCode != KeyCode.None)//if use combo key
		{
			if (skillKey4.mainKeyCode != KeyCode.None)//check vaild main key
			{
				//key down
				if (Input.GetKey(skillKey4.comboKeyCode) && Input.GetKeyDown(skillKey4.mainKeyCode))
				{
                    bComboState = true;
                    if (skilIIsVaild(skill4Cell.seat, skill4Cell.SkillFullId))
				        GameSkillSystem.Instance.PushSkill(GameSystem.Instance.PlayerSelf, skill4Cell.Category);
				}
				//key up
				else if (Input.GetKeyUp(skillKey4.comboKeyCode) || Input.GetKeyUp(skillKey4.mainKeyCode))
				{
                    bComboState = true;
                    GameSkillSystem.Instance.BreakSkill(GameSystem.Instance.PlayerSelf,skill4Cell.Category);
				}
				else
				{
				}
			}
		}
		else//if use single main key
		{
			if (skillKey4.mainKeyCode != KeyCode.None)//check vaild main key
			{
				//key down
                if (Input.GetKeyDown(skillKey4.mainKeyCode) && bComboState == false)
				{
                    if (skilIIsVaild(skill4Cell.seat, skill4Cell.SkillFullId))
                        GameSkillSystem.Instance.PushSkill(GameSystem.Instance.PlayerSelf, skill4Cell.Category);
				}
				//key up
                else if (Input.GetKeyUp(skillKey4.mainKeyCode) && bComboState == false)
				{
				    GameSkillSystem.Instance.BreakSkill(GameSystem.Instance.PlayerSelf, skill4Cell.Category);
				}
				else
				{
				}
			}
		}
	}

	/// <summary>
	/// Follows the same scheme as processSkill1, using skillKey5 and skill5Cell.
	/// </summary>
	void processSkill5()
	{
		if (skillKey5.comboKeyCode != KeyCode.None)//if use combo key
		{
			if (skillKey5.mainKeyCode != KeyCode.None)//check vaild main key
			{
				//key down
				if (Input.GetKey(skillKey5.comboKeyCode) && Input.GetKeyDown(skillKey5.mainKeyCode))
				{
                    bComboState = true;
                    if (skilIIsVaild(skill5Cell.seat, skill5Cell.SkillFullId))
				        GameSkillSystem.Instance.PushSkill(GameSystem.Instance.PlayerSelf, skill5Cell.Category);
				}
				//key up
				else if (Input.GetKeyUp(skillKey5.comboKeyCode) || Input.GetKeyUp(skillKey5.mainKeyCode))
				{
                    bComboState = true;
                    GameSkillSystem.Instance.BreakSkill(GameSystem.Instance.PlayerSelf,skill5Cell.Category);
				}
				else
				{
				}
			}
		}
		else//if use single main key
		{
			if (skillKey5.mainKeyCode != KeyCode.None)//check vaild main key
			{
				//key down
                if (Input.GetKeyDown(skillKey5.mainKeyCode) && bComboState == false)
				{
                    if (skilIIsVaild(skill5Cell.seat, skill5Cell.SkillFullId))
                        GameSkillSystem.Instance.PushSkill(GameSystem.Instance.PlayerSelf, skill5Cell.Category);
				}
				//key up
                else if (Input.GetKeyUp(skillKey5.mainKeyCode) && bComboState == false)
				{
				    GameSkillSystem.Instance.BreakSkill(GameSystem.Instance.PlayerSelf, skill5Cell.Category);
				}
				else
				{
				}
			}
		}
    }

    /// <summary>
    /// This slot has no skill cell. In combo mode it only sets bComboState, and it also logs on
    /// press. In single-key mode no branch takes any action.
    /// </summary>
    void processSkill6()
    {
        if (skillKey6.comboKeyCode != KeyCode.None)//if use combo key
        {
            if (skillKey6.mainKeyCode != KeyCode.None)//check vaild main key
            {
                //key down
                if (Input.GetKey(skillKey6.comboKeyCode) && Input.GetKeyDown(skillKey6.mainKeyCode))
                {
                    // Still marks the combo so that other single-key handlers ignore these keys.
                    bComboState = true;
                    NKDebugTool.Log("这没设置按键你能走进来666");
                }
                //key up
                else if (Input.GetKeyUp(skillKey6.comboKeyCode) || Input.GetKeyUp(skillKey6.mainKeyCode))
                {
                    bComboState = true;
                }
                else
                {
                }
            }
        }
        else//if use single main key
        {
            if (skillKey6.mainKeyCode != KeyCode.None)//check vaild main key
            {
                //key down
                if (Input.GetKeyDown(skillKey6.mainKeyCode) && bComboState == false)
                {
                }
                //key up
                else if (Input.GetKeyUp(skillKey6.mainKeyCode) && bComboState == false)
                {
                }
                else
                {
                }
            }
        }
    }

    /// <summary>
    /// Every panel handler has this shape. In combo mode it acts on main-key down while the combo
    /// key is held; in single-key mode it acts on main-key up if no combo is in progress. It pushes
    /// a new context when the view is closed and pops the view when it is open.
    /// </summary>
    void processQuickLiquid()
	{
		if (funcKey1.comboKeyCode != KeyCode.None)//if use combo key
		{
			if (funcKey1.mainKeyCode != KeyCode.None)//check vaild main key
			{
				//key down
				if (Input.GetKey(funcKey1.comboKeyCode) && Input.GetKeyDown(funcKey1.mainKeyCode))
				{
					bComboState = true;
                    // The click sound plays before isVaildShortCutKey is checked, so it also plays
                    // when the toggle is refused.
                    GlobalMethod.PlayUISound("ui_1", "ui");
                    if (!UISystem.IsUIOpen(UIType.QuickLiquidView))
				    {
                        // Opening is allowed only when the UI stack is empty and no InputField has
                        // focus.
                        if (isVaildShortCutKey(UIType.QuickLiquidView))
					        UISystem.Push(new QuickLiquidContext());
				    }
				    else
				    {
                        // Closing is allowed only when this view is the top context. A view that
                        // is open but covered by another view stays open.
                        if (isVaildShortCutKey(UIType.QuickLiquidView))
				            UISystem.Pop(UIType.QuickLiquidView);
				    }
				}
			}
		}
		else//if use single main key
		{
			if (funcKey1.mainKeyCode != KeyCode.None)//check vaild main key
			{
				//key up
				if (Input.GetKeyUp(funcKey1.mainKeyCode) && bComboState == false)
				{
                    GlobalMethod.PlayUISound("ui_1", "ui");
                    if (!UISystem.IsUIOpen(UIType.QuickLiquidView))
				    {
                        if (isVaildShortCutKey(UIType.QuickLiquidView))
					        UISystem.Push(new QuickLiquidContext());
				    }
				    else
				    {
                        if (isVaildShortCutKey(UIType.QuickLiquidView))
                            UISystem.Pop(UIType.QuickLiquidView);
				    }
				}
			}
		}
	}

	/// <summary>
	/// Toggles the pack view, which always opens in PackState.Pack.
	/// </summary>
	void processPack()
	{
		if (funcKey2.comboKeyCode != KeyCode.None)//if use combo key
		{
			if (funcKey2.mainKeyCode != KeyCode.None)//check vaild main key
			{
				//key down
				if (Input.GetKey(funcKey2.comboKeyCode) && Input.GetKeyDown(funcKey2.mainKeyCode))
				{
					bComboState = true;
                    GlobalMethod.PlayUISound("ui_1", "ui");
				    if (!UISystem.IsUIOpen(UIType.PackView))
				    {
				        // A refused open does nothing beyond the sound that has already played.
				        if (isVaildShortCutKey(UIType.PackView))
					        UISystem.Push(new PackContext(PackState.Pack));
				    }
				    else
				    {
				        if (isVaildShortCutKey(UIType.PackView))
				            UISystem.Pop(UIType.PackView);
				    }
				}
			}
		}
		else//if use single main key
		{
			if (funcKey2.mainKeyCode != KeyCode.None)//check vaild main key
			{
				//key up
				if (Input.GetKeyUp(funcKey2.mainKeyCode) && bComboState == false)
				{
                    GlobalMethod.PlayUISound("ui_1", "ui");
                    if (!UISystem.IsUIOpen(UIType.PackView))
				    {
                        if (isVaildShortCutKey(UIType.PackView))
					        UISystem.Push(new PackContext(PackState.Pack));
				    }
				    else
				    {
                        if (isVaildShortCutKey(UIType.PackView))
				            UISystem.Pop(UIType.PackView);
				    }
				}
			}
		}
	}

	/// <summary>
	/// Toggles the horse view, gated by an unlock lookup in ConfigSystemBegin. When the system is
	/// locked, a hint is shown instead and no sound plays.
	/// </summary>
	void processHorse()
	{
		if (funcKey3.comboKeyCode != KeyCode.None)//if use combo key
		{
			if (funcKey3.mainKeyCode != KeyCode.None)//check vaild main key
			{
				//key down
				if (Input.GetKey(funcKey3.comboKeyCode) && Input.GetKeyDown(funcKey3.mainKeyCode))
				{
					bComboState = true;
				    // The sound and toggle happen only inside this branch, unlike the ungated
				    // panels, which play the sound unconditionally.
				    if (DataTableManager.Get<ConfigSystemBegin>().IsOpenSystemByName("坐骑"))
				    {
				        GlobalMethod.PlayUISound("ui_1", "ui");
				        if (!UISystem.IsUIOpen(UIType.HouseView))
				        {
				            // HouseContext is always created with 0.
				            if (isVaildShortCutKey(UIType.HouseView))
				                UISystem.Push(new HouseContext(0));
				        }
				        else
				        {
				            if (isVaildShortCutKey(UIType.HouseView))
				                UISystem.Pop(UIType.HouseView);
				        }
				    }
				    else
				    {
				        // The locked hint is shown under the same conditions as opening or closing
				        // the view: nothing else on the UI stack, or HouseView on top, and no
				        // InputField focused.
				        if (isVaildShortCutKey(UIType.HouseView))
				            HintMsgView.Hint(GameGlobal.GetLang("功能未解锁!"));
				    }
				}
			}
		}
		else//if use single main key
		{
			if (funcKey3.mainKeyCode != KeyCode.None)//check vaild main key
			{
				//key up
				if (Input.GetKeyUp(funcKey3.mainKeyCode) && bComboState == false)
				{
				    // Same unlock gate as the combo path above, for the single-key release.
				    if (DataTableManager.Get<ConfigSystemBegin>().IsOpenSystemByName(GameGlobal.GetLang("坐骑")))
				    {
				        GlobalMethod.PlayUISound("ui_1", "ui");
				        if (!UISystem.IsUIOpen(UIType.HouseView))
				        {
				            if (isVaildShortCutKey(UIType.HouseView))
				                UISystem.Push(new HouseContext(0));
				        }
				        else
				        {
				            if (isVaildShortCutKey(UIType.HouseView))
				                UISystem.Pop(UIType.HouseView);
				        }
				    }
				    else
				    {
                        if (isVaildShortCutKey(UIType.HouseView))
				            HintMsgView.Hint(GameGlobal.GetLang("功能未解锁!"));
				    }
				}
			}
		}
	}

	/// <summary>
	/// Toggles the friend view with the shared panel scheme. No unlock check is made.
	/// </summary>
	void processFriend()
	{
		if (funcKey4.comboKeyCode != KeyCode.None)//if use combo key
		{
			if (funcKey4.mainKeyCode != KeyCode.None)//check vaild mian key
			{
				//key down
				if (Input.GetKey(funcKey4.comboKeyCode) && Input.GetKeyDown(funcKey4.mainKeyCode))
				{
					bComboState = true;
                    GlobalMethod.PlayUISound("ui_1", "ui");
					if (!UISystem.IsUIOpen(UIType.FriendView))
					{
                        if (isVaildShortCutKey(UIType.FriendView))
					        UISystem.Push(new FriendContext());
					}
					else
					{
                        if (isVaildShortCutKey(UIType.FriendView))
					        UISystem.Pop(UIType.FriendView);
					}
				}
			}
		}
		else//if use single main key
		{
			if (funcKey4.mainKeyCode != KeyCode.None)//check vaild main key
			{
				//key up
				if (Input.GetKeyUp(funcKey4.mainKeyCode) && bComboState == false)
				{
                    GlobalMethod.PlayUISound("ui_1", "ui");
                    if (!UISystem.IsUIOpen(UIType.FriendView))
					{
                        if (isVaildShortCutKey(UIType.FriendView))
                            UISystem.Push(new FriendContext());
					}
					else
					{
                        if (isVaildShortCutKey(UIType.FriendView))
					        UISystem.Pop(UIType.FriendView);
					}
				}
			}
		}
	}

	/// <summary>
	/// Toggles the task view with the shared panel scheme.
	/// </summary>
	void processTask()
	{
		if (funcKey5.comboKeyCode != KeyCode.None)//if use combo key
		{
			if (funcKey5.mainKeyCode != KeyCode.None)//check vaild main key
			{
				//key down
				if (Input.GetKey(funcKey5.comboKeyCode) && Input.GetKeyDown(funcKey5.mainKeyCode))
				{
					bComboState = true;
                    GlobalMethod.PlayUISound("ui_1", "ui");
                    if (!UISystem.IsUIOpen(UIType.TaskView))
					{
                        if (isVaildShortCutKey(UIType.TaskView))
					        UISystem.Push(new TaskViewContext());
					}
					else
					{
                        if (isVaildShortCutKey(UIType.TaskView))
					        UISystem.Pop(UIType.TaskView);
					}
				}
			}
		}
		else//if use single main key
		{
			if (funcKey5.mainKeyCode != KeyCode.None)//check vaild main key
			{
				//key up
				if (Input.GetKeyUp(funcKey5.mainKeyCode) && bComboState == false)
				{
                    GlobalMethod.PlayUISound("ui_1", "ui");
                    if (!UISystem.IsUIOpen(UIType.TaskView))
					{
                        if (isVaildShortCutKey(UIType.TaskView))
					        UISystem.Push(new TaskViewContext());
					}
					else
					{
                        if (isVaildShortCutKey(UIType.TaskView))
					        UISystem.Pop(UIType.TaskView);
					}
				}
			}
		}
	}

    /// <summary>
    /// Toggles the JiaoYiSuo view, which always opens with a context built from false.
    /// </summary>
    void processJiaoYiSuo()
    {
        if (funcKey6.comboKeyCode != KeyCode.None)//if use combo key
        {
            if (funcKey6.mainKeyCode != KeyCode.None)//check vaild main key
            {
                //key down
                if (Input.GetKey(funcKey6.comboKeyCode) && Input.GetKeyDown(funcKey6.mainKeyCode))
                {
                    bComboState = true;
                    GlobalMethod.PlayUISound("ui_1", "ui");
                    if (!UISystem.IsUIOpen(UIType.JiaoYiSuoView))
                    {
                        if (isVaildShortCutKey(UIType.JiaoYiSuoView))
                            UISystem.Push(new JiaoYiSuoContext(false));
                    }
                    else
                    {
                        if (isVaildShortCutKey(UIType.JiaoYiSuoView))
                            UISystem.Pop(UIType.JiaoYiSuoView);
                    }
                }
            }
        }
        else//if use single main key
        {
            if (funcKey6.mainKeyCode != KeyCode.None)//check vaild main key
            {
                //key up
                if (Input.GetKeyUp(funcKey6.mainKeyCode) && bComboState == false)
                {
                    GlobalMethod.PlayUISound("ui_1", "ui");
                    if (!UISystem.IsUIOpen(UIType.JiaoYiSuoView))
                    {
                        if (isVaildShortCutKey(UIType.JiaoYiSuoView))
                            UISystem.Push(new JiaoYiSuoContext(false));
                    }
                    else
                    {
                        if (isVaildShortCutKey(UIType.JiaoYiSuoView))
                            UISystem.Pop(UIType.JiaoYiSuoView);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Toggles the welfare view, which opens in WelfareMode.MonthCard with a second argument of 1.
    /// </summary>
    void processWelfare()
	{
		if (funcKey7.comboKeyCode != KeyCode.None)//if use combo key
		{
			if (funcKey7.mainKeyCode != KeyCode.None)//check vaild main key
			{
				//key down
				if (Input.GetKey(funcKey7.comboKeyCode) && Input.GetKeyDown(funcKey7.mainKeyCode))
				{
					bComboState = true;
                    GlobalMethod.PlayUISound("ui_1", "ui");
				    if (!UISystem.IsUIOpen(UIType.WelfareView))
				    {
				        if (isVaildShortCutKey(UIType.WelfareView))
				            UISystem.Push(new WelfareContext(new WelfareData(WelfareMode.MonthCard, 1)));
				    }
				    else
				    {
				        if (isVaildShortCutKey(UIType.WelfareView))
				            UISystem.Pop(UIType.WelfareView);
				    }
				}
			}
		}
		else//if use single main key
		{
			if (funcKey7.mainKeyCode != KeyCode.None)//check vaild main key
			{
				//key up
				if (Input.GetKeyUp(funcKey7.mainKeyCode) && bComboState == false)
				{
                    GlobalMethod.PlayUISound("ui_1", "ui");
                    if (!UISystem.IsUIOpen(UIType.WelfareView))
				    {
                        if (isVaildShortCutKey(UIType.WelfareView))
				            UISystem.Push(new WelfareContext(new WelfareData(WelfareMode.MonthCard, 1)));
				    }
				    else
				    {
				        if (isVaildShortCutKey(UIType.WelfareView))
				            UISystem.Pop(UIType.WelfareView);
				    }
				}
			}
		}
	}

    /// <summary>
    /// Toggles the activity schedule view, which opens with -1. With the defaults, its H key is
    /// also the main key of funcKey22, so bComboState keeps LeftCommand+H from opening this view.
    /// </summary>
    void processActivitySchedule()
    {
        if (funcKey8.comboKeyCode != KeyCode.None)//if use combo key
        {
            if (funcKey8.mainKeyCode != KeyCode.None)//check vaild mian key
            {
                //key down
                if (Input.GetKey(funcKey8.comboKeyCode) && Input.GetKeyDown(funcKey8.mainKeyCode))
                {
                    bComboState = true;
                    GlobalMethod.PlayUISound("ui_1", "ui");
                    if (!UISystem.IsUIOpen(UIType.ActivityScheduleView))
                    {
                        if (isVaildShortCutKey(UIType.ActivityScheduleView))
                            UISystem.Push(new ActivityScheduleContext(-1));
                    }
                    else
                    {
                        if (isVaildShortCutKey(UIType.ActivityScheduleView))
                            UISystem.Pop(UIType.ActivityScheduleView);
                    }
                }
            }
        }
        else//if use single main key
        {
            if (funcKey8.mainKeyCode != KeyCode.None)//check vaild main key
            {
                //key up
                if (Input.GetKeyUp(funcKey8.mainKeyCode) && bComboState == false)
                {
                    GlobalMethod.PlayUISound("ui_1", "ui");
                    if (!UISystem.IsUIOpen(UIType.ActivityScheduleView))
                    {
                        if (isVaildShortCutKey(UIType.ActivityScheduleView))
                            UISystem.Push(new ActivityScheduleContext(-1));
                    }
                    else
                    {
                        if (isVaildShortCutKey(UIType.ActivityScheduleView))
                            UISystem.Pop(UIType.ActivityScheduleView);
                    }
                }
            }
        }
    }

	/// <summary>
	/// Toggles the shop recharge view, which opens on ShopTabType.diamond with 0 as the second
	/// argument.
	/// </summary>
	void processShopRecharge()
	{
		if (funcKey9.comboKeyCode != KeyCode.None)//if use combo key
		{
			if (funcKey9.mainKeyCode != KeyCode.None)//check vaild main key
			{
				//key down
				if (Input.GetKey(funcKey9.comboKeyCode) && Input.GetKeyDown(funcKey9.mainKeyCode))
				{
					bComboState = true;
                    GlobalMethod.PlayUISound("ui_1", "ui");
                    if (!UISystem.IsUIOpen(UIType.ShopRechargeView))
				    {
				        if (isVaildShortCutKey(UIType.ShopRechargeView))
					        UISystem.Push(new ShopRechargeContext(ShopTabType.diamond, 0));
				    }
				    else
				    {
				        if (isVaildShortCutKey(UIType.ShopRechargeView))
				            UISystem.Pop(UIType.ShopRechargeView);
				    }
				}
			}
		}
		else//if use single main key
		{
			if (funcKey9.mainKeyCode != KeyCode.None)//check vaild main key
			{
				//key up
				if (Input.GetKeyUp(funcKey9.mainKeyCode) && bComboState == false)
				{
                    GlobalMethod.PlayUISound("ui_1", "ui");
                    if (!UISystem.IsUIOpen(UIType.ShopRechargeView))
				    {
                        if (isVaildShortCutKey(UIType.ShopRechargeView))
					        UISystem.Push(new ShopRechargeContext(ShopTabType.diamond, 0));
				    }
				    else
				    {
                        if (isVaildShortCutKey(UIType.ShopRechargeView))
				            UISystem.Pop(UIType.ShopRechargeView);
				    }
				}
			}
		}
	}

	/// <summary>
	/// Toggles the chat view, which opens with true.
	/// </summary>
	void processChat()
	{
		if (funcKey10.comboKeyCode != KeyCode.None)//if use combo key
		{
			if (funcKey10.mainKeyCode != KeyCode.None)//check vaild main key
			{
				//key down
				if (Input.GetKey(funcKey10.comboKeyCode) && Input.GetKeyDown(funcKey10.mainKeyCode))
				{
					bComboState = true;
                    GlobalMethod.PlayUISound("ui_1", "ui");
                    // If an InputField has focus, isVaildShortCutKey refuses both open and close,
                    // so typing X into a chat box does not toggle this view.
                    if (!UISystem.IsUIOpen(UIType.ChatView))
				    {
				        if (isVaildShortCutKey(UIType.ChatView))
					        UISystem.Push(new ChatContext(true));
				    }
				    else
				    {
                        if (isVaildShortCutKey(UIType.ChatView))
				            UISystem.Pop(UIType.ChatView);
				    }
				}
			}
		}
		else//if use single main key
		{
			if (funcKey10.mainKeyCode != KeyCode.None)//check vaild main key
			{
				//key up
				if (Input.GetKeyUp(funcKey10.mainKeyCode) && bComboState == false)
				{
                    GlobalMethod.PlayUISound("ui_1", "ui");
                    if (!UISystem.IsUIOpen(UIType.ChatView))
				    {
                        if (isVaildShortCutKey(UIType.ChatView))
					        UISystem.Push(new ChatContext(true));
				    }
				    else
				    {
                        if (isVaildShortCutKey(UIType.ChatView))
				            UISystem.Pop(UIType.ChatView);
				    }
				}
			}
		}
	}

	/// <summary>
	/// Toggles the role info view with the shared panel scheme.
	/// </summary>
	void processRoleInfo()
	{
		if (funcKey11.comboKeyCode != KeyCode.None)//if use combo key
		{
			if (funcKey11.mainKeyCode != KeyCode.None)//check vaild main key
			{
				//key down
				if (Input.GetKey(funcKey11.comboKeyCode) && Input.GetKeyDown(funcKey11.mainKeyCode))
				{
					bComboState = true;
                    GlobalMethod.PlayUISound("ui_1", "ui");
                    if (!UISystem.IsUIOpen(UIType.RoleInfoView))
				    {
				        if (isVaildShortCutKey(UIType.RoleInfoView))
					        UISystem.Push(new RoleInfoContext());
				    }
				    else
				    {
                        if (isVaildShortCutKey(UIType.RoleInfoView))
					        UISystem.Pop(UIType.RoleInfoView);
				    }
				}
			}
		}
		else//if use single main key
		{
			if (funcKey11.mainKeyCode != KeyCode.None)//check vaild main key
			{
				//key up
				if (Input.GetKeyUp(funcKey11.mainKeyCode) && bComboState == false)
				{
                    GlobalMethod.PlayUISound("ui_1", "ui");
				    if (!UISystem.IsUIOpen(UIType.RoleInfoView))
				    {
				        if (isVaildShortCutKey(UIType.RoleInfoView))
					        UISystem.Push(new RoleInfoContext());
				    }
				    else
				    {
				        if (isVaildShortCutKey(UIType.RoleInfoView))
				            UISystem.Pop(UIType.RoleInfoView);
				    }
				}
			}
		}
	}

    /// <summary>
    /// Toggles the smithy view, gated by an unlock lookup in ConfigSystemBegin; when locked, a hint
    /// appears instead and no sound plays.
    /// </summary>
    void processSmithy()
    {
        if (funcKey12.comboKeyCode != KeyCode.None)//if use combo key
        {
            if (funcKey12.mainKeyCode != KeyCode.None)//check vaild main key
            {
                //key down
				if (Input.GetKey(funcKey12.comboKeyCode) && Input.GetKeyDown(funcKey12.mainKeyCode))
				{
					bComboState = true;
				    if (
				        DataTableManager.Get<ConfigSystemBegin>()
				            .IsOpenSystemByName(GameGlobal.GetLang("铸造")))
				    {
				        GlobalMethod.PlayUISound("ui_1", "ui");
				        if (!UISystem.IsUIOpen(UIType.Smithy))
				        {
				            if (isVaildShortCutKey(UIType.Smithy))
				                UISystem.Push(new SmithyContext());
				        }
				        else
				        {
				            if (isVaildShortCutKey(UIType.Smithy))
				                UISystem.Pop(UIType.Smithy);
				        }
				    }
				    else
				    {
				        if (isVaildShortCutKey(UIType.Smithy))
				            HintMsgView.Hint(GameGlobal.GetLang("功能未解锁!"));
				    }
				}
			}
		}
		else//if use single main key
		{
			if (funcKey12.mainKeyCode != KeyCode.None)//check vaild main key
			{
				//key up
				if (Input.GetKeyUp(funcKey12.mainKeyCode) && bComboState == false)
				{
				    if (
				        DataTableManager.Get<ConfigSystemBegin>()
				            .IsOpenSystemByName(GameGlobal.GetLang("铸造")))
				    {
				        GlobalMethod.PlayUISound("ui_1", "ui");
				        if (!UISystem.IsUIOpen(UIType.Smithy))
				        {
				            if (isVaildShortCutKey(UIType.Smithy))
				                UISystem.Push(new SmithyContext());
				        }
				        else
				        {
				            if (isVaildShortCutKey(UIType.Smithy))
				                UISystem.Pop(UIType.Smithy);
				        }
				    }
				    else
				    {
				        if (isVaildShortCutKey(UIType.Smithy))
				            HintMsgView.Hint(GameGlobal.GetLang("功能未解锁!"));
				    }
				}
			}
		}
	}

	/// <summary>
	/// Toggles the skill panel. This is distinct from processSkill1 to processSkill6, which cast
	/// skills.
	/// </summary>
	void processSkill()
	{
		if (funcKey13.comboKeyCode != KeyCode.None)//if use combo key
		{
			if (funcKey13.mainKeyCode != KeyCode.None)//check vaild main key
			{
				//key down
				if (Input.GetKey(funcKey13.comboKeyCode) && Input.GetKeyDown(funcKey13.mainKeyCode))
				{
					bComboState = true;
                    GlobalMethod.PlayUISound("ui_1", "ui");
                    if (!UISystem.IsUIOpen(UIType.SkillView))
					{
                        if (isVaildShortCutKey(UIType.SkillView))
                            UISystem.Push(new SkillContext());
					}
					else
					{
                        if (isVaildShortCutKey(UIType.SkillView))
                            UISystem.Pop(UIType.SkillView);
					}
				}
			}
		}
		else//if use single main key
		{
			if (funcKey13.mainKeyCode != KeyCode.None)//check vaild main key
			{
				//key up
				if (Input.GetKeyUp(funcKey13.mainKeyCode) && bComboState == false)
				{
                    GlobalMethod.PlayUISound("ui_1", "ui");
                    if (!UISystem.IsUIOpen(UIType.SkillView))
					{
                        if (isVaildShortCutKey(UIType.SkillView))
                            UISystem.Push(new SkillContext());
					}
					else
					{
                        if (isVaildShortCutKey(UIType.SkillView))
                            UISystem.Pop(UIType.SkillView);
					}
				}
			}
		}
	}

    /// <summary>
    /// Toggles the guild view, gated by an unlock lookup in ConfigSystemBegin. With the defaults
    /// its G key is also the main key of auto fight's LeftShift+G, and on key up bComboState
    /// decides which one acts.
    /// </summary>
    void processGuild()
    {
        if (funcKey14.comboKeyCode != KeyCode.None)//if use combo key
        {
            if (funcKey14.mainKeyCode != KeyCode.None)//check vaild main key
            {
                //key down
				if (Input.GetKey(funcKey14.comboKeyCode) && Input.GetKeyDown(funcKey14.mainKeyCode))
				{
					bComboState = true;
				    if (DataTableManager.Get<ConfigSystemBegin>().IsOpenSystemByName(GameGlobal.GetLang("公会")))
				    {
				        GlobalMethod.PlayUISound("ui_1", "ui");
				        if (!UISystem.IsUIOpen(UIType.GuildView))
				        {
				            if (isVaildShortCutKey(UIType.GuildView))
				                UISystem.Push(new GuildContext());
				        }
				        else
				        {
				            if (isVaildShortCutKey(UIType.GuildView))
				                UISystem.Pop(UIType.GuildView);
				        }
				    }
				    else
				    {
				        if (isVaildShortCutKey(UIType.GuildView))
				            HintMsgView.Hint(GameGlobal.GetLang("功能未解锁!"));
				    }
				}
			}
		}
		else//if use single main key
		{
			if (funcKey14.mainKeyCode != KeyCode.None)//check vaild main key
			{
				//key up
				if (Input.GetKeyUp(funcKey14.mainKeyCode) && bComboState == false)
				{
				    if (DataTableManager.Get<ConfigSystemBegin>().IsOpenSystemByName(GameGlobal.GetLang("公会")))
				    {
				        GlobalMethod.PlayUISound("ui_1", "ui");
				        if (!UISystem.IsUIOpen(UIType.GuildView))
				        {
				            if (isVaildShortCutKey(UIType.GuildView))
				                UISystem.Push(new GuildContext());
				        }
				        else
				        {
				            if (isVaildShortCutKey(UIType.GuildView))
				                UISystem.Pop(UIType.GuildView);
				        }
				    }
				    else
				    {
                        if (isVaildShortCutKey(UIType.GuildView))
				            HintMsgView.Hint(GameGlobal.GetLang("功能未解锁!"));
				    }
				}
			}
		}
	}

    /// <summary>
    /// Toggles the PaiHangBang view with the shared panel scheme.
    /// </summary>
    void processPaiHangBang()
    {
        if (funcKey15.comboKeyCode != KeyCode.None)//if use combo key
        {
            if (funcKey15.mainKeyCode != KeyCode.None)//check vaild main key
            {
                //key down
                if (Input.GetKey(funcKey15.comboKeyCode) && Input.GetKeyDown(funcKey15.mainKeyCode))
                {
                    bComboState = true;
                    GlobalMethod.PlayUISound("ui_1", "ui");
                    if (!UISystem.IsUIOpen(UIType.PaiHangBangView))
                    {
                        if (isVaildShortCutKey(UIType.PaiHangBangView))
                            UISystem.Push(new PaiHangBangContext());
                    }
                    else
                    {
                        if (isVaildShortCutKey(UIType.PaiHangBangView))
                            UISystem.Pop(UIType.PaiHangBangView);
                    }
                }
            }
        }
        else//if use single main key
        {
            if (funcKey15.mainKeyCode != KeyCode.None)//check vaild main key
            {
                //key up
                if (Input.GetKeyUp(funcKey15.mainKeyCode) && bComboState == false)
                {
                    GlobalMethod.PlayUISound("ui_1", "ui");
                    if (!UISystem.IsUIOpen(UIType.PaiHangBangView))
                    {
                        if (isVaildShortCutKey(UIType.PaiHangBangView))
                            UISystem.Push(new PaiHangBangContext());
                    }
                    else
                    {
                        if (isVaildShortCutKey(UIType.PaiHangBangView))
                            UISystem.Pop(UIType.PaiHangBangView);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Toggles the system setting view, whose context type is SystemSettingContent.
    /// </summary>
    void processSystemSetting()
    {
        if (funcKey16.comboKeyCode != KeyCode.None)//if use combo key
        {
            if (funcKey16.mainKeyCode != KeyCode.None)//check vaild main key
            {
                //key down
                if (Input.GetKey(funcKey16.comboKeyCode) && Input.GetKeyDown(funcKey16.mainKeyCode))
                {
                    bComboState = true;
                    GlobalMethod.PlayUISound("ui_1", "ui");
                    if (!UISystem.IsUIOpen(UIType.SystemSettingView))
                    {
                        if (isVaildShortCutKey(UIType.SystemSettingView))
                            UISystem.Push(new SystemSettingContent());
                    }
                    else
                    {
                        if (isVaildShortCutKey(UIType.SystemSettingView))
                            UISystem.Pop(UIType.SystemSettingView);
                    }
                }
            }
        }
        else//if use single main key
        {
            if (funcKey16.mainKeyCode != KeyCode.None)//check vaild main key
            {
                //key up
                if (Input.GetKeyUp(funcKey16.mainKeyCode) && bComboState == false)
                {
                    GlobalMethod.PlayUISound("ui_1", "ui");
                    if (!UISystem.IsUIOpen(UIType.SystemSettingView))
                    {
                        if (isVaildShortCutKey(UIType.SystemSettingView))
                            UISystem.Push(new SystemSettingContent());
                    }
                    else
                    {
                        if (isVaildShortCutKey(UIType.SystemSettingView))
                            UISystem.Pop(UIType.SystemSettingView);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Toggles the master view, gated by an unlock lookup in ConfigSystemBegin, and opens it with
    /// OpenType.System.
    /// </summary>
    void processMaster()
    {
        if (funcKey17.comboKeyCode != KeyCode.None)//if use combo key
        {
            if (funcKey17.mainKeyCode != KeyCode.None)//check vaild main key
            {
                //key down
                if (Input.GetKey(funcKey17.comboKeyCode) && Input.GetKeyDown(funcKey17.mainKeyCode))
                {
                    bComboState = true;
                    if (DataTableManager.Get<ConfigSystemBegin>().IsOpenSystemByName(GameGlobal.GetLang("师徒")))
                    {
                        GlobalMethod.PlayUISound("ui_1", "ui");
                        if (!UISystem.IsUIOpen(UIType.MasterView))
                        {
                            if (isVaildShortCutKey(UIType.MasterView))
                            {
                                // A fresh Par is built for each open, so no settings carry over
                                // from an earlier open.
                                var par = new MasterView.Par();
                                par.Type = MasterView.OpenType.System;
                                UISystem.Push(new MasterViewContext(par));
                            }
                        }
                        else
                        {
                            if (isVaildShortCutKey(UIType.MasterView))
                                UISystem.Pop(UIType.MasterView);
                        }
                    }
                    else
                    {
                        if (isVaildShortCutKey(UIType.MasterView))
                            HintMsgView.Hint(GameGlobal.GetLang("功能未解锁!"));
                    }
                }
            }
        }
        else//if use single main key
        {
            if (funcKey17.mainKeyCode != KeyCode.None)//check vaild main key
            {
                //key up
                if (Input.GetKeyUp(funcKey17.mainKeyCode) && bComboState == false)
                {
                    if (DataTableManager.Get<ConfigSystemBegin>().IsOpenSystemByName(GameGlobal.GetLang("师徒")))
                    {
                        GlobalMethod.PlayUISound("ui_1", "ui");
                        if (!UISystem.IsUIOpen(UIType.MasterView))
                        {
                            if (isVaildShortCutKey(UIType.MasterView))
                            {
                                var par = new MasterView.Par();
                                par.Type = MasterView.OpenType.System;
                                UISystem.Push(new MasterViewContext(par));
                            }
                        }
                        else
                        {
                            if (isVaildShortCutKey(UIType.MasterView))
                                UISystem.Pop(UIType.MasterView);
                        }
                    }
                    else
                    {
                        if (isVaildShortCutKey(UIType.MasterView))
                            HintMsgView.Hint(GameGlobal.GetLang("功能未解锁!"));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Toggles the team view, which opens with 1.
    /// </summary>
    void processTeamUI()
    {
        if (funcKey18.comboKeyCode != KeyCode.None)//if use combo key
        {
            if (funcKey18.mainKeyCode != KeyCode.None)//check vaild main key
            {
                //key down
                if (Input.GetKey(funcKey18.comboKeyCode) && Input.GetKeyDown(funcKey18.mainKeyCode))
                {
                    bComboState = true;
                    GlobalMethod.PlayUISound("ui_1", "ui");
                    if (!UISystem.IsUIOpen(UIType.TeamUIView))
                    {
                        if (isVaildShortCutKey(UIType.TeamUIView))
                            UISystem.Push(new TeamUIContext(1));
                    }
                    else
                    {
                        if (isVaildShortCutKey(UIType.TeamUIView))
                            UISystem.Pop(UIType.TeamUIView);
                    }
                }
            }
        }
        else//if use single main key
        {
            if (funcKey18.mainKeyCode != KeyCode.None)//check vaild main key
            {
                //key up
                if (Input.GetKeyUp(funcKey18.mainKeyCode) && bComboState == false)
                {
                    GlobalMethod.PlayUISound("ui_1", "ui");
                    if (!UISystem.IsUIOpen(UIType.TeamUIView))
                    {
                        if (isVaildShortCutKey(UIType.TeamUIView))
                            UISystem.Push(new TeamUIContext(1));
                    }
                    else
                    {
                        if (isVaildShortCutKey(UIType.TeamUIView))
                            UISystem.Pop(UIType.TeamUIView);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Toggles the map view, opened on the role's current MapCode in LocalMap mode.
    /// </summary>
    void processMap()
    {
        if (funcKey19.comboKeyCode != KeyCode.None)//if use combo key
        {
            if (funcKey19.mainKeyCode != KeyCode.None)//check vaild main key
            {
                //key down
                if (Input.GetKey(funcKey19.comboKeyCode) && Input.GetKeyDown(funcKey19.mainKeyCode))
                {
                    bComboState = true;
                    GlobalMethod.PlayUISound("ui_1", "ui");
                    if (!UISystem.IsUIOpen(UIType.MapView))
                    {
                        if (isVaildShortCutKey(UIType.MapView))
                        {
                            // MapCode is read at the moment of the key press, so the map shows
                            // whichever map the role is on then.
                            var mapViewData  =  new MapViewData
                            {
                                MapCode = GameGlobal.Data.roleData.MapCode,
                                openType = MapView.OpenType.LocalMap
                            };
                            var data = mapViewData;
                            UISystem.Push(new MapContext(data));
                        }
                    }
                    else
                    {
                        if (isVaildShortCutKey(UIType.MapView))
                            UISystem.Pop(UIType.MapView);
                    }
                }
            }
        }
        else//if use single main key
        {
            if (funcKey19.mainKeyCode != KeyCode.None)//check vaild main key
            {
                //key up
                if (Input.GetKeyUp(funcKey19.mainKeyCode) && bComboState == false)
                {
                    GlobalMethod.PlayUISound("ui_1", "ui");
                    if (!UISystem.IsUIOpen(UIType.MapView))
                    {
                        if (isVaildShortCutKey(UIType.MapView))
                        {
                            var mapViewData = new MapViewData
                            {
                                MapCode = GameGlobal.Data.roleData.MapCode,
                                openType = MapView.OpenType.LocalMap
                            };

                            var data = mapViewData;
                            UISystem.Push(new MapContext(data));
                        }
                    }
                    else
                    {
                        if (isVaildShortCutKey(UIType.MapView))
                            UISystem.Pop(UIType.MapView);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Toggles auto fight rather than a panel; the argument to StartAutoFight is the opposite of
    /// GameGlobal.IsAutoFighting(). There is no isVaildShortCutKey check, so this works even with a
    /// panel open or an InputField focused.
    /// </summary>
    void processAutoFight()
    {
        if (funcKey20.comboKeyCode != KeyCode.None)//if use combo key
        {
            if (funcKey20.mainKeyCode != KeyCode.None)//check vaild main key
            {
                //key down
                if (Input.GetKey(funcKey20.comboKeyCode) && Input.GetKeyDown(funcKey20.mainKeyCode))
                {
                    bComboState = true;
                    GlobalMethod.PlayUISound("ui_1", "ui");
                    // A member who is not the team leader and whose follow state is 1 does not
                    // toggle. Instead bAutoFightOperationFlag is set and a hint is shown. The
                    // return leaves only this handler, so the rest of Update still runs.
                    if (TeamManager.MyIsLeader() == false && TeamManager.GetMyFollowState() == 1)
                    {
                        GameGlobalData.bAutoFightOperationFlag = true;
                        HintMsgView.Hint(GameGlobal.GetLang("停止组队跟随后,开始自动战斗"));
                        return;
                    }
                    //查看当前场景是否可自动战斗
                    var sceneUI = GameGlobal.GetMapSceneUIClass();
                    // AncientBattle and JingJiChang scene classes refuse the toggle with a hint.
                    if (SceneUIClasses.AncientBattle == sceneUI || SceneUIClasses.JingJiChang == sceneUI)
                    {
                        HintMsgView.Hint(GameGlobal.GetLang("该场景禁止自动战斗，请手动操作"));
                        return;
                    }
                    // The result is passed straight through: if auto fight is running it is
                    // stopped, otherwise it is started.
                    GlobalMethod.StartAutoFight(!GameGlobal.IsAutoFighting());
                }
            }
        }
        else//if use single main key
        {
            if (funcKey20.mainKeyCode != KeyCode.None)//check vaild main key
            {
                //key up
                if (Input.GetKeyUp(funcKey20.mainKeyCode) && bComboState == false)
                {
                    GlobalMethod.PlayUISound("ui_1", "ui");
                    // The same guards as the combo branch, in the same order, for the single-key
                    // release.
                    if (TeamManager.MyIsLeader() == false && TeamManager.GetMyFollowState() == 1)
                    {
                        GameGlobalData.bAutoFightOperationFlag = true;
                        HintMsgView.Hint(GameGlobal.GetLang("停止组队跟随后,开始自动战斗"));
                        return;
                    }
                    //查看当前场景是否可自动战斗
                    var sceneUI = GameGlobal.GetMapSceneUIClass();
                    if (SceneUIClasses.AncientBattle == sceneUI || SceneUIClasses.JingJiChang == sceneUI)
                    {
                        HintMsgView.Hint(GameGlobal.GetLang("该场景禁止自动战斗，请手动操作"));
                        return;
                    }
                    GlobalMethod.StartAutoFight(!GameGlobal.IsAutoFighting());
                }
            }
        }
    }

    /// <summary>
    /// Toggles following the team leader, but only for a team member who is not the leader. For
    /// anyone else only the sound plays. There is no isVaildShortCutKey check.
    /// </summary>
    void processFollow()
    {
        if (funcKey21.comboKeyCode != KeyCode.None)//if use combo key
        {
            if (funcKey21.mainKeyCode != KeyCode.None)//check vaild main key
            {
                //key down
                if (Input.GetKey(funcKey21.comboKeyCode) && Input.GetKeyDown(funcKey21.mainKeyCode))
                {
                    bComboState = true;
                    GlobalMethod.PlayUISound("ui_1", "ui");
                    if (TeamManager.IsHasTeam() && TeamManager.MyIsLeader() == false)
                    {
                        // iState is the inverse of the current follow state: 1 becomes 0, and any
                        // other value becomes 1.
                        int iState = 0;
                        if (TeamManager.GetMyFollowState() == 1)//切换成不跟随
                        {
                            iState = 0;
                        }
                        else//切换成跟随
                        {
                            iState = 1;
                        }
                        // The new state is only sent to the server through
                        // NotifyServerFollowState; nothing else is changed in this method.
                        TeamManager.NotifyServerFollowState(iState, 0);
                    }
                }
            }
        }
        else//if use single main key
        {
            if (funcKey21.mainKeyCode != KeyCode.None)//check vaild main key
            {
                //key up
                if (Input.GetKeyUp(funcKey21.mainKeyCode) && bComboState == false)
                {
                    GlobalMethod.PlayUISound("ui_1", "ui");
                    if (TeamManager.IsHasTeam() && TeamManager.MyIsLeader() == false)
                    {
                        int iState = 0;
                        if (TeamManager.GetMyFollowState() == 1)//切换成不跟随
                        {
                            iState = 0;
                        }
                        else//切换成跟随
                        {
                            iState = 1;
                        }
                        TeamManager.NotifyServerFollowState(iState, 0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Whether through LeftCommand+H by default or through a single key, this handler only plays
    /// the click sound and sets the combo flag when the combo is used.
    /// </summary>
    void processBossKey()
    {
        if (funcKey22.comboKeyCode != KeyCode.None)//if use combo key
        {
            if (funcKey22.mainKeyCode != KeyCode.None)//check vaild main key
            {
                //key down
                if (Input.GetKey(funcKey22.comboKeyCode) && Input.GetKeyDown(funcKey22.mainKeyCode))
                {
                    bComboState = true;
                    GlobalMethod.PlayUISound("ui_1", "ui");
                }
            }
        }
        else//if use single main key
        {
            if (funcKey22.mainKeyCode != KeyCode.None)//check vaild main key
            {
                //key up
                if (Input.GetKeyUp(funcKey22.mainKeyCode) && bComboState == false)
                {
                    GlobalMethod.PlayUISound("ui_1", "ui");
                }
            }
        }
    }

    /// <summary>
    /// Returns true in two cases. The first is an empty UI stack with no InputField holding focus,
    /// which is the only case where opening works. The second is a UI stack whose top context has
    /// this view type, again with no InputField focused, which is how closing works. Example: with
    /// PackView on top, B passes and the pack is popped; with FriendView on top, B returns false
    /// and nothing happens.
    /// </summary>
    bool isVaildShortCutKey(UIType type)
    {
        var isVaild = false;
        // An empty stack means no panel is open, so any shortcut may open its view.
        if (ContextManager.Instance.PeekOrNull() == null)
        {
            // A focused InputField blocks shortcuts, so typed letters do not toggle panels.
            if (EventSystem.current.currentSelectedGameObject != null && 
              EventSystem.current.currentSelectedGameObject.GetComponent<InputField>() != null )
                isVaild = false;
            else
                isVaild = true;
        }
        else
        {
            var con = ContextManager.Instance.PeekOrNull();
            // When another view is on top, the result stays false, so a shortcut cannot close a
            // covered view or open a second one.
            if (con.ViewType == type)
            {
                if (EventSystem.current.currentSelectedGameObject != null && 
                    EventSystem.current.currentSelectedGameObject.GetComponent<InputField>() != null)
                    isVaild = false;
                else
                    isVaild = true;
            }
        }
        return isVaild;
    }

    /// <summary>
    /// Checks run in order, and the first one that fails returns false, most of them after showing
    /// a hint. The order is: empty UI stack, no focused InputField, not following a leader, seat
    /// unlocked, then per-skill rules from the skill table. Only the follow check and the later
    /// ones show hints.
    /// </summary>
    bool skilIIsVaild(int seat, int skillID)
    {
        // Any open context blocks casting, with no hint shown.
        if (ContextManager.Instance.PeekOrNull() != null)
            return false;

        if (EventSystem.current.currentSelectedGameObject != null &&
            EventSystem.current.currentSelectedGameObject.GetComponent<InputField>() != null)
            return false;

        // While following the team leader, every cast is refused with a hint.
        if (TeamManager.IsFollowLeader())
        {
            HintMsgView.Hint(GameGlobal.GetLang("请先取消跟随"));
            return false;
        }

        // Effective level adds 100 for each ChangeLifeCount. Example: Level 45 with
        // ChangeLifeCount 1 gives 145, which unlocks any seat whose configured level is 145 or
        // lower.
        var lv = GameGlobal.Data.roleData.Level + GameGlobal.Data.roleData.ChangeLifeCount*100;
        // The direct indexer throws if this seat was never listed in the config parsed in Start.
        var lv_lock = seat_dic[seat];
        // A transfiguration id above zero skips the seat lock entirely.
        if (lv < lv_lock && GameGlobal.GetTransfigrationId() <= 0)
        {
            // The hint reports the level required by the seat, taken from seat_dic.
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("{0}级开启技能孔位"), lv_lock));
            return false;
        }

        SkillLogicData skill;
        // If the id is not found in the skill table, the remaining checks are skipped and the cast
        // is allowed.
        if (DataTableManager.Get<ConfigSkill>().skillLogicDataMgr.TryGetValue(skillID, out skill))
        {
            // Skill id 1111 is blocked in AncientBattle scenes while AncientBattleInfo.timeType is
            // below 3.
            if (skill.SkillId == 1111 &&
                GameGlobal.GetMapSceneUIClass() == SceneUIClasses.AncientBattle &&
                AncientBattleInfo.timeType < 3)//古战场 攻守准备阶段
            {
                HintMsgView.Hint(GameGlobal.GetLang("当前无法使用位移技能"));
                return false;
            }

            // Skills in the kAttack category skip the cooldown check; every other category is
            // refused while its category cooldown is running.
            if (skill.CategoryType != SkillCategory.kAttack && WorldSystem.Instance.PlayerSelf.SkillController.IsCategorySkillInCD(skill.CategoryType))
            {
                HintMsgView.Hint(GameGlobal.GetLang("技能冷却中"));
                return false;
            }

            // A cast is refused only when MagicV is strictly below CostEnergy, so equal values
            // pass.
            if (GameGlobal.Data.roleData.MagicV < skill.CostEnergy)
            {
                HintMsgView.Hint(GameGlobal.GetLang("魔法值不足"));
                return false;
            }
        }
        // Reaching here means every check passed, or the skill id had no table entry.
        return true;
    }

    /// <summary>
    /// Sets both the combo key and the main key of the binding with this exact, case-sensitive name
    /// to None, so its handler ignores all input from then on. PlayerPrefs is not touched here, and
    /// a name that matches no branch changes nothing.
    /// </summary>
    public void updateSameKey(string strName)
    {
		// The names match the PlayerPrefs prefixes used in initKeySetting.
		if (string.Equals(strName, "skillToggleBtn1"))
		{
			skillKey1.comboKeyCode = KeyCode.None;
			skillKey1.mainKeyCode = KeyCode.None;
		}
		else if (string.Equals(strName, "skillToggleBtn2"))
		{
			skillKey2.comboKeyCode = KeyCode.None;
			skillKey2.mainKeyCode = KeyCode.None;
		}
		else if (string.Equals(strName, "skillToggleBtn3"))
		{
			skillKey3.comboKeyCode = KeyCode.None;
			skillKey3.mainKeyCode = KeyCode.None;
		}
		else if (string.Equals(strName, "skillToggleBtn4"))
		{
			skillKey4.comboKeyCode = KeyCode.None;
			skillKey4.mainKeyCode = KeyCode.None;
		}
		else if (string.Equals(strName, "skillToggleBtn5"))
		{
			skillKey5.comboKeyCode = KeyCode.None;
			skillKey5.mainKeyCode = KeyCode.None;
		}
		else if (string.Equals(strName, "skillToggleBtn6"))
		{
			skillKey6.comboKeyCode = KeyCode.None;
			skillKey6.mainKeyCode = KeyCode.None;
		}
		else if (string.Equals(strName, "funcToggleBtn1"))
		{
			funcKey1.comboKeyCode = KeyCode.None;
			funcKey1.mainKeyCode = KeyCode.None;
		}
		else if (string.Equals(strName, "funcToggleBtn2"))
		{
			funcKey2.comboKeyCode = KeyCode.None;
			funcKey2.mainKeyCode = KeyCode.None;
		}
		else if (string.Equals(strName, "funcToggleBtn3"))
		{
			funcKey3.comboKeyCode = KeyCode.None;
			funcKey3.mainKeyCode = KeyCode.None;
		}
		else if (string.Equals(strName, "funcToggleBtn4"))
		{
			funcKey4.comboKeyCode = KeyCode.None;
			funcKey4.mainKeyCode = KeyCode.None;
		}
		else if (string.Equals(strName, "funcToggleBtn5"))
		{
			funcKey5.comboKeyCode = KeyCode.None;
			funcKey5.mainKeyCode = KeyCode.None;
		}
		else if (string.Equals(strName, "funcToggleBtn6"))
		{
			funcKey6.comboKeyCode = KeyCode.None;
			funcKey6.mainKeyCode = KeyCode.None;
		}
		else if (string.Equals(strName, "funcToggleBtn7"))
		{
			funcKey7.comboKeyCode = KeyCode.None;
			funcKey7.mainKeyCode = KeyCode.None;
		}
		else if (string.Equals(strName, "funcToggleBtn8"))
		{
			funcKey8.comboKeyCode = KeyCode.None;
			funcKey8.mainKeyCode = KeyCode.None;
		}
		else if (string.Equals(strName, "funcToggleBtn9"))
		{
			funcKey9.comboKeyCode = KeyCode.None;
			funcKey9.mainKeyCode = KeyCode.None;
		}
		else if (string.Equals(strName, "funcToggleBtn10"))
		{
			funcKey10.comboKeyCode = KeyCode.None;
			funcKey10.mainKeyCode = KeyCode.None;
		}
		else if (string.Equals(strName, "funcToggleBtn11"))
		{
			funcKey11.comboKeyCode = KeyCode.None;
			funcKey11.mainKeyCode = KeyCode.None;
		}
		else if (string.Equals(strName, "funcToggleBtn12"))
		{
			funcKey12.comboKeyCode = KeyCode.None;
			funcKey12.mainKeyCode = KeyCode.None;
		}
		else if (string.Equals(strName, "funcToggleBtn13"))
		{
			funcKey13.comboKeyCode = KeyCode.None;
			funcKey13.mainKeyCode = KeyCode.None;
		}
		else if (string.Equals(strName, "funcToggleBtn14"))
		{
			funcKey14.comboKeyCode = KeyCode.None;
			funcKey14.mainKeyCode = KeyCode.None;
		}
		else if (string.Equals(strName, "funcToggleBtn15"))
		{
			funcKey15.comboKeyCode = KeyCode.None;
			funcKey15.mainKeyCode = KeyCode.None;
		}
		else if (string.Equals(strName, "funcToggleBtn16"))
		{
			funcKey16.comboKeyCode = KeyCode.None;
			funcKey16.mainKeyCode = KeyCode.None;
		}
		else if (string.Equals(strName, "funcToggleBtn17"))
		{
			funcKey17.comboKeyCode = KeyCode.None;
			funcKey17.mainKeyCode = KeyCode.None;
		}
		else if (string.Equals(strName, "funcToggleBtn18"))
		{
			funcKey18.comboKeyCode = KeyCode.None;
			funcKey18.mainKeyCode = KeyCode.None;
		}
        else if (string.Equals(strName, "funcToggleBtn19"))
        {
            funcKey19.comboKeyCode = KeyCode.None;
            funcKey19.mainKeyCode = KeyCode.None;
        }
        else if (string.Equals(strName, "funcToggleBtn20"))
        {
            funcKey20.comboKeyCode = KeyCode.None;
            funcKey20.mainKeyCode = KeyCode.None;
        }
        else if (string.Equals(strName, "funcToggleBtn21"))
        {
            funcKey21.comboKeyCode = KeyCode.None;
            funcKey21.mainKeyCode = KeyCode.None;
        }
    }
}
