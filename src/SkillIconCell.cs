/*
 * Drives one skill slot on the battle HUD: it shows the equipped skill's icon, a lock with its
 * unlock level, a cooldown sweep with a seconds counter, and a grey tint when mana is short, and
 * it fires the skill when pressed. Awake looks up the child widgets, reads the seat-to-level
 * table, binds the slot to the equipped skill page, and subscribes to UI events for unlocks,
 * replacements, cooldowns and mana. Those events and the SkillFullId setter feed
 * updateSUillFullID, which reloads the icon and restarts the cooldown. Clicks pass through
 * OnClickSkillIcon's checks before downSkill hands the category to GameSkillSystem. In the
 * new-player fight (NewBeeFightMgr.Mgr.PreEnter), skills are written straight into the player's
 * SkillStateInfo instead of being taken from the equipped page.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using DG.Tweening;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using TeldeRia.Client.Kernel;
using GameModule.Skill;
using TeldeRia.Common.Enum;
using TeldeRia.Util;
using TeldeRia.Client.Main.UISystem;
public class SkillIconCell : MonoBehaviour
{
    /// <summary>
    /// Widgets found by path in Awake; every method below assumes Awake has run.
    /// </summary>
    private Image img_icon;
    private Image img_cd;
    private Image img_lock;
    private Text txt_lock;
    private Text txt_cd;
    private GameObject obj_particle;
    private GameObject jinenghuoqu;
    /// <summary>
    /// Particle played when a cooldown tween starts and again when it ends.
    /// </summary>
    private ParticleSystem par;
    /// <summary>
    /// Bare skill id taken from ResID in updateSUillFullID.
    /// </summary>
    private int skillId;
    private int skilLevel;
    private SkillCategory category;
    /// <summary>
    /// Fill tween of the current cooldown; it is killed before a new one starts and whenever the
    /// cooldown is cleared.
    /// </summary>
    private Tweener tw;
    /// <summary>
    /// True while the cooldown tween is counting, so non-attack clicks are refused even before the
    /// controller reports a cooldown.
    /// </summary>
    private bool isInCD = false;
    /// <summary>
    /// Caches the grey state so MpChange only calls SetChildGray when the state flips.
    /// </summary>
    private bool isGray = false;

    /// <summary>
    /// Seat that gets the quest-unlock hint when it is clicked while empty or hidden.
    /// </summary>
    private const int transFollowSkillIndex = 3;
    /// <summary>
    /// Maps a seat index to the character level that opens it; filled by initData.
    /// </summary>
    private Dictionary<int, int> seat_dic = new Dictionary<int, int>();

    /// <summary>
    /// Full id is SkillID * 1000 + level, so 12003 is skill 12 at level 3; negative values mean no
    /// skill.
    /// </summary>
    private int skillFullId = -1;

    /// <summary>
    /// Slot index, matched against the index argument of the unlock and replacement events and used
    /// as the key into seat_dic and the equipped page.
    /// </summary>
    public int seat;

    public int SkillId
    {
        get
        {
            return skillId;
        }
        set
        {
            skillId = value;
        }
    }

    /// <summary>
    /// The setter also reloads the icon, and it may rewrite the stored value (see
    /// updateSUillFullID). Code that must skip the reload writes the field directly.
    /// </summary>
    public int SkillFullId
    {
        get
        {
            return this.skillFullId;
        }
        set
        {
            this.skillFullId = value;
            this.updateSUillFullID();
        }
    }

    public SkillCategory Category
    {
        get
        {
            return this.category;
        }
        set
        {
            this.category = value;
        }
    }

    /// <summary>
    /// The profiler sample brackets only the widget lookups and the first data bind. The mana
    /// subscription comes after the first refresh, so the initial grey state is set by
    /// LoadSpriteDone rather than by an event.
    /// </summary>
    void Awake()
    {
        NDKSporeMgr.Instance.ProfierBeginSample("SkillIconCell: Awake");
        MonoEventManager.Subscribe<int>(gameObject, "TransReplaceSkill", "SkillIconCell", refreshSkillData);
        MonoEventManager.Subscribe<int, int>(gameObject, "even_skill_unlock", LogicEventName.GROUP_UI, getSkillUnlock);
        MonoEventManager.Subscribe<int, int, bool>(gameObject, "even_skill_replacement", LogicEventName.GROUP_UI, getSkillReplacement);
        MonoEventManager.Subscribe<SkillCategory, float>(gameObject, LogicEventName.EVE_SKILL_CD, LogicEventName.GROUP_UI, setSkillCD);
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_ClearAllSkillCD, ClearSkillCD);
        MonoEventManager.Subscribe(gameObject, LogicEventType.REFRESHFULLSKILLID, refreshFullSkillID);
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_MP_FORCE_REFRESH, LogicEventName.GROUP_UI, MpForceRefresh);

        img_icon = transform.Find("img_icon").GetComponent<Image>();
        img_cd = transform.Find("img_icon/cd_mask").GetComponent<Image>();
        txt_cd = transform.Find("img_icon/cd_mask/lab_cd_time").GetComponent<Text>();
        txt_cd.gameObject.SetActive(true);
        img_lock = transform.Find("img_suo").GetComponent<Image>();
        txt_lock = transform.Find("img_suo/Text").GetComponent<Text>();
        obj_particle = transform.Find("obj_Particle_1").gameObject;
        par = obj_particle.GetComponentInChildren<ParticleSystem>();
        jinenghuoqu = transform.Find("jinenghuoqu").gameObject;

        img_cd.fillAmount = 0;
        txt_cd.text = string.Empty;
        // Must run before refreshSkillData, because the lock text reads seat_dic.
        this.initData();
        this.refreshSkillData();
        NDKSporeMgr.Instance.ProfierEndSample();
        MonoEventManager.Subscribe(gameObject, "SelfMpChanged", "RoleData", MpChange);
    }

    /// <summary>
    /// Greys the icon when current mana (MagicV) is below the skill's CostEnergy and restores it
    /// otherwise. Nothing happens if the full id has no logic entry.
    /// </summary>
    void MpChange()
    {
        if (GameGlobal.Data != null && GameGlobal.Data.roleData != null && null != DataTableManager.Get<ConfigSkill>().skillLogicDataMgr)
        {
            SkillLogicData resSkillLogData;
            if (DataTableManager.Get<ConfigSkill>().skillLogicDataMgr.TryGetValue(SkillFullId, out resSkillLogData))
            {
                if (GameGlobal.Data.roleData.MagicV < resSkillLogData.CostEnergy)
                {
                    if (!isGray)
                    {
                        GraphicMaterialUtilities.SetChildGray(img_icon.transform, true);
                        isGray = true;
                    }
                }
                else
                {
                    if (isGray)
                    {
                        GraphicMaterialUtilities.SetChildGray(img_icon.transform, false);
                        isGray = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same test as MpChange, but it always reapplies the tint whatever the cached state, and it
    /// leaves isGray as it was.
    /// </summary>
    void MpForceRefresh()
    {
        if (GameGlobal.Data != null && GameGlobal.Data.roleData != null && null != DataTableManager.Get<ConfigSkill>().skillLogicDataMgr)
        {
            SkillLogicData resSkillLogData;
            if (DataTableManager.Get<ConfigSkill>().skillLogicDataMgr.TryGetValue(SkillFullId, out resSkillLogData))
            {
                if (GameGlobal.Data.roleData.MagicV < resSkillLogData.CostEnergy)
                {
                    GraphicMaterialUtilities.SetChildGray(img_icon.transform, true);
                }
                else
                {
                    GraphicMaterialUtilities.SetChildGray(img_icon.transform, false);
                }
            }
        }
    }

    /// <summary>
    /// Hides the cooldown particle and the unlock effect each time the slot is shown again.
    /// </summary>
    void OnEnable()
    {
        obj_particle.SetActive(false);
        jinenghuoqu.SetActive(false);
    }

    public float m_fEffectShowTime = 3f;
    private float _fEffectShowTime;
    private CanvasGroup _cgCell;
    private GameObject _objEffect;

    /// <summary>
    /// Created lazily, and added to the object if it is missing. The setter ignores the assigned
    /// value and only destroys the current group. Because Unity reports a destroyed component as
    /// null, the getter adds a new group on its next access.
    /// </summary>
    public CanvasGroup cgCell
    {
        get
        {
            if (_cgCell == null)
            {
                _cgCell = transform.GetComponent<CanvasGroup>();
                if (_cgCell == null)
                {
                    _cgCell = gameObject.AddComponent<CanvasGroup>();
                }
            }
            return _cgCell;
        }
        set
        {
            if (_cgCell != null)
            {
                UnityEngine.Object.Destroy(_cgCell);
            }
        }
    }

    /// <summary>
    /// Fades the slot in. Alpha is elapsed / m_fEffectShowTime, so with the default 3 s it is 0.5
    /// at 1.5 s. When the time is up, it shows the loaded effect and calls aliveFirstEffect, which
    /// pins the timer at its end so the fade stops. Because _fEffectShowTime starts at zero, a
    /// newly created cell also runs this fade once.
    /// </summary>
    void Update()
    {
        if (_fEffectShowTime < m_fEffectShowTime)
        {
            _fEffectShowTime += Time.deltaTime;
            cgCell.alpha = _fEffectShowTime / m_fEffectShowTime;
            if (m_fEffectShowTime <= _fEffectShowTime)
            {
                if (_objEffect)
                {
                    _objEffect.gameObject.SetActive(true);
                }
                aliveFirstEffect();
            }
        }
    }
    private bool _loadFitstEffect;
    /// <summary>
    /// Restarts the fade from transparent. The effect bundle is requested only once until downSkill
    /// clears _loadFitstEffect, so repeated calls only restart the fade.
    /// </summary>
    public void setCellFirstEffect()
    {
        cgCell.alpha = 0f;
        _fEffectShowTime = 0;
        if (!_loadFitstEffect)
        {
            _loadFitstEffect = true;
            GameUtility.GetEmptyLoader("firstEffect", "specialeffect/ui_anniu_xuanzhuan.unity3d", false, null, this.firstEffectLoadDone);
        }

    }
    /// <summary>
    /// Parents without keeping world position so the effect sits at the slot's local origin, and
    /// scales it to 0.65. It stays inactive until Update finishes the fade.
    /// </summary>
    private void firstEffectLoadDone(TeldeRia.Common.ABLoaderData ab, UnityEngine.GameObject go)
    {
        go.transform.SetParent(this.transform, false);
        go.name = "ui_anniu_xuanzhuan";
        go.transform.localScale = Vector3.one * 0.65f;
        _objEffect = go;
    }

    /// <summary>
    /// Ends the fade at once: it sets the timer to its end, forces alpha to 1, and removes the
    /// CanvasGroup so the slot no longer carries one.
    /// </summary>
    private void aliveFirstEffect()
    {
        _fEffectShowTime = m_fEffectShowTime;
        if (cgCell != null)
        {
            cgCell.alpha = 1;
            UnityEngine.Object.Destroy(cgCell);
        }
        cgCell = null;
    }

    /// <summary>
    /// Parses the "jinengjiesuo" system parameter, written as "level,index|level,index". For
    /// "10,3|20,4", seat 3 opens at level 10 and seat 4 at level 20. Empty segments are skipped,
    /// and the first entry for a seat wins. With no parameter the table stays empty.
    /// </summary>
    private void initData()
    {
        seat_dic.Clear();
        if (!DataTableManager.Get<ConfigSystemParams>().Dict.ContainsKey("jinengjiesuo"))
        {
            return;
        }
        string seatStr = DataTableManager.Get<ConfigSystemParams>().Dict["jinengjiesuo"].Value;
        if (!string.IsNullOrEmpty(seatStr))
        {
            string[] strs1 = seatStr.Split('|');
            foreach (string str in strs1)
            {
                if (!string.IsNullOrEmpty(str))
                {
                    string[] strs2 = str.Split(',');
                    int level = int.Parse(strs2[0]);
                    int index = int.Parse(strs2[1]);
                    if (!seat_dic.ContainsKey(index))
                    {
                        seat_dic.Add(index, level);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies a new full id. A negative id hides the icon and stops any cooldown. Any id below
    /// 10000 is then treated as a bare skill id at level 1: 12 becomes 12001, and -1 becomes -999,
    /// the value OnClickSkillIcon checks for.
    /// </summary>
    private void updateSUillFullID()
    {
        if (skillFullId < 0)
        {
            img_icon.gameObject.SetActive(false);
            this.isInCD = false;
            if (null != tw)
            {
                img_cd.fillAmount = 0f;
                txt_cd.text = string.Empty;
                tw.Pause();
                tw.Kill();
            }
        }
        if (skillFullId < 10000) skillFullId = skillFullId * 1000 + 1;
        // In the new-player fight this also installs the skill into SkillStateInfo; outside it,
        // the call does nothing.
        this.checkNewBeeCopySkillData();
        SkillLogicData resSkillLogData;
        if (DataTableManager.Get<ConfigSkill>().skillLogicDataMgr.TryGetValue(skillFullId, out resSkillLogData) && img_icon != null)
        {
            this.skillId = resSkillLogData.ResID;
            this.skilLevel = resSkillLogData.SkillLevel;
            this.category = resSkillLogData.CategoryType;
            // Icon size depends on the seat: seat 1 is 100, seats 6 and 7 are 53, and the rest are
            // 72.
            var size = new Vector2(72, 72);
            if (this.seat == 1)
                size = new Vector2(100, 100);
            if (this.seat == 6 || this.seat == 7)
                size = new Vector2(53, 53);
            img_icon.GetComponent<RectTransform>().sizeDelta = size;
            img_icon.LoadSprite("skillicon", resSkillLogData.ShowIconName, false, this.LoadSpriteDone);
            img_icon.gameObject.SetActive(true);
            img_lock.gameObject.SetActive(false);
            // Re-reads the controller's cooldown for the new category so the overlay matches the
            // newly shown skill.
            this.ResetSkillIconCellCD(category);
        }
    }
    
    /// <summary>
    /// Clears any old grey tint, then re-tests mana against the new skill. The icon starts fully
    /// transparent and fades in on a timer.
    /// </summary>
    private void LoadSpriteDone(Sprite s)
    {
        isGray = false;
        GraphicMaterialUtilities.SetChildGray(img_icon.transform, false);
        MpChange();
        img_icon.color = new Color(1, 1, 1, 0.0f);
        NKTimer t = new NKTimer("SkillLoadSpriteDone");
        t.Times = 40;
        t.Interval = System.TimeSpan.FromSeconds(Time.deltaTime);
        t.Tick = this.SkillLoadSpriteDone;
        t.Start();
    }

    /// <summary>
    /// Keeps the icon invisible for the first 10 ticks, then fades it in linearly over the
    /// remaining 30. At tick 25 alpha is 15 / 30 = 0.5, and at tick 40 it is 1.
    /// </summary>
    private void SkillLoadSpriteDone(System.Object sender, System.EventArgs args)
    {
        var t = sender as NKTimer;
        if (t != null && t.CurrentTimes > 10)
        {
            img_icon.color = new Color(1, 1, 1, (t.CurrentTimes - 10) / (float)(t.Times - 10));
        }
    }

    /// <summary>
    /// Binds the slot to an equipped skill page, page 1 by default. The transformation page, -1,
    /// takes over page 1 while a transformation is active. If trySetSkillData reports the seat
    /// missing or locked, the icon is hidden and the lock shows the opening level from seat_dic.
    /// The press handlers are assigned with '=', so calling this again replaces them rather than
    /// stacking them.
    /// </summary>
    private void refreshSkillData(int pageIndex = 1)
    {
        if (!GameGlobal.IsRoleExist())
        {
            return;
        }
        if (WorldSystem.Instance.PlayerSelf == null || WorldSystem.Instance.PlayerSelf.SkillController == null || WorldSystem.Instance.PlayerSelf.SkillStateInfo == null)
        {
            NKDebugTool.LogError("---------------------------------SkillIconCell 数据刷新错误");
            return;
        }
        if (pageIndex == 1 && GameGlobal.GetTransfigrationId() > 0)
        {
            //变身技能
            pageIndex = -1;
        }
        SkillEquipData pagedata;
        if (GameGlobal.Data.roleData.skillEquipData.TryGetValue(pageIndex, out pagedata) && pagedata.PageData != null)
        {
            bool dataNull = false;
            // checkNewBeeCopySkillData returns false only in the new-player fight when it has
            // already installed the skill; in that case the page data is not applied.
            if (this.checkNewBeeCopySkillData())
            {
                dataNull = this.trySetSkillData(pagedata, pageIndex);
            }
            if (dataNull)
            {
                if (seat_dic.ContainsKey(seat))
                {
                    txt_lock.text = string.Format(GameGlobal.GetLang("{0}级"), seat_dic[seat]);
                }
                img_icon.gameObject.SetActive(false);
                img_lock.gameObject.SetActive(true);
         	    dataNull = false;
            }
            else
            {
                img_lock.gameObject.SetActive(false);
            }

        }
        EventTriggerListener.Get(gameObject).onDown = delegate (GameObject g)
        {
            GlobalMethod.PlayButtonDown(this.transform);
            OnClickSkillIcon();
        };
        EventTriggerListener.Get(gameObject).onUp = delegate(GameObject g)
        {
            GlobalMethod.PlayButtonUp(this.transform);
        };
    }

    /// <summary>
    /// Click handling. The checks run in order: progress bar, control lock, follow mode, then the
    /// new-player fight, which has its own shorter path. After that come the seat level, unlock
    /// state, the id-1111 restriction in the ancient battle map, cooldown and mana; only then does
    /// downSkill fire. Each failed check shows a hint and returns.
    /// </summary>
    public void OnClickSkillIcon()
    {
        if (MainUI_ProgressBar.IsPlaying)
        {
            LogicEvnetSystem.Publish(LogicEventName.EVE_StopProgressBar, LogicEventName.GROUP_UI);
        }

        if (GameGlobal.Data.roleData == null) return;
        if (GameGlobal.Data.m_OpenControll)
        {
            return;
        }
        if (TeamManager.IsFollowLeader())
        {
            HintMsgView.Hint(GameGlobal.GetLang("请先取消跟随"));
            return;
        }
        if (NewBeeFightMgr.Mgr.PreEnter)
        {
            this.clickNewBeeCopySkillData();
            return;
        }
        // Rebirths count as 100 levels each, so level 50 after 2 rebirths gives 250, which is
        // compared with the seat's opening level. A transformation ignores this gate.
        int level = GameGlobal.Data.roleData.Level + 100 * GameGlobal.Data.roleData.ChangeLifeCount;
        int openlevel = seat_dic[seat];
        if (level < openlevel && GameGlobal.GetTransfigrationId() <= 0)
        {
            GlobalMethod.PlayUISound("error", "ui");
            // An opening level of 999 shows a separate hint instead of the level text.
            if (openlevel == 999)
            {
                HintMsgView.Hint(GameGlobal.GetLang("暂未开放,敬请期待！"));
            }
            else
            {
                HintMsgView.Hint(string.Format(GameGlobal.GetLang("{0}级开启技能孔位"), openlevel));
            }
            return;
        }
        SkillLogicData resSkillLogData;
        if (DataTableManager.Get<ConfigSkill>().skillLogicDataMgr.TryGetValue(SkillFullId, out resSkillLogData))
        {
            // A known skill whose icon is hidden counts as locked. The quest-unlock seat names the
            // task from the first id in "jinengjiesuoByTask"; other seats get the generic hint.
            if (!img_icon.gameObject.activeInHierarchy)
            {
                if (seat == transFollowSkillIndex)
                {
                    int hotKeyTaskID = 1082;
                    int.TryParse(DataTableManager.Get<ConfigSystemParams>().Dict["jinengjiesuoByTask"].Value.Split(',')[0], out hotKeyTaskID);
                    TaskNode taskData = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(hotKeyTaskID);
                    if (taskData != null)
                    {
                        string nStr = string.Format(GameGlobal.GetLang("完成主线<color=#71d3aa>[{0}]</color>任务,解锁此技能"), GameGlobal.GetLang(taskData.Title));
                        HintMsgView.Hint(nStr);
                        return;
                    }
                }

                HintMsgView.Hint(GameGlobal.GetLang("技能未解锁"));
                return;
            }
            if (resSkillLogData.SkillId == 1111 && GameGlobal.GetMapSceneUIClass() == SceneUIClasses.AncientBattle && AncientBattleInfo.timeType < 3)
            {
                HintMsgView.Hint(GameGlobal.GetLang("当前无法使用位移技能"));
                return;
            }
            // Attack-category skills skip both cooldown checks: this cell's own flag and the
            // controller's per-category state.
            if (resSkillLogData.CategoryType != SkillCategory.kAttack && this.isInCD == true)
            {
                HintMsgView.Hint(GameGlobal.GetLang("技能冷却中"));
                return;
            }
            if (resSkillLogData.CategoryType != SkillCategory.kAttack && WorldSystem.Instance.PlayerSelf != null && WorldSystem.Instance.PlayerSelf.SkillController != null)
            {
                if (WorldSystem.Instance.PlayerSelf.SkillController.IsCategorySkillInCD(resSkillLogData.CategoryType))
                {
                    HintMsgView.Hint(GameGlobal.GetLang("技能冷却中"));
                    return;
                }
            }
            if (GameGlobal.Data.roleData.MagicV < resSkillLogData.CostEnergy)
            {
                HintMsgView.Hint(GameGlobal.GetLang("魔法值不足"));
                return;
            }
            this.downSkill();
        }

        // Extra hints for seats that hold no skill (-1, or -999 after updateSUillFullID's
        // conversion). Seat 6 names the skill book listed for the player's occupation in
        // "JueJi70Skillbook", and the quest seat names its unlock task.
        if (GameGlobal.GetTransfigrationId() <= 0)
        {
            if (skillFullId == -1 || skillFullId == -999)
            {
                if (seat == 6)//绝技技能孔
                {
                    int occu = GameGlobal.Data.CurrentSession.roleData.Occupation;
                    if (DataTableManager.Get<ConfigSystemParams>().Dict.ContainsKey("JueJi70Skillbook"))
                    {
                        string skillbookID = DataTableManager.Get<ConfigSystemParams>().Dict["JueJi70Skillbook"].Value.Split(',')[occu];
                        string hintstr = string.Format(GameGlobal.GetLang("需要{0}领悟"), GameGlobal.GetLang(skillbookID));
                        
                        HintMsgView.Hint(hintstr);
                    }
                }
            }
            if (skillFullId == -1 && seat == transFollowSkillIndex)
            {
                int hotKeyTaskID = 1082;
                int.TryParse(DataTableManager.Get<ConfigSystemParams>().Dict["jinengjiesuoByTask"].Value.Split(',')[0], out hotKeyTaskID);
                TaskNode taskData = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(hotKeyTaskID);
                if (taskData != null)
                {
                    string nStr = string.Format(GameGlobal.GetLang("完成主线<color=#71d3aa>[{0}]</color>任务,解锁此技能"), GameGlobal.GetLang(taskData.Title));
                    HintMsgView.Hint(nStr);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the full id from the equipped page and skill list when REFRESHFULLSKILLID fires. It
    /// writes the field directly, so the icon is not reloaded; only the mana tint is rechecked.
    /// </summary>
    private void refreshFullSkillID(LogicEventType e, params object[] t)
    {
        if (!GameGlobal.IsRoleExist()) return;
        int pageIndex = 1;
        if (GameGlobal.GetTransfigrationId() > 0)
        {
            pageIndex = -1;
        }
        SkillEquipData pagedata;
        if (GameGlobal.Data.roleData.skillEquipData.TryGetValue(pageIndex, out pagedata))
        {
            SkillEquipPageDataData PageData;
            if (pagedata.PageData.TryGetValue(this.seat, out PageData) && PageData != null)
            {
                if (PageData.SearUnlock > 0 && PageData.SkillId > 0)
                {
                    SkillData sd = GameGlobal.Data.roleData.SkillDataList.Find(x => x.SkillID == PageData.SkillId);
                    if (sd != null)//技能孔位中的技能id相等 设置显示
                    {
                        this.skillFullId = sd.SkillID * 1000 + sd.SkillLevel;
                        NKDebugTool.Log("Set FullSkillID Success SkillID == " + skillFullId);
                        MpChange();
                    }
                }
            }
        }
       
    }

    /// <summary>
    /// Applies this seat's entry from the page. It returns true when the seat is absent or locked
    /// (SearUnlock == 0), which makes the caller show the lock, and false otherwise.
    /// </summary>
    private bool trySetSkillData(SkillEquipData pagedata, int pageIndex)
    {
        SkillEquipPageDataData PageData;
        if (pagedata.PageData.TryGetValue(this.seat, out PageData))
        {
            if (PageData.SearUnlock > 0) //是否解锁
            {
                if (PageData.SkillId > 0)  //是否装备技能
                {
                    SkillData sd = GameGlobal.Data.roleData.SkillDataList.Find(x => x.SkillID == PageData.SkillId);
                    if (sd != null)
                    {
                        SkillLogicData  skillLogData;
                        int SkillFullId = sd.SkillID * 1000 + sd.SkillLevel;
                        if (DataTableManager.Get<ConfigSkill>().skillLogicDataMgr.TryGetValue(SkillFullId, out skillLogData))
                        {
                            SkillInfo orgSkillInfo = WorldSystem.Instance.PlayerSelf.SkillStateInfo.GetSkillInfoByCg(skillLogData.CategoryType);
                            if (orgSkillInfo != null)
                            {
                                //相同技能不等级,替换技能
                                if (sd.SkillLevel != orgSkillInfo.SkillLevel)
                                {
                                    SkillInfo si = new SkillInfo(SkillFullId, 0);
                                    WorldSystem.Instance.PlayerSelf.SkillStateInfo.ReplaceSkill(orgSkillInfo.SkillId, si);
                                    WorldSystem.Instance.PlayerSelf.SkillController.Init();
                                }
                            }
                            this.SkillFullId = SkillFullId;
                            this.SetSkillCDByS2C(sd);
                        }
                    }
                    else if (pageIndex == -1)//变身技能
                    {
                        SkillLogicData skillLogData;
                        int transSkillFullId = PageData.SkillId * 1000 + 1;
                        if (DataTableManager.Get<ConfigSkill>().skillLogicDataMgr.TryGetValue(transSkillFullId, out skillLogData))
                        {
                            SkillInfo orgSkillInfo = WorldSystem.Instance.PlayerSelf.SkillStateInfo.GetSkillInfoByCg(skillLogData.CategoryType);
                            //替换技能
                            SkillInfo si = new SkillInfo(transSkillFullId, 0);
                            if (orgSkillInfo == null)
                            { WorldSystem.Instance.PlayerSelf.SkillStateInfo.AddSkill(si); }
                            else
                            { WorldSystem.Instance.PlayerSelf.SkillStateInfo.ReplaceSkill(orgSkillInfo.SkillId, si); }
                            WorldSystem.Instance.PlayerSelf.SkillController.Init();
                            this.SkillFullId = transSkillFullId;
                        }
                    }
                }
                else//技能孔没有技能
                {
                    // An unlocked but empty seat stores the page's skill id directly, without the
                    // setter, and only hides the icon.
                    this.skillFullId = PageData.SkillId;
                    img_icon.gameObject.SetActive(false);
                }
            }
            else if (PageData.SearUnlock == 0) //未解锁
            {
                return true;
            }
        }
        else
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 外出后重新进入 cd从协议中获取
    /// </summary>
    /// <param name="skilldata"></param>
    private void SetSkillCDByS2C(SkillData skilldata)
    {
        if (category == SkillCategory.kAttack || category == 0) return;
        setSkillCD(category, 0f);
        if (GameGlobal.Data.roleData.SkillsClientCDList == null || GameGlobal.Data.roleData.SkillsClientCDList.Count <= 0) return;
        for (int i = 0; i < GameGlobal.Data.roleData.SkillsClientCDList.Count; i++)
        {
            SkillsClientCDData skillcdData = GameGlobal.Data.roleData.SkillsClientCDList[i];

            if (skilldata.SkillID == skillcdData.SkillID)
            {
                float cdTime = Mathf.Max(0, skillcdData.StartTicks + skillcdData.CdTicks - TimeManager.GetCorrectLocalTimeTick());
                setSkillCD(category, cdTime);
                GameGlobal.Data.roleData.SkillsClientCDList.Remove(skillcdData);
            }
        }
    }

    /// <summary>
    /// Outside the new-player fight it returns true and changes nothing. Inside, it writes the
    /// current full id into SkillStateInfo (adding it or replacing by category), re-inits the
    /// controller and returns false. If the id is unknown it returns true.
    /// </summary>
    private bool checkNewBeeCopySkillData()
    {
        if (!NewBeeFightMgr.Mgr.PreEnter)
        {
            return true;
        }
        SkillLogicData skillLogData;
        if (DataTableManager.Get<ConfigSkill>().skillLogicDataMgr.TryGetValue(SkillFullId, out skillLogData))
        {
            SkillInfo si = new SkillInfo(SkillFullId, 0);
            SkillInfo orgSkillInfo = WorldSystem.Instance.PlayerSelf.SkillStateInfo.GetSkillInfoByCg(skillLogData.CategoryType);
            if (orgSkillInfo == null)
            { WorldSystem.Instance.PlayerSelf.SkillStateInfo.AddSkill(si); }
            else
            { WorldSystem.Instance.PlayerSelf.SkillStateInfo.ReplaceSkill(orgSkillInfo.SkillId, si); }
            WorldSystem.Instance.PlayerSelf.SkillController.Init();
            return false;
        }
        return true;
    }

    /// <summary>
    /// New-player click path. It skips the level, lock and mana checks, and it still casts when the
    /// full id has no logic entry.
    /// </summary>
    private void clickNewBeeCopySkillData()
    {
        SkillLogicData skillLogData;
        if (DataTableManager.Get<ConfigSkill>().skillLogicDataMgr.TryGetValue(SkillFullId, out skillLogData))
        {
            if (skillLogData.SkillId == 1111 && GameGlobal.GetMapSceneUIClass() == SceneUIClasses.AncientBattle && AncientBattleInfo.timeType < 3)
            {
                HintMsgView.Hint(GameGlobal.GetLang("当前无法使用位移技能"));
                return;
            }
            if (skillLogData.CategoryType != SkillCategory.kAttack)
            {
                if (WorldSystem.Instance.PlayerSelf.SkillController.IsCategorySkillInCD(skillLogData.CategoryType))
                {
                    HintMsgView.Hint(GameGlobal.GetLang("技能冷却中"));
                    return;
                }
            }
        }
        this.downSkill();
    }

    /// <summary>
    /// Cooldown events are broadcast per category; only the cell showing that category reacts.
    /// </summary>
    private void setSkillCD(SkillCategory category, float CoolDownTime)
    {
        if (this.Category == category)
        {
            this.SetSkillCDWithoutCategory(CoolDownTime);
        }
    }

    /// <summary>
    /// Input is in milliseconds. Attack and uncategorised skills never show a cooldown, and a value
    /// of zero or less clears it. Otherwise the mask starts at CoolDownTime / skill CD and drains
    /// linearly to 0. For 5000 ms on an 8000 ms skill, it starts at 0.625 and empties over 5 s.
    /// </summary>
    private void SetSkillCDWithoutCategory(float CoolDownTime)
    {
        if (category == SkillCategory.kAttack || category == 0)
        {
            isInCD = false;
            if (null != tw)
            {
                img_cd.fillAmount = 0f;
                txt_cd.text = string.Empty;
                tw.Pause();
                tw.Kill();
            }
            return;
        }

        if (CoolDownTime <= 0)
        {
            isInCD = false;
            if (null != tw)
            {
                img_cd.fillAmount = 0f;
                txt_cd.text = string.Empty;
                tw.Pause();
                tw.Kill();
            }
            return;
        }

        if (null != tw)
        {
            tw.Pause();
            tw.Kill();
        }
        SkillLogicData skillLogData;
        if (DataTableManager.Get<ConfigSkill>().skillLogicDataMgr.TryGetValue(SkillFullId, out skillLogData))
        {
            float time = CoolDownTime / 1000f;
            float last_time = time;

            // This tween lowers the local 'time' to 0 so OnUpdate can read it. 'tw' is then
            // pointed at the fill tween, and the callbacks below attach to that one.
            tw = DOTween.To(() => { return time; }, x => { time = x; }, 0f, time);
            img_cd.fillAmount = (CoolDownTime / skillLogData.CD);
            tw = img_cd.DOFillAmount(0f, time);
            tw.SetEase(Ease.Linear);

            tw.OnStart(() =>
            {
                if (!obj_particle.activeSelf) { obj_particle.SetActive(true); }
                if (par.isPlaying) { par.Stop(); }
                par.Play();
            });

            tw.OnComplete(() =>
            {
                if (!obj_particle.activeSelf) { obj_particle.SetActive(true); }
                if (par.isPlaying) { par.Stop(); }
                par.Play();
                txt_cd.text = string.Empty;
                isInCD = false;
            });

            // last_time is lowered by each frame's delta, and the label shows its integer part
            // plus one. With 4.3 s left it reads 5.
            tw.OnUpdate(() =>
            {
                if (time < 0)
                {
                    txt_cd.text = string.Empty;
                    isInCD = false;
                }
                else
                {
                    isInCD = true;
                    txt_cd.text = ((int)last_time + 1).ToString();
                }
                last_time -= Time.deltaTime;
            });
        }
    }

    /// <summary>
    /// Clears this cell's cooldown whatever its category.
    /// </summary>
    private void ClearSkillCD(LogicEventType e, params object[] t)
    {
        this.SetSkillCDWithoutCategory(0f);

    }


    /// <summary>
    /// The controller's value is multiplied by 1000 to match the millisecond input of setSkillCD.
    /// </summary>
    private void ResetSkillIconCellCD(SkillCategory category)
    {
        float _CoolDouwnTime = WorldSystem.Instance.PlayerSelf.SkillController.GetSkillCD(category);
        this.setSkillCD(category, _CoolDouwnTime * 1000); 
    }

    /// <summary>
    /// Ignored during a transformation. The matching seat takes the skill and plays an unlock
    /// effect: seats 3 to 5 load an animated effect, and the others show the jinenghuoqu object. In
    /// the new-player fight every cell takes the id, whatever its seat. A cell still showing its
    /// lock re-reads the page.
    /// </summary>
    private void getSkillUnlock(int index, int skillId)
    {
        if (GameGlobal.GetTransfigrationId() > 0)
        {
            return;
        }
        if (this.seat == index)
        {
            this.SkillFullId = skillId;
            #region 孔位解锁特效
            if (seat == 3 || seat == 4 || seat == 5)
            {
                NKEffectLoadMgr.Instance.OnCreateSingleEffectOnce("uieffect/skillunlockeff.unity3d", gameObject, null, 0, 0, 0, 1f, EffectLoadComplete);
            }
            else
            {
                jinenghuoqu.SetActive(true);
            }
            #endregion
        }
        if (NewBeeFightMgr.Mgr.PreEnter)
        {
            this.SkillFullId = skillId;
        }
        if (this.img_lock.gameObject.activeSelf)
        {
            this.refreshSkillData();
        }
    }

    /// <summary>
    /// The effect object is destroyed after one second, and its frame sequence plays on the
    /// "unlock" child image.
    /// </summary>
    void EffectLoadComplete(NKEffectLoadRequest loader, GameObject go, int id)
    {
        if (go != null)
        {
            go.transform.localScale = Vector3.one;
            UnityEngine.Object.Destroy(go, 1f);
            Image unlock = go.transform.Find("unlock").GetComponent<Image>();
            if (unlock != null)
            {
                go.GetComponent<SequenceFrameAnimation>().Play(unlock);
            }
        }
    }

    /// <summary>
    /// Ignored during a transformation unless the new-player fight is active. The entry effect
    /// starts before the duplicate check. An id equal to the current skill part is ignored: 12003 /
    /// 1000 = 12, so an incoming 12 changes nothing and keeps the current level.
    /// </summary>
    private void getSkillReplacement(int index, int skillId, bool hasFirstEffect = false)
    {
        if (GameGlobal.GetTransfigrationId() > 0 && !NewBeeFightMgr.Mgr.PreEnter)
        {
            return;
        }
        if (this.seat == index)
        {
            if (hasFirstEffect)
                setCellFirstEffect();
            if (this.SkillFullId / 1000 > 0 && this.SkillFullId / 1000 == skillId)
            {
                return;
            }
            this.SkillFullId = skillId; 
        }
    }

    /// <summary>
    /// Casts this cell's category. A pending entry effect is finished and removed first, and its
    /// loader flag is reset so the next setCellFirstEffect can load it again. Casting is refused
    /// during a job PK. Auto path-finding stops, and non-attack skills interrupt the current
    /// attack, passing an extra flag when the controller is mid basic attack.
    /// </summary>
    private void downSkill()
    {
        if (_objEffect != null)
        {
            aliveFirstEffect();
            UnityEngine.Object.Destroy(_objEffect);
            _loadFitstEffect = false;
        }
        bool isjobPK = GameGlobal.Data.isJobPk;
        if (isjobPK)
        {
            LogicEvnetSystem.Publish(LogicEventName.EVE_HINT_MSG, LogicEventName.GROUP_UI, StringUtils.substitute(GameGlobal.GetLang("战斗尚未开始，无法释放技能")));
            return;
        }
        TaskManager.shared.StopTaskAutoFindRoad(true);

        if (this.category != SkillCategory.kAttack)
        {
            if (WorldSystem.Instance.PlayerSelf != null && WorldSystem.Instance.PlayerSelf.SkillController != null && WorldSystem.Instance.PlayerSelf.SkillController.GetCurretnCategory() == SkillCategory.kAttack)
            {
                GameSkillSystem.Instance.StopAttack(false, true);
            }
            else
            {
                GameSkillSystem.Instance.StopAttack(false);
            }
        }
        GameSkillSystem.Instance.PushSkill(GameSystem.Instance.PlayerSelf, this.category);
    }
}
