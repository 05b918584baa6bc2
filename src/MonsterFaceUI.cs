/*
 * Shows the currently selected target (another player, a pet, an NPC or a monster) in a UI panel
 * with portrait, level, name, an HP bar that drains with an animation, and buff icons that open a
 * tips list. Assigning TargetMonster drives the refresh: it puts a selection ring on the target's
 * world object, rebuilds the buff icons, sets the portrait, fills the labels through HpUpdate and
 * hides the ring on the previously selected character. After that, the events subscribed in Awake
 * keep HP, buffs and pet names current, and each handler ignores ids other than the current
 * target's. Rings are loaded from asset bundles into an object pool and renamed to their bundle
 * name, which is how the show, hide and exists helpers find them again. The setter relies on the
 * child references Awake caches, so Awake must have run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Resource;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Scene;
using TeldeRia.Client.Skill;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.AI;
using Object = UnityEngine.Object;

public class MonsterFaceUI : MonoBehaviour
{
    /// <summary>
    /// Id of the character shown; the TargetMonster setter fills it, HP events are filtered against
    /// it, and it is the key for WorldSystem lookups in the icon, info and HP code.
    /// </summary>
    [HideInInspector] public int MonsterID;
    [HideInInspector] public int NpcID;
    /// <summary>
    /// Id whose buffs the icons last showed; RefreshBuff compares the new target against it to
    /// decide whether every icon must be reset first. Starts at 0.
    /// </summary>
    int oldOtherId;

    /// <summary>
    /// Rows built by Btn_clickZoneCallBack; their count decides the tips panel's height in
    /// SetShowTipsPanel.
    /// </summary>
    List<BufferTipsItem> bufferTipsList = new List<BufferTipsItem>();
    Text monsterLevel;
    Text monsterName;
    Text monsterBlood;
    Slider sld_hp;
    Image img_blink;
    Image monsterIcon;
    Button btn_monsterInfo;
    Transform Rect_AddBuff;
    Transform Rect_SubBuff;
    /// <summary>
    /// One icon per buff config id. Icons are reset, never removed, so entries outlive a target
    /// switch and a later buff with the same id reuses the same icon.
    /// </summary>
    Dictionary<int, DBBufferBoxItem> dic_buff_list = new Dictionary<int, DBBufferBoxItem>();
    Button Btn_clickZone;
    Transform buffertipslistBox;
    Transform bufferContent;
    RectTransform scrollView;
    ScrollRect scrollRect;
    Transform monsterType;
    Text txt_monsterType;

    /// <summary>
    /// Re-finds the blink overlay by the same path Awake uses and hides it, so a leftover drain
    /// highlight is not visible when the panel reappears.
    /// </summary>
    public void SetShow()
    {
        gameObject.SetActive(true);
        img_blink = transform.Find("monsterInfo/sld_hp/Fill Area/Fill/img_blink").GetComponent<Image>();
        img_blink.gameObject.SetActive(false);

    }

    /// <summary>
    /// Both ring helpers are called because each one does nothing when the target carries no ring
    /// of its kind.
    /// </summary>
    public void DisShow()
    {
        gameObject.SetActive(false);

        if (targetMonster != null)
        {
            SpecialGameObjectMonster(targetMonster.Id, false);
            SpecialGameObjectNpc(targetMonster.Id, false);
        }
    }

    /// <summary>
    /// Child lookups use fixed hierarchy paths; if a child in the prefab is renamed, Find returns
    /// null and the chained GetComponent call throws.
    /// </summary>
    void Awake()
    {
        // The int payload is a character id; OnMonsterHpChangeCallBack drops ids other than
        // MonsterID.
        MonoEventManager.Subscribe<int>(gameObject, LogicEventName.EvE_MonsetrHPChange, LogicEventName.GROUP_UI, OnMonsterHpChangeCallBack);
        // The long argument goes to AddBuffItem's leftTime, the same slot RefreshBuff fills with
        // -1 or a value divided by 1000.
        MonoEventManager.Subscribe<Buff, long>(gameObject, "OtherBufferRefresh", "AddBuff", AddBuffItem);
        MonoEventManager.Subscribe<Buff>(gameObject, "OtherBufferRefresh", "DelBuff", DelBuffItem);
        MonoEventManager.Subscribe<int, string>(gameObject, LogicEventName.EVE_PetChangeName, LogicEventName.GROUP_UI, UpdatePetName);

        monsterIcon = transform.Find("monsterInfo/btn_head/Image/img_head").GetComponent<Image>();
        sld_hp = transform.Find("monsterInfo/sld_hp").GetComponent<Slider>();
        img_blink = transform.Find("monsterInfo/sld_hp/Fill Area/Fill/img_blink").GetComponent<Image>();
        btn_monsterInfo = transform.Find("monsterInfo/btn_head").GetComponent<Button>();
        monsterType = transform.Find("monsterType");
        txt_monsterType = transform.Find("monsterType/Text").GetComponent<Text>();

        Rect_AddBuff = transform.Find("DBBufferBox/Scroll View/Viewport/Content/add_box");
        Rect_SubBuff = transform.Find("DBBufferBox/Scroll View/Viewport/Content/sub_box");
        Btn_clickZone = transform.Find("DBBufferBox/BufferMonsterFace").GetComponent<Button>();
        bufferContent = transform.Find("DBBufferBox/box_content");
        buffertipslistBox = transform.Find("DBBufferBox/box_content/Scroll View/Viewport/Content");
        scrollView = transform.Find("DBBufferBox/box_content/Scroll View").GetComponent<RectTransform>();
        scrollRect = transform.Find("DBBufferBox/box_content/Scroll View").GetComponent<ScrollRect>();
        Btn_clickZone.onClick.AddListener(Btn_clickZoneCallBack);
        btn_monsterInfo.onClick.AddListener(Onbtn_monsterInfo);
        // The sound is bound to pointer-down, separately from onClick, so it plays at press time.
        EventTriggerListener.Get(btn_monsterInfo.gameObject, null).onDown = Onbtn_monsterInfo_Sound;
    }

    /// <summary>
    /// While a guide is running (CurrentGuideId nonzero) nothing is closed. Otherwise, any new left
    /// press or first touch closes the buff tips panel, unless the pointer is over an object named
    /// NOTIMG or BufferMonsterFace, the buff click zone itself.
    /// </summary>
    void Update()
    {
        if (GuideManager.CurrentGuideId != 0)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
        {
            // A null result means no UI object is under the pointer, so a press in the 3D world
            // also closes the tips.
            GameObject tmpObj = UIUtility.GetOverUIObj();
            if (null == tmpObj)
            {
                bufferContent.gameObject.SetActive(false);
            }
            else if (tmpObj.name != "NOTIMG" && tmpObj.name != "BufferMonsterFace")
            {
                bufferContent.gameObject.SetActive(false);
            }
        }
    }

    void Onbtn_monsterInfo_Sound(GameObject obj)
    {
        GlobalMethod.PlayUISound("ui_8", "ui");
    }

    /// <summary>
    ///  点击头像着有数据
    /// </summary>
    void Onbtn_monsterInfo()
    {
        // cuPetData is non-null only while the current target is a pet; the setter clears it and
        // SetMonsterIcon or HpUpdate set it again.
        if (cuPetData != null)
        {
            return;
        }

        NKCharacterInfo roleInfo = WorldSystem.Instance.GetCharacterById(MonsterID);
        if (roleInfo != null)
        {
            RoleInfo info = roleInfo.CastRoleInfo();
            if (info != null && info.RoleData.OnClickTipShow <= 0)
            {
                GameNetworkManager.Request_OtherRoleInfo(MonsterID, (int)eViewInfoType.VIEW_INFO_TYPE_MONSTER);
            }
        }
    }

    /// <summary>
    /// 正在点击着的目标
    /// </summary>
    private NKCharacterInfo targetMonster = null;

    /// <summary>
    /// 最后一次点击的目标
    /// </summary>
    private NKCharacterInfo lasterMonster = null;

    /// <summary>
    /// The order in the setter matters. cuPetData is cleared first so the pet branches can set it
    /// again, and MonsterID is assigned before SetMonsterIcon and HpUpdate because both look the
    /// character up by MonsterID.
    /// </summary>
    public NKCharacterInfo TargetMonster
    {
        get { return targetMonster; }
        set
        {
            cuPetData = null;
            targetMonster = value;
            MonsterID = value.Id;
            ShowTargetHpBar(targetMonster);
            RefreshBuff();
            SetMonsterIcon();
            // With binit set, the next playHPAnim run jumps straight to the new value without a
            // blink, so switching targets does not animate a drain from the previous target's HP.
            // playHPAnim clears the flag.
            binit = true;
            HpUpdate(value.Id);
            // The old ring is hidden only when the previous target is a different character that
            // still exists in the world; selecting the same character again keeps its ring.
            if (lasterMonster != null && lasterMonster.Id != targetMonster.Id
                && WorldSystem.Instance.GetCharacterById(lasterMonster.Id) != null)
            {
                HideInLastMonsterSelect(lasterMonster);
            }
            lasterMonster = targetMonster;
        }
    }

    /// <summary>
    /// 刷新buffer图标
    /// </summary>
    void RefreshBuff()
    {
        if (targetMonster.Id != oldOtherId)
        {
            oldOtherId = targetMonster.Id;
            DelAllBuffItem();
        }
        if (TargetMonster != null && TargetMonster.m_buffs != null && TargetMonster.m_buffs.Count > 0)
        {
            foreach (Buff buff in TargetMonster.m_buffs)
            {
                if (buff.durationTime < 0)
                {
                   AddBuffItem(buff, -1);
                }
                else
                {
                    AddBuffItem(buff, (long)(buff.BuffLeftTime()/1000.0f));
                }
            }
        }
    }


    /// <summary>
    /// Ignored when the panel is inactive or the buff belongs to another character. The first buff
    /// with a given config id creates an icon; later calls reuse it and overwrite its buff and
    /// time, so two buffs with the same id share one icon.
    /// </summary>
    void AddBuffItem(Buff buff, long leftTime)
    {
        // Buff events that arrive while the panel is hidden are dropped; the next TargetMonster
        // assignment rebuilds the icons from m_buffs.
        if (!gameObject.activeSelf)
            return;
        if (targetMonster == null || targetMonster.Id != buff.m_RoleID)
        {
            return;
        }

        if (targetMonster.Id == buff.m_RoleID)
        {
            DBBufferBoxItem addBufferBox = null;
            NodeBuff bufferLogicNode = DataTableManager.Get<ConfigBuff>().GetNodeByID(buff.id);
            if (!dic_buff_list.TryGetValue(buff.id, out addBufferBox))
            {
                addBufferBox = GlobalMethod.NEW<DBBufferBoxItem>(null);
                // IsDebuff equal to 1 puts the icon in sub_box; any other value puts it in
                // add_box.
                addBufferBox.transform.SetParent(bufferLogicNode.IsDebuff != 1
                                                      ? Rect_AddBuff : Rect_SubBuff);
                // Resetting the local position and scale after reparenting makes the icon sit at
                // the layout origin at unit size instead of keeping values from its creation.
                addBufferBox.transform.localPosition = Vector3.zero;
                addBufferBox.transform.localScale = Vector3.one;
                dic_buff_list.Add(buff.id, addBufferBox);
            }

            addBufferBox.buff = buff;

            if (null != addBufferBox)
            {
                addBufferBox.SetBuffCD(bufferLogicNode, leftTime);
            }
        }
    }

    /// <summary>
    /// The icon is reset, not destroyed, so its dictionary entry stays in place for the next buff
    /// with the same id.
    /// </summary>
    void DelBuffItem(Buff buff)
    {
        if (!gameObject.activeSelf)
            return;
        if (targetMonster == null || targetMonster.Id != buff.m_RoleID)
        {
            return;
        }

        if (targetMonster.Id == buff.m_RoleID)
        {
            DBBufferBoxItem addBufferBox = null;
            if (dic_buff_list.TryGetValue(buff.id, out addBufferBox))
            {
                addBufferBox.ResetItemInfo();
            }
        }
    }

    /// <summary>
    /// Resets every cached icon and keeps each of them in the dictionary for reuse.
    /// </summary>
    void DelAllBuffItem()
    {
        if (dic_buff_list == null || dic_buff_list.Count <= 0)
        {
            return;
        }

        foreach (var value in dic_buff_list.Values)
        {
            value.ResetItemInfo();
        }
    }

    /// <summary>
    /// 弹出图标介绍
    /// </summary>
    public void Btn_clickZoneCallBack()
    {
        if (dic_buff_list != null && dic_buff_list.Count > 0)
        {
            UIUtility.DestroyAllChild(buffertipslistBox);
            bufferTipsList.Clear();

            foreach (var pair in dic_buff_list)
            {
                if (pair.Value.gameObject.activeSelf)
                {
                    BufferTipsItem bfTips = GlobalMethod.NEW<BufferTipsItem>(null);
                    bfTips.transform.SetParent(buffertipslistBox);
                    bfTips.transform.localPosition = Vector3.zero;
                    bfTips.transform.localScale = Vector3.one;
                    bfTips.buff = pair.Value.buff;
                    bfTips.SetBuffCD(pair.Key, pair.Value.lefttime);
                    bufferTipsList.Add(bfTips);
                }
            }

            SetShowTipsPanel();
        }
    }

    /// <summary>
    /// Scrolls the list back to the top by setting the content's y to 0. Below six rows the view is
    /// 80 units per row with clamped scrolling, for example 3 rows give a height of 240; from six
    /// rows on the height is fixed at 408 with elastic scrolling. The width is always 530.
    /// </summary>
    void SetShowTipsPanel()
    {
        buffertipslistBox.localPosition = new Vector3(buffertipslistBox.localPosition.x, 0, buffertipslistBox.localPosition.z);
        int iNum = bufferTipsList.Count;
        if (iNum == 0)
            bufferContent.gameObject.SetActive(false);
        if (iNum < 6)
        {
            bufferContent.gameObject.SetActive(true);
            scrollView.sizeDelta = new Vector2(530, iNum * 80);
            scrollRect.movementType = ScrollRect.MovementType.Clamped;
        }
        else if (iNum >= 6)
        {
            bufferContent.gameObject.SetActive(true);
            scrollView.sizeDelta = new Vector2(530, 408);
            scrollRect.movementType = ScrollRect.MovementType.Elastic;
        }
    }

    /// <summary>
    /// 点击了其他地方，隐藏掉光圈
    /// </summary>
    private void HideInLastMonsterSelect(NKCharacterInfo monster)
    {
        NKCharacterInfo info = null;
        info = WorldSystem.Instance.GetCharacterById(monster.Id);

        if (info.CastRoleInfo() != null)
        {
            if (IsHaveSpecialEffectNpc(monster.Id))
            {
                SpecialGameObjectNpc(monster.Id, false);
            }
        }
        else if (info.CastRolePetInfo() != null)
        {
            if (IsHaveSpecialEffectNpc(monster.Id))
            {
                SpecialGameObjectNpc(monster.Id, false);
            }
        }
        else if (info.CastNpcInfo() != null)
        {
            // This is the same set of types that ShowTargetHpBar groups under its monster label.
            if (info.CastNpcInfo().NpcType == 101 ||
                info.CastNpcInfo().NpcType == 201 ||
                info.CastNpcInfo().NpcType == 301 || info.CastNpcInfo().NpcType == 2800)
            {
                if(IsHaveSpecialEffectMonster(monster.Id))
                {
                    SpecialGameObjectMonster(monster.Id, false);
                }
            }

            if (info.CastNpcInfo().NpcType == 1)
            {
                if (IsHaveSpecialEffectNpc(monster.Id))
                {
                    SpecialGameObjectNpc(monster.Id, false);
                }
            }
        }
    }

    /// <summary>
    /// 点击人物需要做的特效
    /// </summary>
    /// <param name="monster"></param>
    private void ShowTargetHpBar(NKCharacterInfo monster)
    {
        NKCharacterInfo info = null;
        info = WorldSystem.Instance.GetCharacterById(monster.Id);
        if (info != null && info.CastRoleInfo() != null)
        {
            if(IsHaveSpecialEffectNpc(monster.Id))
            {
                SpecialGameObjectNpc(monster.Id, true);
                return;
            }

            GameObject roleObj = GameSystem.Instance.GetGameObject(monster.Id);
            if (roleObj == null)
            {
                return;
            }

            Vector3 localScale = roleObj.GetComponent<Transform>().localScale;
            // With localScale.x 0.5 and SelectRadius 1, the radius is 2 * 1 * 2 = 4.
            float radius = (float)(1 / localScale.x) * info.SelectRadius * 2.0f;
            AddSpecialGameObjects(roleObj, string.Empty, "quan.unity3d", roleObj.layer, 1.0f, radius);
        }
        else
        {
            if (info.CastRolePetInfo() != null)
            {          
                if (IsHaveSpecialEffectNpc(monster.Id))
                {
                    SpecialGameObjectNpc(monster.Id, true);
                    return;
                }

                GameObject roleObj = GameSystem.Instance.GetGameObject(monster.Id);
                Vector3 localScale = roleObj.GetComponent<Transform>().localScale;
                float radius = (float)(1 / localScale.x) * info.SelectRadius * 2.0f;
                // Pets and NPCs attach under a child named Dummy001 when it exists;
                // AddSpecialGameObjects falls back to the root otherwise.
                AddSpecialGameObjects(roleObj, "Dummy001", "quan.unity3d", roleObj.layer, 1.0f, radius);
                return;
            }
            else if (info.CastNpcInfo() != null)
            {
                NpcInfo npcInfo = info.CastNpcInfo();
                switch (npcInfo.NpcType)
                {
                    //怪物
                    case 101:
                    case 201:
                    case 301:
                    case 2800:
                        {
                            if (IsHaveSpecialEffectMonster(monster.Id))
                            {
                                SpecialGameObjectMonster(monster.Id, true);
                            }
                            else
                            {
                                GameObject monsterObj = GameSystem.Instance.GetGameObject(monster.Id);

                                Vector3 localScale = monsterObj.GetComponent<Transform>().localScale;
                                float radius = (float)(1 / localScale.x) * npcInfo.m_monsterNode.SelectRadius * 2.0f;
                                MonsterData cData = null;
                                // A transformed monster uses the SelectRadius of its
                                // transfiguration config node instead of the base monster's, but
                                // only when a SystemMonsters entry has a MonsterTransfiguration
                                // and that node is found.
                                if (GameGlobal.Data.SystemMonsters.TryGetValue(monster.Id, out cData) && cData.MonsterTransfiguration != null)
                                {
                                    MonsterTransfigurationNode node = DataTableManager.Get<ConfigMonsterTransfiguration>().GetNodeById(cData.MonsterTransfiguration.ID);
                                    if (node != null)
                                    {
                                        radius = (float)(1 / localScale.x) * node.SelectRadius * 2.0f;
                                    }
                                }
                                AddSpecialGameObjects(monsterObj, "Dummy001", "guaiwuxuanzhong.unity3d", monsterObj.layer, 1.0f, radius);
                            }
                        }
                        break;
                    //NPC
                    case 1:
                        {
                            if (IsHaveSpecialEffectNpc(monster.Id))
                            {
                                SpecialGameObjectNpc(monster.Id, true);
                            }
                            else
                            {
                                GameObject npcObj = GameSystem.Instance.GetGameObject(monster.Id);
                                Vector3 localScale = npcObj.GetComponent<Transform>().localScale;
                                float radius = (float)(1 / localScale.x) * npcInfo.m_NPCInfoNode.SelectRadius * 2.0f;
                                AddSpecialGameObjects(npcObj, "Dummy001", "quan.unity3d", npcObj.layer, 1.0f, radius);
                            }
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Finds the ring by the name AddSpecialGameObjects gives the pooled instance; a ring that is
    /// still loading is not found yet.
    /// </summary>
    public bool IsHaveSpecialEffectMonster(int id)
    {
        GameObject cObj = GameSystem.Instance.GetGameObject(id);
        GameObject guangQuan = GameUtility.FindGameObjectByName(cObj, "guaiwuxuanzhong.unity3d");
        return guangQuan != null;
    }

    public bool IsHaveSpecialEffectNpc(int id)
    {
        GameObject cObj = GameSystem.Instance.GetGameObject(id);
        GameObject guangQuan = GameUtility.FindGameObjectByName(cObj, "quan.unity3d");
        return guangQuan != null;
    }

    /// <summary>
    /// Sets the world X angle back to -90 and keeps Y and Z, the same tilt used at creation;
    /// because rotation is in world space, this also undoes any tilt picked up from the parent
    /// since then.
    /// </summary>
    private void SpecialGameObjectMonster(int id, bool isShow = false)
    {
        GameObject cObj = GameSystem.Instance.GetGameObject(id);
        if (cObj != null)
        {
            GameObject guangQuan = GameUtility.FindGameObjectByName(cObj, "guaiwuxuanzhong.unity3d");
            if (guangQuan != null)
            {
                Vector3 vec3_Rotation = guangQuan.transform.rotation.eulerAngles;
                guangQuan.transform.rotation = Quaternion.Euler(new Vector3(-90, vec3_Rotation.y, vec3_Rotation.z));
                guangQuan.gameObject.SetActive(isShow);
            }
        }
    }

    /// <summary>
    /// Same as SpecialGameObjectMonster, for the ring named quan.unity3d.
    /// </summary>
    private void SpecialGameObjectNpc(int id, bool isShow = false)
    {
        GameObject cObj = GameSystem.Instance.GetGameObject(id);
        if (cObj != null)
        {
            GameObject guangQuan = GameUtility.FindGameObjectByName(cObj, "quan.unity3d");
            if (guangQuan != null)
            {
                Vector3 vec3_Rotation = guangQuan.transform.rotation.eulerAngles;
                guangQuan.transform.rotation = Quaternion.Euler(new Vector3(-90, vec3_Rotation.y, vec3_Rotation.z));
                guangQuan.gameObject.SetActive(isShow);
            }
        }
    }

    /// <summary>
    /// Works on the current target, not on the argument: it hides both ring kinds and then the
    /// panel.
    /// </summary>
    public void RemoveObject(NKCharacterInfo removeObj)
    {
        if (targetMonster != null)
        {
            SpecialGameObjectMonster(targetMonster.Id, false);
            SpecialGameObjectNpc(targetMonster.Id, false);
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The label is looked up on first use, so this write-only property can be used before any
    /// other initialisation.
    /// </summary>
    public string MonsterLevel
    {
        set
        {
            if (monsterLevel == null)
            {
                monsterLevel = transform.Find("monsterInfo/txt_level").GetComponent<Text>();
            }
            monsterLevel.text = value;
        }
    }

    /// <summary>
    /// The text is set through LanguagesManager instead of being assigned to the Text directly.
    /// </summary>
    public string MonsterName
    {
        set
        {
            if (monsterName == null)
            {
                monsterName = transform.Find("monsterInfo/txt_name").GetComponent<Text>();
            }
            LanguagesManager.Instance.ResumeLocalizationInfo(monsterName,value);
        }
    }

    public string MonsterBlood
    {
        set
        {
            if (monsterBlood == null)
            {
                monsterBlood = transform.Find("monsterInfo/txt_hp").GetComponent<Text>();
            }
            monsterBlood.text = value;
        }
    }

    /// <summary>
    /// Target fill of the HP bar as a fraction of the maximum; the slider only follows it through
    /// playHPAnim.
    /// </summary>
    float hpValue;
    /// <summary>
    /// Setting the value stops any running drain by name and restarts it, so a new hit during an
    /// animation continues from the slider's current position. Coroutines only start on an object
    /// that is active in the hierarchy; while hidden, only the stored value changes.
    /// </summary>
    public float HPValue
    {
        get { return hpValue; }
        set
        {
            hpValue = value;
            StopCoroutine("playHPAnim");
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine("playHPAnim");
            }
        }
    }

    bool binit = false;    
    /// <summary>
    /// Works in thousandths. A drop that does not follow a target switch shows the blink at full
    /// alpha and steps the slider down over at most 50 waits of 0.01 s; anything else snaps to the
    /// value and ends. Going from 1.0 to 0.5 gives a base step of 500 / 50 = 10, raised to about 20
    /// at the first step, 10 at step 25 and clamped to 1 near the end, so the drain slows as it
    /// finishes.
    /// </summary>
    IEnumerator playHPAnim()
    {
        WaitForSeconds waitSec001 = new WaitForSeconds(0.01f);
        int nSldValue = (int)(sld_hp.value * 1000);
        int nOldValue = nSldValue;
        int nHPValue = (int)(HPValue * 1000);
        if (sld_hp.value > HPValue && !binit)
        {
            img_blink.color = new Color(1, 1, 1, 1);
        }
        else
        {
            img_blink.gameObject.SetActive(false);
            sld_hp.value = HPValue;
            binit = false;
            yield break;
        }

        for (int i = 0; i < 50; i++)
        {
            // The loop stops once the slider reaches the target; the minimum step of 1 keeps
            // progress going when the late correction term turns negative.
            if (nSldValue <= nHPValue)
            {
                break;
            }
            int dhp = (int)((nOldValue - nHPValue) / 50.0f);
            dhp += (int)((dhp / 75.0f) * (25 - i) * 3);
            if (dhp < 1)
            {
                dhp = 1;
            }
            nSldValue -= dhp;
            sld_hp.value = (float)(nSldValue / 1000.0f);
            // The blink overlay is stretched horizontally to the slider's current fraction while
            // it drains.
            img_blink.rectTransform.localScale = new Vector3(sld_hp.value, 1, 1);
            yield return waitSec001;
        }
        // The slider is set to the exact value after the loop, which also covers truncation and
        // the 50-step cap; the blink then fades by 0.2 alpha per frame, so it lasts five frames.
        sld_hp.value = HPValue;
        while (img_blink.color.a > 0)
        {
            img_blink.color = new Color(1, 1, 1, img_blink.color.a - 0.2f);
            yield return null;
        }
        NKCharacterInfo info = null;
        info = WorldSystem.Instance.GetCharacterById(MonsterID);
        // An object named PetFaceUI stays visible; any other panel hides itself when its target
        // has left the world or its HP is zero or below.
        if (gameObject.name != "PetFaceUI")
        {
            if (info == null || info.Hp <= 0)
            {
                img_blink.gameObject.SetActive(false);
                gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 设置头像
    /// </summary>
    void SetMonsterIcon()
    {
        bufferContent.gameObject.SetActive(false);
        NKCharacterInfo info = WorldSystem.Instance.GetCharacterById(MonsterID);
        if (info != null && info.CastRoleInfo() != null)
        {
            monsterType.gameObject.SetActive(false);
            RoleInfo roleInfo = info.CastRoleInfo();
            GlobalMethod.GetRoleHead(monsterIcon.gameObject, roleInfo.Occupation, roleInfo.RoleData.RoleSex);
        }
        else
        {
            if (info.CastNpcInfo() != null)
            {
                NpcInfo npcInfo = info.CastNpcInfo();
                if (npcInfo.NpcType == 1)
                {
                    monsterType.gameObject.SetActive(false);
                    if (string.IsNullOrEmpty(npcInfo.m_NPCInfoNode.Icon))
                    {
                        NKDebugTool.LogError("Npcicon 没有配 id = " + npcInfo.m_NPCInfoNode.ID);
                    }
                    else
                    {
                        // The NPC icon setting has the form bundle/asset and must contain a slash,
                        // otherwise iconParts[1] throws.
                        string[] iconParts = npcInfo.m_NPCInfoNode.Icon.Split('/');
                        string bundleName = iconParts[0];
                        string assetName = iconParts[1];
                        MeltaZoLoadAysnMgr.Instance.OnLoadSprite(monsterIcon, bundleName, assetName);
                    }
                }
                else
                {
                    monsterType.gameObject.SetActive(true);
                    string monstterTypeString = GlobalMethod.SetBloodTextType(npcInfo.m_monsterNode.AimType);
                    LanguagesManager.Instance.SetText(txt_monsterType, monstterTypeString);
                    MeltaZoLoadAysnMgr.Instance.OnLoadSprite(monsterIcon, "SpineMainUI", "N_guaiwutouxiang");
                }
            }
            else if(info.CastRolePetInfo() != null)
            {
                #region 宠物头像
                monsterType.gameObject.SetActive(false);
                cuPetData = null;
                // Setting cuPetData here is what makes Onbtn_monsterInfo ignore clicks on a pet's
                // portrait.
                cuPetData = info.CastRolePetInfo();
                string keyString = cuPetData.PetMonsterData.PetTemplateID + "/" + cuPetData.PetMonsterData.PetStage;
                PetTypeConfig cData = DataTableManager.Get<ConfigPetType>().PetTypeMgr[keyString];
                MeltaZoLoadAysnMgr.Instance.OnLoadSprite(monsterIcon, "mainui", cData.PetIcon);
                #endregion
            }
        }
    }

    #region 对目标对象怪物计算血量， pet血量
    /// <summary>
    /// The parameter hides the field of the same name, hence the this. qualifier in the comparison.
    /// </summary>
    public void OnMonsterHpChangeCallBack(int MonsterID)
    {
        if (this.MonsterID != MonsterID)
        {
            return;
        }
        HpUpdate(MonsterID);
    }
    #endregion

    #region 修改目标对象宠物的名称
    /// <summary>
    /// Points to the current target's pet data and is null for other targets; the TargetMonster
    /// setter clears it.
    /// </summary>
    private PetsInfo cuPetData;

    /// <summary>
    /// Updates the cached name and the label only when the renamed pet is the current target;
    /// renames of other pets are ignored.
    /// </summary>
    void UpdatePetName(int petRoleId, string name)
    {
        if (cuPetData != null && cuPetData.RoleID == petRoleId)
        {
            cuPetData.Name = name;
            MonsterName = name;
        }
    }
    #endregion

    /// <summary>
    /// 怪物名称血条更新
    /// </summary>
    /// <param name="MonsterID"></param>
    public void HpUpdate(int MonsterID)
    {
        NKCharacterInfo info = null;
        info = WorldSystem.Instance.GetCharacterById(MonsterID);
        if (info != null && info.CastRoleInfo() != null)
        {
            RoleInfo roleInfo = info.CastRoleInfo();
            if (roleInfo.RoleData == null)
            {
                return;
            }
            // Produces text such as "LV:5".
            MonsterLevel = String.Format("LV:{0}", roleInfo.RoleData.Level);
            MonsterName = GlobalMethod.GetCurrentMapDisplayRoleName(roleInfo);

            // In the guild scene, a player whose BattleWhichSide is 998 shows BHName instead of
            // the display name chosen just above.
            if (GameGlobal.GetMapSceneUIClass(-1) == SceneUIClasses.GuildSence &&
                roleInfo.RoleData.BattleWhichSide == 998)
            {
                MonsterName = roleInfo.RoleData.BHName;
            }

            // Casting to float avoids integer division: 350 of 1000 gives 0.35 rather than 0.
            HPValue = roleInfo.RoleData.LifeV / (float)roleInfo.RoleData.MaxLifeV;
            MonsterBlood = String.Format("{0}/{1}", roleInfo.RoleData.LifeV, roleInfo.RoleData.MaxLifeV);
        }
        else if (info.CastRolePetInfo() != null)
        {
            cuPetData = info.CastRolePetInfo();

            if (cuPetData.PetMonsterData == null)
            {
                return;
            }
            int[] XueTiaoType;
            MonsterNode cData = DataTableManager.Get<ConfigMonsters>().GetMonsterXmlNodeByID(cuPetData.PetMonsterData.ExtensionID);
            XueTiaoType = cData.XueTiaoType;
            MonsterLevel = String.Format("LV:{0}", cuPetData.PetLevel);
            MonsterName = cuPetData.Name;
            if (info.HpMAX > 0)
            {
                HPValue = info.Hp / (float)info.HpMAX;
                MonsterBlood = String.Format("{0}/{1}", info.Hp, info.HpMAX);
            }
        }
        else
        {
            if (info.CastNpcInfo() != null)
            {
                NpcInfo npcInfo = info.CastNpcInfo();
                switch (npcInfo.NpcType)
                {
                    //怪物
                    case 101:
                    case 201:
                    case 301:
                    case 2800:
                        MonsterData MonsterDataInfo = null;
                        // Without client-side fighting the data comes from the SystemMonsters
                        // entry and its config node; with it, the data comes from m_monsterNode on
                        // the NPC info.
                        if (!NDKSporeMgr.Instance.m_bUseClientFight)
                        {
                            if (GameGlobal.Data.SystemMonsters.ContainsKey(MonsterID))
                            {
                                GameGlobal.Data.SystemMonsters.TryGetValue(MonsterID, out MonsterDataInfo);
                                int[] XueTiaoType;
                                MonsterNode cData = DataTableManager.Get<ConfigMonsters>().GetMonsterXmlNodeByID(MonsterDataInfo.ExtensionID);
                                XueTiaoType = cData.XueTiaoType;
                                // Labels are refreshed only when the config's first XueTiaoType
                                // value is 1 or 2; otherwise they keep what was shown before.
                                if (XueTiaoType[0] == 1 || XueTiaoType[0] == 2)
                                {
                                    changHp(info, MonsterDataInfo.RoleName, MonsterDataInfo.MonsterLevel);
                                }
                            }
                        }
                        else
                        {
                            if (npcInfo.m_monsterNode != null)
                            {
                                changHp(info, npcInfo.m_monsterNode.SName, npcInfo.m_monsterNode.Level);
                            }
                        }
                        break;
                    //NPC
                    case 1:
                        MonsterLevel = String.Format("LV:{0}", 200);
                        if (npcInfo.m_NPCInfoNode != null)
                        {
                            MonsterName = npcInfo.m_NPCInfoNode.SName;
                        }
                        HPValue = 1;
                        MonsterBlood = string.Empty;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Positive HP sets the fraction and the text, for example "350/1000". HP of zero or below
    /// hides the panel instead of showing an empty bar.
    /// </summary>
    private void changHp(NKCharacterInfo info, string name, int level)
    {
        MonsterLevel = String.Format("LV:{0}", level);
        MonsterName = name;
        if (info.Hp > 0)
        {
            HPValue = info.Hp / (float)info.HpMAX;
            MonsterBlood = String.Format("{0}/{1}", info.Hp, info.HpMAX);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 添加光圈特效
    /// 1：quan.unity3d
    /// 2：guaiwuxuanzhong.unity3d
    /// </summary>
    /// <param name="root"></param>
    /// <param name="gjDianName"></param>
    /// <param name="decoName"></param>
    /// <param name="layer"></param>
    /// <param name="particlescale"></param>
    /// <param name="localScale"></param>
    public void AddSpecialGameObjects(GameObject root, string gjDianName, string decoName, int layer, float particlescale = 1.0f, float localScale = 1.0f)
    {
        GameObject gjDian = GameUtility.FindGameObjectByName(root, gjDianName);
        if (null == gjDian)
            gjDian = root;
        // This check only takes effect when root itself is null.
        if (null == gjDian)
            return;
        string path = string.Format("specialeffect/{0}", decoName);
        NKAssetBundleLoadMgr.Instance.OnRegistCallBack(path, (obj) =>
        {
            GameObject tmp = obj.m_loadObj as GameObject;
            if (tmp == null)
                return;
            // The instance comes from the shared CommonObjPool rather than a fresh Instantiate;
            // the pool is set to disable objects it hides.
            NKPoolObject poolObj = 
                TeldeRiaObjectPoolMgr.Instance.OnGetPoolObject("CommonObjPool", obj.m_path, obj.m_loadObj as GameObject
                , -1, false, NKPoolObject.PoolHideType.disable);
            if(poolObj == null)
                return;
            GameObject pObj = poolObj.m_object;
            if (pObj == null)
            {
                return;
            }
            // The rename is required: the lookups by name in IsHaveSpecialEffectMonster,
            // IsHaveSpecialEffectNpc and the show and hide helpers depend on it.
            pObj.name = decoName;
            GameUtility.AddChild(gjDian, pObj);
            // Copying root's tag to the effect and all its children gives the ring the same tag as
            // the character it marks.
            GameUtility.ReplaceTagInChildren(pObj, root.tag);
            Vector3 vec3_Rotation = pObj.transform.rotation.eulerAngles;
            pObj.transform.rotation = Quaternion.Euler(new Vector3(-90, vec3_Rotation.y, vec3_Rotation.z));
            pObj.transform.localScale = Vector3.one * localScale;
        });
    }

    
}
