/*
 * Builds a skill-selection screen for one occupation. On entry it copies the context's occupation,
 * level, owned skills, equipped pages and goods into fields, then sums equipment, gem and
 * set-bonus level additions into dic_add_lv. Next it groups that occupation's configured skills
 * into active skills, each holding its passive sub-skills, and runes. RefreshSkillDataList then
 * updates those models with the player's real level plus bonuses, and the active list, the five
 * equipped slots and the rune list are rebuilt as toggles. All three toggle groups share one tips
 * panel: selecting in one group clears the other two, then moves and refills the panel. OnEnter
 * keeps this order because each step reads what the one before it filled.
 */
using System;
using DG.Tweening;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using UnityEngine;
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Common.Manager;
using UIFramework;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 换技能界面
/// </summary>
public class SkillSelectView : BaseView
{
    /// <summary>
    /// Tips panel shared by the active list, the equipped slots and the rune list; each selection
    /// handler moves its children and fills the three text lines below.
    /// </summary>
    private Transform transTips;
    private Text txt_titleName;
    private Text txt_needLevel;
    private Text txt_tips;
    private Button btn_tipClose;

    private Transform transChangeSkill;
    private Transform transSkillBox;
    private Toggle toggle_skill;
    private GameObject skill_content;

    private GameObject rune_skill_cell;
    private GameObject rune_skill_parent;

    private Transform[] allChild;

    /// <summary>
    /// 技能总表
    /// </summary>
    private Dictionary<int, SkillModel> all_skill_data = new Dictionary<int, SkillModel>();
    /// <summary>
    /// Level bonus keyed by skill ID and summed by AddSubSkillLevel. Key 0 holds a bonus added to
    /// every skill, and other keys add to that one skill only.
    /// </summary>
    private Dictionary<int, int> dic_add_lv = new Dictionary<int, int>();
    /// <summary>
    /// Cloned active-skill toggles under skill_content; RefreshChangeSkill destroys and rebuilds
    /// them on every entry.
    /// </summary>
    private List<UnityEngine.GameObject> All_obj = new List<UnityEngine.GameObject>();
    /// <summary>
    /// 铭文实例
    /// </summary>
    private List<GameObject> rune_obj_list = new List<GameObject>();
    /// <summary>
    /// 技能实例
    /// </summary>
    private List<GameObject> skill_obj_list = new List<GameObject>();

    /// <summary>
    /// 职业
    /// </summary>
    public int Occupation = 0;
    /// <summary>
    /// 道力
    /// </summary>
    public int MagicKa = 0;
    public int Level = 1;

    /// <summary>
    /// These three are static, so every instance of this view shares them. OnEnter sets them and
    /// OnExit sets them back to null.
    /// </summary>
    public static List<SkillData> SkillDataList;
    public static Dictionary<int, SkillEquipData> SkillEquipList;
    public static List<GoodsData> GoodsDataList;

    private bool isPlaySound = false;

    /// <summary>
    /// 技能列表
    /// </summary>
    private List<SkillModel> main_model_list;
    /// <summary>
    /// 铭文列表
    /// </summary>
    private List<SkillModel> rune_model_list;

