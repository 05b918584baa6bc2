/*
 * Drives the main UI skill bar: it shows or hides its root according to the current
 * transfiguration, answers cooldown events with a hint, and swaps between bar and icon views with
 * Spine animations. newBeeFightSetSkill sets slot visibility from a comma-separated skill list and
 * publishes a replacement event per visible slot, keeping the list in preSkills for the next call.
 * GetSkillAnimation loads a flying skill icon asynchronously; LoadSkillObjDone tweens it into its
 * slot and, while a guide plays, reports the unlock using the shared index field. The static
 * instance points at the last box that ran Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Client;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Util;
using TeldeRia.Client.GameObjects;
using UIFramework;
using UIFramework.Core;
using TeldeRia.Common.Manager;

public class MainUI_SkillBox : MonoBehaviour
{
    public GameObject[] eff_list;
    public static MainUI_SkillBox instance;
    private int index;
    private int index2;

    private Dictionary<int, SkillEquipData> SkillData = new Dictionary<int, SkillEquipData>();
    private Dictionary<SkillCategory, Coroutine> skillCd_cor_dic = new Dictionary<SkillCategory, Coroutine>();
    private Dictionary<SkillCategory, Coroutine> skillText_cor_dic = new Dictionary<SkillCategory, Coroutine>();

    private RectTransform root;

    private Spine.Unity.SkeletonGraphic _skeleShow;

    /// <summary>
    /// Skill IDs from the previous non-empty newBeeFightSetSkill list; null until the first one.
    /// </summary>
    private int[] preSkills = null;

    private void Awake()
    {
        instance = this;
        root = transform.Find("root").GetComponent<RectTransform>();
        _skeleShow = transform.Find("root").GetComponent<Spine.Unity.SkeletonGraphic>();
        MonoEventManager.Subscribe<bool>(gameObject, "SkillAndIconSwap", "MainUI", SkillAndIconSwap);
        MonoEventManager.Subscribe<int>(gameObject, LogicEventName.EVE_SKILL_CD_CDCOOL_DOWN, LogicEventName.GROUP_UI, GetSkillState);
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_SKILL_CANNOT_CAST, LogicEventName.GROUP_UI, GetSkillFailed);
        MonoEventManager.Subscribe(gameObject,LogicEventName.EVE_SKILL_CANNOT_CAST, LogicEventName.GROUP_UI, GetSkillCastType);
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_SKILL_CheckUnActive, setSkillAlive);

    }

    void Start()
    {

        // Runs once at start so the root matches the current transfiguration before any
        // EVE_SKILL_CheckUnActive event arrives.
        setSkillAlive(LogicEventType.EVE_SKILL_CheckUnActive, null);
    }

    void GetSkillState(int arge)
    {
        // The cooldown hint is suppressed during auto fighting.
        if (!GameGlobal.IsAutoFighting())
            HintMsgView.Hint(GameGlobal.GetLang("冷却中"));
    }

    void GetSkillCastType()
    {
    }

    private void setSkillAlive(LogicEventType e, object[] T)
    {
        int ResCode = GameGlobal.GetTransfigrationId(0, null);
        var transfigrationNode = DataTableManager.Get<ConfigTransfigure>().GetTransfigureNodeByID(ResCode);

        bool isActive = true;

        // With no transfiguration node the bar stays active; with one, it is active only if the
        // node's SkillSet is non-empty.
        if (transfigrationNode != null)
        {
            isActive = !string.IsNullOrEmpty(transfigrationNode.SkillSet); ;
        }

        // SetActive is called only when the state actually changes.
        if (isActive != root.gameObject.activeInHierarchy)
        {
            root.gameObject.SetActive(isActive);
        }
    }

    /// <summary>
    /// index is 1-based here: index 3 targets root/Skill2/obj_skill_2, whose local position becomes
    /// the tween target.
    /// </summary>
    void GetSkillAnimation(int index, int skillFull)
    {
        SkillLogicData skillLogicData;
        if (DataTableManager.Get<ConfigSkill>().skillLogicDataMgr.TryGetValue(skillFull, out skillLogicData))
        {
            // Kept in the field because the load callback reads it when the tween ends, so a later
            // call before then replaces it.
            this.index = index;
            Transform root = transform.Find(string.Format("root/Skill{0}/obj_skill_{1}", index - 1, index - 1));
            // Skill data, slot position and skillFull travel as m_sysUser, m_sysUser2 and
            // m_sysUser3 to LoadSkillObjDone.
            MeltaZoLoadAysnMgr.Instance.OnRegistCallBack2("View/NewSkillIcon", LoadSkillObjDone, skillLogicData, root.localPosition, skillFull, false);
        }
    }

    public void LoadSkillObjDone(MeltaZoLoadAysnReq req)
    {
        if (req.m_loadObj == null) { return; }
        SkillLogicData sld = req.m_sysUser as SkillLogicData;
        if (sld == null) { return; }
        Vector3 p = (Vector3)req.m_sysUser2;
        int skillFull = (int)req.m_sysUser3;
        GameObject obj_skill = null;
        // With useAB set the loaded object is used as is; otherwise a copy is instantiated.
        if (UIManager.Instance.useAB) obj_skill = req.m_loadObj as GameObject;
        else obj_skill = Instantiate(req.m_loadObj) as GameObject;

        obj_skill.transform.SetParent(transform);
        // The icon starts at a fixed point (-500, 270) in this box's space and moves to the slot
        // position over 1.6 seconds.
        obj_skill.transform.localPosition = new Vector3(-500, 270, 0);
        obj_skill.transform.localScale = Vector3.one;
        Image img_skill = obj_skill.GetComponent<Image>();
        MeltaZoLoadAysnMgr.Instance.OnLoadSprite(img_skill, "skillicon", sld.ShowIconName, false, false);

        LeanTween.moveLocal(obj_skill, p, 1.6f).setEaseInQuad().setOnComplete(() =>
        {
            // The icon is destroyed on completion; unlock events go out only while a guide is
            // playing.
            Destroy(obj_skill);
            //通知技能替换动画播放完毕
            if (GuideManager.IsPlaying())
            {
                LogicEvnetSystem.Publish("even_skill_unlock", LogicEventName.GROUP_UI, index, skillFull);
                LogicEvnetSystem.Publish(LogicEventName.Quick_Skill_Tips, LogicEventName.GROUP_UI);
            }
        });
    }

    private void GetSkillFailed()
    {

    }
    /// <summary>
    /// 初始化技能栏
    /// </summary>
    public void Init()
    {
        // Slots 0 to 6 inclusive, seven in all; each icon has its sprite cleared and is hidden.
        for (int i = 0; i <= 6; i++)
        {
            Transform child = transform.Find(string.Format("root/Skill{0}/obj_skill_{1}/img_icon", i, i));
            child.GetComponent<Image>().sprite = null;
            child.gameObject.SetActive(false);
        }
    }
    //是技能栏和图标交替显示
    private void SkillAndIconSwap(bool bIconShow)
    {
        // animation2 plays when the icon view is shown, animation otherwise, on track 0 without
        // looping.
        string strType = (bIconShow) ? "animation2" : "animation";
        if (_skeleShow != null && _skeleShow.AnimationState != null)
        {
            _skeleShow.AnimationState.SetAnimation(0, strType, false);
        }
    }

    public void newBeeFightSetSkill(string skills, bool reset)
    {
        if (reset)
        {
            // Reset shows every slot and removes any ui_anniu_xuanzhuan child on it.
            for (int i = 0; i <= 6; i++)
            {
                var t = this.transform.Find(string.Format("root/Skill{0}/obj_skill_{1}", i, i));
                var t1 = t.transform.Find("ui_anniu_xuanzhuan");
                if (t1)
                {
                    GameObject.Destroy(t1.gameObject);
                }
                t.gameObject.SetActive(true);
            }
        }
        else
        {
            // An empty list hides all seven slots and leaves preSkills unchanged.
            if (string.IsNullOrEmpty(skills))
            {
                for (int i = 0; i <= 6; i++)
                {
                    var t = this.transform.Find(string.Format("root/Skill{0}/obj_skill_{1}", i, i));
                    t.gameObject.SetActive(false);
                }
            }
            else
            {
                // ss[0] maps to no slot: slot i takes ss[i + 1]. For "100,201,202", slots 0 and 1
                // show 201 and 202, slots 2 to 4 hide, and slots 5 and 6 always hide.
                int[] ss = NKConvert.String2IntArray(skills, ',');

                for (int i = 0; i <= 6; i++)
                {
                    var t = this.transform.Find(string.Format("root/Skill{0}/obj_skill_{1}", i, i));
                    if (i <= 4)
                    {
                        // Read before SetActive: true when the slot is hidden now and either no
                        // earlier list exists or that list's last ID is above 10000; it is sent as
                        // the event's last argument.
                        var notActive = (!t.gameObject.activeSelf && (preSkills == null || preSkills[preSkills.Length - 1] > 10000));
                        //如果所有的技能都是隐藏状态(刚切换角色了)就不显示动画
                        t.gameObject.SetActive(ss.Length > i + 1);
                        if (ss.Length > i + 1)
                        {
                            // The event carries the 1-based slot number i + 1 and that slot's
                            // skill ID.
                            LogicEvnetSystem.Publish("even_skill_replacement", LogicEventName.GROUP_UI, i + 1, ss[i + 1], notActive);
                        }
                    }
                    else
                    {
                        t.gameObject.SetActive(false);
                    }
                }

                this.preSkills = ss;
            }
        }
    }
}