    /// <summary>
    /// Resolves fixed child paths of the prefab once. A path that is not found makes Find return
    /// null, and the GetComponent call after it then throws.
    /// </summary>
    private void Awake()
    {
        transChangeSkill = transform.Find("Bg/Panel3");
        skill_content = transChangeSkill.Find("ScrollView/Viewport/skill_content").gameObject;
        transSkillBox = transChangeSkill.Find("horizontal_group/group_2/SkillBox");

        transTips = transform.Find("Bg/btn_tips");
        txt_titleName = transform.Find("Bg/btn_tips/img_tips_bg/txt_tips1").GetComponent<Text>();        //第一行技能描述
        txt_needLevel = transform.Find("Bg/btn_tips/img_tips_bg/txt_tips2").GetComponent<Text>();          //第二行技能描述
        txt_tips = transform.Find("Bg/btn_tips/img_tips_bg/txt_tips3").GetComponent<Text>();                    //第三行技能描述
        btn_tipClose = transform.Find("Bg/btn_tips/Image").GetComponent<Button>();

        toggle_skill = transform.Find("Bg/toggle_skill").GetComponent<Toggle>();

        rune_skill_cell = transChangeSkill.Find("horizontal_group/group_1/sv_rune/item_cell").gameObject;
        rune_skill_parent = transChangeSkill.Find("horizontal_group/group_1/sv_rune/Viewport/Content").gameObject;

        // The close button plays a UI sound, then calls UISystem.Pop.
        transform.Find("Bg/BtnClose").GetComponent<Button>().onClick.AddListener(()=>
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            UISystem.Pop(null, true);
        });
    }

    public override void StartEx() {
        base.StartEx();
        // The tips close button only hides the shared panel; toggle selections stay as they are.
        btn_tipClose.onClick.AddListener(()=>
        {
            transTips.gameObject.SetActive(false);
        });
    }

    public override void OnEnter(UIFramework.BaseContext context)
    {
        base.OnEnter(context);
        // Tips start hidden on every entry, whatever state they were left in on exit.
        transTips.gameObject.SetActive(false);
        
        // The context must be a SkillSelectViewContext; any other type makes the as-cast yield
        // null, and the next line throws.
        var skillContext = context as SkillSelectViewContext;
        Occupation = skillContext.Occupation;
        MagicKa = skillContext.MagicKa;
        Level = skillContext.Level;
        SkillDataList = skillContext.SkillDataList;
        SkillEquipList = skillContext.SkillEquipList;
        GoodsDataList = skillContext.GoodsDataList;
        // Bonuses go first because InitSkillData ends in RefreshSkillDataList, which reads
        // dic_add_lv. The rune and skill lists are built after that and read the models it
        // updated.
        RefreshAddLvData();
        InitSkillData();
        RefreshRune();
        RefreshChangeSkill();
        CloseToggleIsOn();
    }

    /// <summary>
    /// Only the occupation, MagicKa and the static lists are reset. Level and the built model lists
    /// keep their values until the next OnEnter rebuilds them.
    /// </summary>
    public override void OnExit(UIFramework.BaseContext context)
    {
        base.OnExit(context);
        Occupation = 0;
        MagicKa = 0;
        SkillDataList = null;
        SkillEquipList = null;
        GoodsDataList = null;
    }

    public void Update()
    {

        // While a guide step is active (a nonzero id), taps leave the tips as they are.
        if (GuideManager.CurrentGuideId != 0)
        {
            return;
        }

        // Because && binds tighter than ||, the test is a left mouse press over UI, or a first
        // touch over UI; either one hides the tips.
        if (Input.GetMouseButtonDown(0) && EventSystem.current.IsPointerOverGameObject() || (Input.touchCount > 0 && EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId)))
        {
            transTips.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 关闭toggle选中状态
    /// </summary>
    private void CloseToggleIsOn()
    {
        // Switch-off is allowed on all three groups so that every toggle can be off at the same
        // time. Each selection handler disallows it again for the group that gains a selection.
        transSkillBox.GetComponent<ToggleGroup>().allowSwitchOff = true;
        rune_skill_parent.GetComponent<ToggleGroup>().allowSwitchOff = true;
        skill_content.GetComponent<ToggleGroup>().allowSwitchOff = true;

        if (All_obj != null && All_obj.Count > 0)
        {
            foreach (GameObject t in All_obj)
            {
                t.GetComponent<Toggle>().isOn = false;
            }
        }

        if (rune_obj_list != null && rune_obj_list.Count > 0)
        {
            foreach (GameObject obj in rune_obj_list)
            {
                obj.GetComponent<Toggle>().isOn = false;
            }

        }

        if (skill_obj_list != null && skill_obj_list.Count > 0)
        {
            foreach (GameObject obj in skill_obj_list)
            {
                obj.GetComponent<Toggle>().isOn = false;
            }
        }
    }

    /// <summary>
    /// 初始化技能列表
    /// </summary>
    private void InitSkillData()
    {
        // Rebuilds the lookup table and both model lists from the whole skill config table,
        // keeping only rows whose Occupation matches the field set in OnEnter.
        all_skill_data.Clear();


        main_model_list = new List<SkillModel>();
        rune_model_list = new List<SkillModel>();
        //遍历配置表,获取职业的所有技能，添加到技能总表
        bool isFirst = false;
        // The config holds several rows per skill. HasSkill keeps only the first row seen for each
        // ResID in a list. Only the first MAIN row with EffectType 0 is ever kept; later ones hit
        // continue, which also skips the all_skill_data insert at the end of the loop.
        foreach (var dat in DataTableManager.Get <ConfigSkill>().skillLogicDataMgr)
        {
            var sld = SkillModel.GetSkillModel(dat.Value);
            if (sld.Occupation != this.Occupation)
            {
                continue;
            }

            switch (sld.SkillType)
            {
                case SkillType.MAIN:    //主动技能
                    if (!HasSkill(main_model_list, sld.ResID))
                    {
                        if (sld.EffectType == 0)
                        {
                            if (!isFirst)
                                isFirst = true;
                            else
                                continue;
                        }

                        main_model_list.Add(sld);
                    };
                    break;
                // A sub-skill attaches to the main skill whose ResID equals its Effectskill. If
                // that main skill is not listed yet, its level-1 row (Effectskill * 1000 + 1, e.g.
                // 205 → 205001) is loaded and added. If that row is missing too, continue drops
                // the sub-skill entirely, including from all_skill_data.
                case SkillType.SUB:     //被动技能，获取父类
                    SkillModel mainSkill = null;
                    int index = main_model_list.FindIndex((SkillModel s) => s.ResID == sld.Effectskill);
                    if (index != -1)
                    {
                        mainSkill = main_model_list[index];
                    }
                    else
                    {
                        SkillLogicData data = null;
                        if (DataTableManager.Get<ConfigSkill>().skillLogicDataMgr.TryGetValue(sld.Effectskill * 1000 + 1, out data))
                        {
                            mainSkill = SkillModel.GetSkillModel(data);
                            main_model_list.Add(mainSkill);
                            if (!all_skill_data.ContainsKey(mainSkill.ResID))
                                all_skill_data.Add(mainSkill.ResID, mainSkill);
                        }
                        else
                            continue;
                    }
                    // SubSkillList starts null on a fresh model and is created on first use.
                    if (mainSkill.SubSkillList == null)
                    {
                        mainSkill.SubSkillList = new List<SkillModel>();
                    }
                    if (!HasSkill(mainSkill.SubSkillList, sld.ResID))
                    {
                        mainSkill.SubSkillList.Add(sld);
                    }

                    break;
                // Runes go into their own flat list, one per ResID.
                case SkillType.RUNE:    //铭文
                    if (!HasSkill(rune_model_list, sld.ResID))
                        rune_model_list.Add(sld);
                    break;
            }

            if (!all_skill_data.ContainsKey(sld.ResID))
                all_skill_data.Add(sld.ResID, sld);
        }
        //技能列表按技能激活等级的先后顺序排序
        main_model_list.Sort((x, y) => {
            return x.ActivateLevel <= y.ActivateLevel ? -1 : 1;
        });
        // Runs after the lists exist because it updates the models stored in all_skill_data, which
        // are the same objects held in the lists.
        RefreshSkillDataList();
    }

    /// <summary>
    /// For each owned skill, the bonus is dic_add_lv[0] plus dic_add_lv[SkillID]. It loads the row
    /// SkillID * 1000 + SkillLevel (skill 101 at level 3 → 101003), builds a model from it with the
    /// DbID and bonus, and passes that model with the stored one to SkillModel.CopySkillModel.
    /// Skills missing from all_skill_data, or whose level row is missing, are skipped.
    /// </summary>
    public void RefreshSkillDataList()
    {
        SkillModel orgSkill = null;
        SkillData skillData;
        SkillLogicData sld = null;
        if (SkillDataList != null)
        {
            for (int i = 0; i < SkillDataList.Count; i++)
            {
                skillData = SkillDataList[i];
                int realLevel = skillData.SkillLevel;
                int subLv = 0;
                if (dic_add_lv.ContainsKey(0))
                {
                    subLv += dic_add_lv[0];
                }
                if (dic_add_lv.ContainsKey(skillData.SkillID))
                {
                    subLv += dic_add_lv[skillData.SkillID];
                }
                if (all_skill_data.TryGetValue(skillData.SkillID, out orgSkill) &&
                    DataTableManager.Get<ConfigSkill>().skillLogicDataMgr.TryGetValue(skillData.SkillID * 1000 + realLevel, out sld))
                {
                    var sm = SkillModel.GetSkillModel(sld, skillData.DbID, subLv);
                    SkillModel.CopySkillModel(orgSkill, sm);
                }
            }
        }
    }

    /// <summary>
    /// 是否有该技能
    /// </summary>
    /// <param name="list"></param>
    /// <param name="skill_res_id"></param>
    /// <returns></returns>
    bool HasSkill(List<SkillModel> list, int skill_res_id)
    {
        // A linear match on ResID. It keeps one model per ResID in each list.
        return list.FindIndex(x => x.ResID == skill_res_id) > -1;
    }

    private void RefreshAddLvData()
    {
        // Cleared and rebuilt on every entry, so bonuses from an earlier visit do not add up.
        dic_add_lv.Clear();

        //装备技能                                            
        if (GoodsDataList != null)
        {
            for (int i = 0; i < GoodsDataList.Count; i++)
            {
                GoodsData goodsData = GoodsDataList[i];
                if (goodsData == null)
                    continue;
                // Only goods with Using == 1 count. In EpicPro.online, effect IDs 48, 49 and 51
                // add their value to the shared key 0. IDs 50 and 52 add it to the entry's own
                // skillID. Other IDs are ignored.
                if (goodsData.Using == 1)
                {
                    Property pro = goodsData.EpicPro;
                    if (pro != null)
                    {
                        if (pro.online != null)
                        {
                            foreach (int key in pro.online.Keys)
                            {
                                EquipProAgile tempPro = null;
                                if (pro.online.TryGetValue(key, out tempPro))
                                {
                                    if (tempPro.vale != null)
                                    {
                                        foreach (var proAgile in tempPro.vale)
                                        {
                                            switch (proAgile.effectID)
                                            {
                                                case 48:
                                                    AddSubSkillLevel(0, proAgile.vale);
                                                    break;
                                                case 49:
                                                    AddSubSkillLevel(0, proAgile.vale);
                                                    break;
                                                case 50:
                                                    AddSubSkillLevel(proAgile.skillID, proAgile.vale);
                                                    break;
                                                case 51:
                                                    AddSubSkillLevel(0, proAgile.vale);
                                                    break;
                                                case 52:
                                                    AddSubSkillLevel(proAgile.skillID, proAgile.vale);
                                                    break;
                                            }
                                        }
                                    }

                                }
                            }
                        }
                    }
                    int gemSkillLevel = 0;
                    // A gem lookup with 85 adds its level to key 0 only when
                    // GlobalMethod.GetGemSkillLevel returns true.
                    if(GlobalMethod.GetGemSkillLevel(goodsData,85,out gemSkillLevel))
                    {
                        AddSubSkillLevel(0, gemSkillLevel);
                    }
                }
            }
        }

        //装备套装效果增加技能等级   途径4
        if (MagicWeaponManager.Instance.CurrentActiveSetDict != null)
        {
            // The parameter value is a comma-separated list indexed by
            // GameGlobal.Data.roleData.Occupation, not by the Occupation field. An index past the
            // end of the list, or an entry that is not a number, throws.
            string[] occupationParams = DataTableManager.Get<ConfigSystemParams>().Dict["XianjiaFabaoSuitID"].Value.Split(',');

            int firstPartId = int.Parse(occupationParams[GameGlobal.Data.roleData.Occupation]);

            List<FabaoSetAttrReplaceData> tempReplaceList = MagicWeaponManager.Instance.ReplaceSetDataList;

            // Set keys take the form "<firstPartId>/<i>" for i = 1 to 4 (e.g. 7/1 through 7/4).
            // Only keys present in CurrentActiveSetDict are processed, and i also selects
            // AttrNum[i-1] below.
            for(int i = 1; i < 5; i++)
            {
                string key = firstPartId.ToString() + "/" + i.ToString();
                if (MagicWeaponManager.Instance.CurrentActiveSetDict.ContainsKey(key))
                {
                    FabaoSetDataItem setDataItem = DataTableManager.Get<ConfigFabaoSet>().GetFabaoSetDataItemById(key);
                    Dictionary<int, int> setParameterDic = MagicWeaponManager.Instance.ParseFabaoSuitParameter(setDataItem.SuitParameter);

                    foreach (List<long> instanceIdList in MagicWeaponManager.Instance.CurrentActiveSetDict[key])
                    {
                        // Each list is one group of instance IDs. Its count is compared against
                        // each parameter key, which is the number needed for that entry.
                        int actractiveSetNum = instanceIdList.Count;

                        foreach (var parameterPairItem in setParameterDic)
                        {
                            int actractiveItemNum = parameterPairItem.Key;
                            // The first entry whose needed count is not met breaks the loop.
                            // Entries after it are not checked, even if their own count would be
                            // met.
                            if (actractiveSetNum >= actractiveItemNum)
                            {
                                FabaoSetParamDataItem fabaoSetParamDataItem = DataTableManager.Get<ConfigFabaoSetParam>().GetFabaoSetParamDataItemById(parameterPairItem.Value);

                                GemCombinationNode gemCombinationNode =null;
                                if(DataTableManager.Get<ConfigGemCombination>().GemCombinationXmlDic.TryGetValue(fabaoSetParamDataItem.EffectId,out gemCombinationNode))
                                {
                                    // The effect defaults to ActivateEffect1[0]. A replacement
                                    // entry that matches the current lan index, this set and this
                                    // effect overrides it, and the last match in the list wins.
                                    int equipSuitEffectId = gemCombinationNode.ActivateEffect1[0];

                                    for (int replaceIndex = 0; replaceIndex < tempReplaceList.Count; replaceIndex++)
                                    {
                                     if (tempReplaceList[replaceIndex].FabaoLanIndex == MagicWeaponManager.Instance.CurrentSelectFabaoLanIndex && tempReplaceList[replaceIndex].SetId == firstPartId && tempReplaceList[replaceIndex].EffectId == fabaoSetParamDataItem.EffectId)
                                     {
                                       equipSuitEffectId = tempReplaceList[replaceIndex].ResultAttrId;
                                     }
                                    }

                                 //增加技能等级
                                 if (equipSuitEffectId == 84)
                                 {
                                   // Only effect 84 adds skill levels. Attribute 84's AttrNum[i-1]
                                   // goes to key 0, so set key i uses the i-th value (e.g. key 7/3
                                   // uses AttrNum[2]).
                                   FabaoAttrDataItem fabaoAttrDataItem = DataTableManager.Get<ConfigFabaoAttr>().GetFabaoAttrDataItemById(84);
                                   AddSubSkillLevel(0, fabaoAttrDataItem.AttrNum[i-1]);
                                 }

                                }
                              }
                          else
                              {
                                break;
                              }
                          }
                       }
                    }

                }
        }
    }

    private void AddSubSkillLevel(int skillid, int addvalue)
    {
        // IDs above 10000 are reduced to the skill ID by integer division (101003 → 101). Small
        // IDs, and the all-skills key 0, pass through unchanged.
        if (skillid > 10000)
        {
            skillid = skillid / 1000;
        }
        int tempAddValue = 0;
        // Adds to an existing total or creates a new one, so several sources for the same key add
        // up.
        if (dic_add_lv.TryGetValue(skillid, out tempAddValue))
        {
            tempAddValue += addvalue;
            dic_add_lv[skillid] = tempAddValue;
        }
        else
        {
            dic_add_lv.Add(skillid, addvalue);
        }
    }

    #region 技能列表
    public void RefreshChangeSkill()
    {
        // Old clones are destroyed before rebuilding. Unity's Destroy takes effect at the end of
        // the frame, so they stay under skill_content until then.
        for(int i = 0; i< All_obj.Count; i++)
        {
            Destroy(All_obj[i]);
        }
        All_obj.Clear();
        for (var albi = 0; albi < main_model_list.Count; albi++)
        {
            SkillModel smodel = main_model_list[albi];
            // Each active skill gets a clone of the template toggle_skill, with icon, level text
            // and localized name set before it is parented and activated.
            GameObject temp = Instantiate(toggle_skill.gameObject);

            Image skilImg = temp.transform.Find("Background/img_skill_icon").GetComponent<Image>();
            skilImg.LoadSprite("skillicon", smodel.ShowIconName, false, null, false);
            Text isOpen = temp.transform.Find("Background/lab_skill_level").GetComponent<Text>();
            isOpen.text = SkillView.GetSkillLevelStr(smodel, true);
            Text skilName = temp.transform.Find("Background/lab_skill_name").GetComponent<Text>();
            skilName.text = GameGlobal.GetLang(smodel.ShowName);
            temp.transform.SetParent(skill_content.transform);
            temp.transform.localPosition = Vector3.zero;
            temp.transform.localScale = Vector3.one;
            temp.SetActive(true);

            Toggle m_toggle = temp.GetComponent<Toggle>();
            m_toggle.isOn = false;

            // The closure needs its own copy of the loop index. The handler uses it as the list
            // position that sets the tip's x offset.
            int saveI = albi;

            #region 技能界面
            // Owned skills (found in SkillDataList) keep the level text from SkillView. Unowned
            // ones show the 未领悟 text and a gray icon. Both branches attach the same selection
            // handler.
            int index = SkillDataList.FindIndex(x => x.SkillID == smodel.ResID);
            if (index > -1)
            {
                m_toggle.onValueChanged.AddListener((bool ison) => { 
                    SetTransParentPos(ison, saveI, smodel);
                });
            }
            else//没有技能
            {
                isOpen.text = GameGlobal.GetLang("未领悟");
                SkillView.SetImageGray(temp.transform.Find("Background/img_skill_icon").GetComponent<Image>(), true);
                m_toggle.onValueChanged.AddListener((bool ison) => { 
                    SetTransParentPos(ison, saveI, smodel);
                });
            }
            All_obj.Add(temp);
            #endregion

            // RefreshSkillDesc runs only for the first skill in sorted order, with its SkillId.
            if(albi == 0)
            {
                RefreshSkillDesc(smodel.SkillId);
            }
        }

        // The equipped slots always show page 1 here.
        RefreshSkillBoxBySystem(1);
    }

    #region 按钮事件
    private void SetTransParentPos(bool isOn, int index, SkillModel smodel)
    {
        // Only selection acts. When a skill is turned off, the panel stays until Update, the close
        // button or another handler hides it.
        if (isOn)
        {
            // Clears the runes and slots and disallows switch-off in this group, so one active
            // skill stays selected.
            transSkillBox.GetComponent<ToggleGroup>().allowSwitchOff = true;
            rune_skill_parent.GetComponent<ToggleGroup>().allowSwitchOff = true;
            skill_content.GetComponent<ToggleGroup>().allowSwitchOff = false;
            if (rune_obj_list != null && rune_obj_list.Count > 0)
            {
                foreach (GameObject obj in rune_obj_list)
                {
                    obj.GetComponent<Toggle>().isOn = false;
                }

            }
            if (skill_obj_list != null && skill_obj_list.Count > 0)
            {
                foreach (GameObject obj in skill_obj_list)
                {
                    obj.GetComponent<Toggle>().isOn = false;
                }
            }

            transTips.gameObject.SetActive(true);
            // The panel's x follows list position: -375 + index * 120, e.g. index 2 → -135. The
            // pointer image uses the same x and sits 29 units lower.
            transTips.Find("img_tips_bg").localPosition = new Vector2(-375 + (index * 120), -24);
            transTips.Find("Image").localPosition = new Vector2(-375 + (index * 120), -53);

            // Owned skills show name, level and description, except EffectType 0, which shows no
            // level. Unowned skills show name and description only.
            int skillIndex = SkillDataList.FindIndex(x => x.SkillID == smodel.ResID);
            if (skillIndex > -1)
            {
                if (smodel.EffectType == 0)
                    txt_titleName.text = string.Format(GameGlobal.GetLang("{0}        \n{1}"), GlobalMethod.ChangeStrColor(GameGlobal.GetLang(smodel.ShowName), "34c3ff"), GameGlobal.GetLang(smodel.ShowDescription));
                else
                    txt_titleName.text = string.Format(GameGlobal.GetLang("{0}        {1}级\n{2}"), GlobalMethod.ChangeStrColor(GameGlobal.GetLang(smodel.ShowName), "34c3ff"), smodel.SkillLevel, GameGlobal.GetLang(smodel.ShowDescription));

            }
            else
                txt_titleName.text = string.Format(GameGlobal.GetLang("{0}\n{1}"), GlobalMethod.ChangeStrColor(GameGlobal.GetLang(smodel.ShowName), "34c3ff"), GameGlobal.GetLang(smodel.ShowDescription));

            // Up to two passive sub-skills are shown, each only when owned: the first in
            // txt_needLevel under a 被动 header, the second in txt_tips. If the first is not owned,
            // both lines are hidden even when the second is owned.
            if (smodel.SubSkillList != null && smodel.SubSkillList.Count > 0)
            {
                int subIndex = SkillDataList.FindIndex(x => x.SkillID == smodel.SubSkillList[0].ResID);
                int subIndex2 = smodel.SubSkillList.Count > 1 ? SkillDataList.FindIndex(x => x.SkillID == smodel.SubSkillList[1].ResID) : -1;
                if (subIndex == -1 && subIndex2 == -1 || subIndex == -1 && subIndex2 > -1)
                {
                    txt_needLevel.gameObject.SetActive(false);
                    txt_tips.gameObject.SetActive(false);
                }

                else if (subIndex > -1 && subIndex2 == -1)
                {
                    string subValueStr = "\n" + GameGlobal.GetLang("<color=#ff3d3d>被动</color>\n\n") + string.Format(GameGlobal.GetLang("{0}        {1}级\n{2}"), GlobalMethod.ChangeStrColor(GameGlobal.GetLang(smodel.SubSkillList[0].ShowName), "34c3ff"), smodel.SubSkillList[0].SkillLevel, GameGlobal.GetLang(smodel.SubSkillList[0].ShowDescription));
                    txt_needLevel.text = subValueStr;
                    txt_needLevel.gameObject.SetActive(true);
                    txt_tips.gameObject.SetActive(false);
                }

                else if (subIndex > -1 && subIndex2 > -1)
                {
                    string subValueStr = "\n" + GameGlobal.GetLang("<color=#ff3d3d>被动</color>\n\n") + string.Format(GameGlobal.GetLang("{0}        {1}级\n{2}"), GlobalMethod.ChangeStrColor(GameGlobal.GetLang(smodel.SubSkillList[0].ShowName), "34c3ff"), smodel.SubSkillList[0].SkillLevel, GameGlobal.GetLang(smodel.SubSkillList[0].ShowDescription));
                    txt_needLevel.text = subValueStr;

                    string subValueStr2 = "\n" + string.Format(GameGlobal.GetLang("{0}        {1}级\n{2}"), GlobalMethod.ChangeStrColor(GameGlobal.GetLang(smodel.SubSkillList[1].ShowName), "34c3ff"), smodel.SubSkillList[1].SkillLevel, GameGlobal.GetLang(smodel.SubSkillList[1].ShowDescription));
                    txt_tips.text = subValueStr2;
                    txt_needLevel.gameObject.SetActive(true);
                    txt_tips.gameObject.SetActive(true);
                }

            }
            else
            {
                txt_needLevel.gameObject.SetActive(false);
                txt_tips.gameObject.SetActive(false);
            }

            GlobalMethod.PlayUISound("ui_6", "ui");
        }
    }

    /// <summary>
    /// 显示技能详细信息（技能进入处）
    /// </summary>
    /// <param name="skillid"></param>
    private void RefreshSkillDesc(int skillId)
    {
        // Builds current-level text from row skillId and next-level text from row skillId + 1.
        // When skillId + 1 has no row, it appends the max-level notice instead.
        SkillLogicData cursld = null;
        SkillLogicData nextsld = null;
        string strCur = string.Empty;
        if (DataTableManager.Get<ConfigSkill>().skillLogicDataMgr.TryGetValue(skillId, out cursld))
        {
            strCur = string.Format("<color=#1DF26D>{0}：</color>\n", GameGlobal.GetLang("当前等级"));
            strCur += cursld.ShowDescription;
        }
        if (DataTableManager.Get<ConfigSkill>().skillLogicDataMgr.TryGetValue(skillId + 1, out nextsld))
        {
            strCur += string.Format("\n\n<color=#fff43d>{0}：</color>\n", GameGlobal.GetLang("下一等级"));
            strCur += nextsld.ShowDescription;
        }
        else
        {
            strCur += string.Format("\n\n<color=#fff43d>{0}</color>", GameGlobal.GetLang("已达到最高等级"));
        }
    }
    #endregion

    #region 刷新技能（创建界面后可换技能）

    private void RefreshSkillBoxBySystem(int page = 1)
    {
        // The five slots obj_skill_1 to obj_skill_5 already exist in the prefab and are reused
        // rather than cloned; only the tracking list is cleared.
        skill_obj_list.Clear();
        //技能位的数量为5
        for (int i = 0; i < 5; i++)
        {
            SkillModel skillDes = null;

            GameObject obj = transChangeSkill.Find(string.Format("horizontal_group/group_2/SkillBox/obj_skill_{0}", i + 1)).gameObject;
            Toggle toggle = obj.GetComponent<Toggle>();
            toggle.isOn = false;

            int saveI = i;
            #region 技能装备图标显示
            Image icon = transChangeSkill.Find(string.Format("horizontal_group/group_2/SkillBox/obj_skill_{0}/img_icon", i + 1)).GetComponent<Image>();
            // A slot counts as equipped when SkillEquipList has the page and that page's PageData
            // has the slot key i + 1, since slot keys there start at 1.
            if (SkillEquipList != null && SkillEquipList.ContainsKey(page) && SkillEquipList[page].PageData != null && SkillEquipList[page].PageData.ContainsKey(i + 1))
            {
                SkillEquipPageDataData equipData = SkillEquipList[page].PageData[i + 1];
                toggle.enabled = true;
                toggle.graphic.gameObject.SetActive(true);
                // The icon sprite comes from main_model_list, and whether the icon or the lock
                // image shows depends on SearUnlock.
                GetSkillIconPath(icon, equipData.SkillId, equipData.SearUnlock);
                skillDes = GetSkillModelBySkillID(equipData.SkillId);

                // A handler is attached only when the equipped skill is found in main_model_list.
                // Otherwise the slot shows an icon but opens no tips.
                if (skillDes != null)
                {
                    toggle.onValueChanged.AddListener((bool ison) => {
                        SetTransSkillPos(ison, saveI, skillDes);
                    });
                }
            }
            else//没有装备 隐藏
            {
                // An empty slot hides its check graphic and icon, shows the lock image, and
                // disables the toggle so it cannot be picked.
                toggle.isOn = false;
                toggle.graphic.gameObject.SetActive(false);
                icon.gameObject.SetActive(false);
                icon.transform.parent.Find("img_lock").gameObject.SetActive(true);
                toggle.enabled = false;
            }
            #endregion
            skill_obj_list.Add(obj);
        }
    }

    private void SetTransSkillPos(bool isOn, int index, SkillModel smodel)
    {
        // Unlike the list handlers, turning a slot off hides the tips.
        if (isOn)
        {
            rune_skill_parent.GetComponent<ToggleGroup>().allowSwitchOff = true;
            skill_content.GetComponent<ToggleGroup>().allowSwitchOff = true;
            // Clears the active list and runes, and keeps one slot selected by disallowing
            // switch-off here.
            transSkillBox.GetComponent<ToggleGroup>().allowSwitchOff = false;

            if (All_obj != null && All_obj.Count > 0)
            {
                foreach (GameObject t in All_obj)
                {
                    t.GetComponent<Toggle>().isOn = false;
                }
            }

            if (rune_obj_list != null && rune_obj_list.Count > 0)
            {
                foreach (GameObject obj in rune_obj_list)
                {
                    obj.GetComponent<Toggle>().isOn = false;
                }

            }

            transTips.gameObject.SetActive(true);
            // Every slot uses the same fixed panel position, unlike the index-based offsets of the
            // two lists.
            transTips.Find("img_tips_bg").localPosition = new Vector2(62, -26);
            transTips.Find("Image").localPosition = new Vector2(61, -10);

            txt_titleName.text = string.Format(GameGlobal.GetLang("{0}        {1}级"), GlobalMethod.ChangeStrColor(GameGlobal.GetLang(smodel.ShowName), "34c3ff"), smodel.SkillLevel);
            // EffectType 0 shows the name without a level. The description always goes to
            // txt_tips, and txt_needLevel is hidden.
            if (smodel.EffectType == 0)
                txt_titleName.text = string.Format(GameGlobal.GetLang("{0}"), GlobalMethod.ChangeStrColor(GameGlobal.GetLang(smodel.ShowName), "34c3ff"));
            else
                txt_titleName.text = string.Format(GameGlobal.GetLang("{0}        {1}级"), GlobalMethod.ChangeStrColor(GameGlobal.GetLang(smodel.ShowName), "34c3ff"), smodel.SkillLevel);

            txt_needLevel.gameObject.SetActive(false);
            txt_tips.text = GameGlobal.GetLang(smodel.ShowDescription);
            txt_tips.gameObject.SetActive(true);
            GlobalMethod.PlayUISound("ui_6", "ui");
        }
        else
            transTips.gameObject.SetActive(false);
    }

    /// <summary>
    /// 获得技能icon资源地址
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private void GetSkillIconPath(Image img, int id, int unlock)
    {
        int index = -1;
        try
        {
            // Any exception in the lookup is logged and leaves index at -1, so the image keeps
            // whatever sprite it already had.
            index = main_model_list.FindIndex((SkillModel x) => x.ResID == id);
        }
        catch
        {
            NKDebugTool.LogWarning("theVulueNoFind");
        }
        if (index != -1)
        {
            img.LoadSprite("skillicon", main_model_list[index].ShowIconName, false, null, false);
        }
        // Visibility depends only on unlock. Above 0 shows the icon; 0 shows the lock image; a
        // negative value hides both.
        img.gameObject.SetActive(unlock > 0);
        img.transform.parent.Find("img_lock").gameObject.SetActive(unlock == 0);
    }

    private SkillModel GetSkillModelBySkillID(int id)
    {
        // Returns the shared model from main_model_list, or null when the ID is absent or the
        // lookup throws.
        SkillModel result = null;
        int index = -1;
        try
        {
            index = main_model_list.FindIndex((SkillModel x) => x.ResID == id);
        }
        catch
        {
            NKDebugTool.LogWarning("theVulueNoFind");
        }
        if (index != -1)
        {
            result = main_model_list[index];
        }
        return result;
    }
    #endregion

    #endregion

    #region 铭文
    public void RefreshRune()
    {
        // Skips entries that are already destroyed, because Unity objects compare equal to null
        // after destruction.
        for (int i = 0; i < rune_obj_list.Count; i++)
        {
            if(rune_obj_list[i] != null)
                Destroy(rune_obj_list[i]);
        }
        rune_obj_list.Clear();
        for (var i = 0; i < rune_model_list.Count; i++)
        {
            SkillModel smodel = rune_model_list[i];
            // UIUtility.AddCell is given the rune template, the content parent and a zero position
            // to produce each cell.
            GameObject temp = UIUtility.AddCell(rune_skill_cell, rune_skill_parent.transform, Vector3.zero);
            Image skilImg = temp.transform.Find("img_icon_bg/img_icon").GetComponent<Image>();
            skilImg.LoadSprite("skillicon", smodel.ShowIconName, true, null, false);
            Text skilName = temp.transform.Find("txt_title").GetComponent<Text>();
            skilName.text = GameGlobal.GetLang(smodel.ShowName);
            Text skilLv = temp.transform.Find("img_mask/Text").GetComponent<Text>();
            // Unowned runes get a gray icon and no level text. Owned runes show Lv plus the
            // model's SkillLevel, e.g. Lv3, in the color D6B075.
            int index = SkillDataList.FindIndex(x => x.SkillID == smodel.ResID);
            SkillView.SetImageGray(skilImg, !(index > -1));

            if (index > -1)
            {
                skilLv.text = GlobalMethod.ChangeStrColor(string.Format("Lv{0}", smodel.SkillLevel), "D6B075");
                skilLv.gameObject.SetActive(true);

            }
            else
                skilLv.gameObject.SetActive(false);

            Toggle m_toggle = temp.GetComponent<Toggle>();
            m_toggle.isOn = false;
            // Per-iteration copy of the index, so each handler keeps its own rune position for the
            // tip offset.
            int saveI = i;
            m_toggle.onValueChanged.AddListener((bool ison) =>
            {
                SetRuneTipsPos(ison, saveI, smodel);
            });

            rune_obj_list.Add(temp);
        }
    }

    private void SetRuneTipsPos(bool isOn, int index, SkillModel smodel)
    {
        // Only selection acts. Turning a rune off leaves the panel as it is.
        if (isOn)
        {
            // This group disallows switch-off while the other two allow it, and their toggles are
            // then cleared.
            rune_skill_parent.GetComponent<ToggleGroup>().allowSwitchOff = false;
            skill_content.GetComponent<ToggleGroup>().allowSwitchOff = true;
            transSkillBox.GetComponent<ToggleGroup>().allowSwitchOff = true;

            if (All_obj != null && All_obj.Count > 0)
            {
                foreach (GameObject t in All_obj)
                {
                    t.GetComponent<Toggle>().isOn = false;
                }
            }

            if (skill_obj_list != null && skill_obj_list.Count > 0)
            {
                foreach (GameObject obj in skill_obj_list)
                {
                    obj.GetComponent<Toggle>().isOn = false;
                }
            }

            transTips.gameObject.SetActive(true);
            // Uses the same x formula as the active list, -375 + index * 120, but higher: y 40 for
            // the panel and 80 for the pointer.
            transTips.Find("img_tips_bg").localPosition = new Vector2(-375 + (index * 120), 40);
            transTips.Find("Image").localPosition = new Vector2(-375 + (index * 120), 80);

            txt_titleName.text = string.Format(GameGlobal.GetLang("{0}               {1}"), GlobalMethod.ChangeStrColor(GameGlobal.GetLang("铭文"), "34c3ff"), GameGlobal.GetLang(smodel.ShowName));
            // The current-level line appears only for runes found in SkillDataList. The
            // description is always shown.
            int runeIndex = SkillDataList.FindIndex(x => x.SkillID == smodel.ResID);
            if (runeIndex > -1)
            {
                string runeValueStr = string.Format("{0}        {1}", GlobalMethod.ChangeStrColor(GameGlobal.GetLang("当前等级"), "6ab3ec"), smodel.SkillLevel);
                txt_needLevel.text = runeValueStr;

                txt_needLevel.gameObject.SetActive(true);
            }
            else
                txt_needLevel.gameObject.SetActive(false);


            txt_tips.text = GameGlobal.GetLang(smodel.ShowDescription);

            txt_tips.gameObject.SetActive(true);
            GlobalMethod.PlayUISound("ui_6", "ui");
        }
    }

    #endregion

    #region 获取技能

    /// <summary>
    /// 获取技能
    /// </summary>
    /// <param name="skillid"></param>
    /// <returns></returns>
    public SkillModel GetSkillModel(int skillid, int skillDBId = 0)
    {
        // Uses skillid as the config key as given. The bonus is dic_add_lv[0] plus
        // dic_add_lv[data.ResID], the same rule RefreshSkillDataList uses. Returns null when no
        // row exists.
        SkillLogicData data = null;
        if (DataTableManager.Get<ConfigSkill>().skillLogicDataMgr.TryGetValue(skillid, out data))
        {

            int subLv = 0;
            if (dic_add_lv.ContainsKey(0))
            {
                subLv += dic_add_lv[0];
            }
            if (dic_add_lv.ContainsKey(data.ResID))
            {
                subLv += dic_add_lv[data.ResID];
            }
            return SkillModel.GetSkillModel(data, skillDBId, subLv);
        }

        return null;
    }
    #endregion
}
