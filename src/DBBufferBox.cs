/*
 * Shows the local player's buff and debuff icons, the combat power value, a tips list of active
 * buffs, and a flying effect when a buff arrives. The event subscriptions made in Awake drive
 * almost all of it: add and remove events create or hide one DBBufferBoxItem per buffer ID, and
 * refresh, login and role-selection events reset them all. Items are kept in dic_buff_list and
 * reused rather than destroyed. Clicking the face plate builds BufferTipsItem rows from the icons
 * that are currently active, and a click anywhere else hides that panel again. The fly-in effect
 * runs in one coroutine at a time, with SetEffectPosition choosing its start and end points before
 * ShowEffect moves it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using TeldeRia;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using TeldeRia.Client.Skill;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using DG.Tweening;

//buff显示
public class DBBufferBox: NKMonoBehaviour {
    private Button Btn_clickZone;
    private Transform buffertipslistBox;
    private Transform bufferContent;

    private RectTransform scrollView;
    private ScrollRect scrollRect;

    /// <summary>
    /// Parents for the icons: debuffs (IsDebuff == 1) go under Rect_SubBuff and all others under
    /// Rect_AddBuff. Rect_LabaBuff is the effect object that ShowEffect moves.
    /// </summary>
    private Transform Rect_AddBuff;
    private Transform Rect_SubBuff;
    private Transform Rect_LabaBuff;

    private Transform Rect_FightPoint;
    private Text txt_fightPoint;

    [HideInInspector]
    public NKCharacterInfo TargetMonster;

    /// <summary>
    /// Handle of the running fly-in, kept so a new effect can stop the previous one before
    /// starting.
    /// </summary>
    private Coroutine m_ShowAddeffectCor;
    private GameObject _effectZhongdain;
    private GameObject _effectStart;
    private float StartTime;
    private Vector3 startLocalPosition;

    private List<DBBufferBoxItem> AddBuffList = new List<DBBufferBoxItem>();

    private List<DBBufferBoxItem> SubBuffList = new List<DBBufferBoxItem>();

    private List<DBBufferBoxItem> AllBuffList = new List<DBBufferBoxItem>();

    /// <summary>
    /// Rows shown in the tips panel. They are rebuilt from scratch on each face plate click, and
    /// their count sizes the scroll view.
    /// </summary>
    private List<BufferTipsItem>  bufferTipsList = new List<BufferTipsItem>();

    /// <summary>
    /// One icon per BufferID. Entries are never removed: hiding only resets the item, and a later
    /// add for the same ID reuses it.
    /// </summary>
    private Dictionary<int, DBBufferBoxItem> dic_buff_list = new Dictionary<int, DBBufferBoxItem>();

    private Dictionary<int, BufferTipsItem> dic_buffItem_list = new Dictionary<int, BufferTipsItem>();

    /// <summary>
    /// All child UI is found by fixed paths, so renaming any of these children in the prefab breaks
    /// setup with a null reference. The effect root is moved to world origin here and only
    /// positioned when an effect plays.
    /// </summary>
    void Awake() {
        Btn_clickZone = this.transform.Find("BufferFacePlate").GetComponent<Button>();
        Rect_AddBuff = this.transform.Find("Scroll View/Viewport/Content/add_box");
        Rect_SubBuff = this.transform.Find("Scroll View/Viewport/Content/sub_box");
        Rect_FightPoint = this.transform.Find("Scroll View/Viewport/Content/fightPoint");
        txt_fightPoint = this.transform.Find("Scroll View/Viewport/Content/fightPoint/Text").GetComponent<Text>();
        bufferContent = this.transform.Find("box_content");
        buffertipslistBox = this.transform.Find("box_content/Scroll View/Viewport/Content");
        scrollView = this.transform.Find("box_content/Scroll View").GetComponent<RectTransform>();
        scrollRect = this.transform.Find("box_content/Scroll View").GetComponent<ScrollRect>();
        Rect_LabaBuff = this.transform.Find("labaUI").transform;
        Rect_LabaBuff.transform.position = Vector3.zero;

        Btn_clickZone.onClick.AddListener(Btn_clickZoneCallBack);

        // The int payload of BufferRefresh selects the effect path in SetEffectPosition (1 or 2).
        // Leaving for login or role selection hides every icon.
        MonoEventManager.Subscribe<int>(gameObject, "BufferRefresh", "ShowAddeffect", ShowAddeffect);
        MonoEventManager.Subscribe(gameObject, "IniGameBufferRefresh", "ShowAddeffect", RefreshBuff);
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_AddBuffToMyself, AddBuffItem);
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_RemoveBuffFromMyself, DelBuffItem);
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_BackToLogin, DelAllBuffItem);
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_BackToRoleSelector, DelAllBuffItem);
        LanguagesManager.Instance.OnLoadSprite(transform.Find("Scroll View/Viewport/Content/fightPoint/Image").GetComponent<Image>(), "mainui", "zhanli_z", false, false);
        LanguagesManager.Instance.SetTextsInChildren(transform);

        if (GameGlobal.Data == null || GameGlobal.Data.CurrentSession == null || GameGlobal.Data.roleData == null) {
            return;
        }
    }

    /// <summary>
    /// Pushes the buffs saved in the session onto the local player, hides every icon already under
    /// both boxes, then rebuilds from the player's live buff list. It reads CurrentSession without
    /// a null check, so call it only after session data is loaded.
    /// </summary>
    public void Init() {
        RoleInfo info = WorldSystem.Instance.PlayerSelf;
        if (GameGlobal.Data.CurrentSession.roleData.BufferDataList != null && GameGlobal.Data.CurrentSession.roleData.BufferDataList.Count > 0) {
            foreach (BufferData data in GameGlobal.Data.CurrentSession.roleData.BufferDataList) {
                info.AddBuff(data, false);
            }
        }

        //初始化隐藏
        for (int i = 0; i < Rect_AddBuff.childCount; i++) {
            Rect_AddBuff.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = 0; i < Rect_SubBuff.childCount; i++) {
            Rect_SubBuff.GetChild(i).gameObject.SetActive(false);
        }
        RefreshBuff();
    }

    /// <summary>
    /// Rebuilds once when the object first becomes active, so icons match buffs that existed before
    /// any events arrived.
    /// </summary>
    void Start() {
        RefreshBuff();
    }

    /// <summary>
    /// Closes the tips panel on a new click or touch that lands outside the UI, or on a UI object
    /// other than the face plate or one named NOTIMG. The whole check is skipped while a guide step
    /// runs (CurrentGuideId not 0).
    /// </summary>
    void Update() {
        if (GuideManager.CurrentGuideId != 0) {
            return;
        }
        if ((Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))) {
            GameObject pressedObj = UIUtility.GetOverUIObj();
            if (null == pressedObj) {
                bufferContent.gameObject.SetActive(false);
            } else {
                if (pressedObj.name != "NOTIMG" && pressedObj.name != "BufferFacePlate") {
                    bufferContent.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Finds the start and end effect children on first use and hides the end effect. It stops any
    /// fly-in still running, so two coroutines never move the same object.
    /// </summary>
    private void ShowAddeffect(int type) {
        if (Rect_LabaBuff == null) {
            return;
        }
        if (_effectZhongdain == null) {
            _effectZhongdain = Rect_LabaBuff.transform.Find("uieffcet_tr_zhongdian").gameObject;
        }
        if (_effectStart == null) {
            _effectStart = Rect_LabaBuff.transform.Find("uieffcet_tr").gameObject;
        }
        _effectZhongdain.SetActive(false);

        if (m_ShowAddeffectCor != null) {
            StopCoroutine(m_ShowAddeffectCor);
            m_ShowAddeffectCor = null;
        }

        m_ShowAddeffectCor = StartCoroutine(ShowEffect(type));
    }

    /// <summary>
    /// Moves the effect from startLocalPosition to m_ToPosition over DurationTime seconds, then
    /// waits 0.25 s and swaps the start effect for the end effect. With the 0.6 s duration, the
    /// effect is halfway after 0.3 s. The last frame can push the ratio above 1, which Vector3.Lerp
    /// clamps to the target.
    /// </summary>
    private IEnumerator ShowEffect(int type) {
        SetEffectPosition(type);

        Rect_LabaBuff.gameObject.SetActive(true);
        _effectStart.gameObject.SetActive(true);
        StartTime = 0;
        while (StartTime <= DurationTime) {
            StartTime += Time.deltaTime;
            Rect_LabaBuff.localPosition = Vector3.Lerp(startLocalPosition, m_ToPosition, StartTime / DurationTime);
            yield return null;
        }

        yield return new WaitForSeconds(0.25f);
        _effectStart.gameObject.SetActive(false);
        _effectZhongdain.gameObject.SetActive(true);
    }

    /// <summary>
    /// Type 1 starts near the bottom of the right side and ends at (52, -135). Type 2 starts 40
    /// units lower and ends at (978, -255). Screen halves use integer division, so on 1920x1080
    /// type 1 starts at (960, -460). When width is less than height, the start uses swapped
    /// dimensions with no vertical offset. Any other type keeps both positions from the previous
    /// call.
    /// </summary>
    private void SetEffectPosition(int type) {
        switch (type) {
            case 1: //增益BUFF
                startLocalPosition = new Vector3(Screen.width / 2, -Screen.height / 2 + 80, 0);
                if (Screen.width < Screen.height) {
                    startLocalPosition = new Vector3(Screen.height / 2, -Screen.width / 2, 0);
                }
                Rect_LabaBuff.localPosition = startLocalPosition;
                m_ToPosition.x = 52;
                m_ToPosition.y = -135;
                break;
            case 2: //受击BUFF
                startLocalPosition = new Vector3(Screen.width / 2, -Screen.height / 2 + 40, 0);
                if (Screen.width < Screen.height) {
                    startLocalPosition = new Vector3(Screen.height / 2, -Screen.width / 2, 0);
                }
                Rect_LabaBuff.localPosition = startLocalPosition;
                m_ToPosition.x = 978;
                m_ToPosition.y = -255;
                break;
        }
    }

    void OnFightValueChange(LogicEventType e, object[] T) {
        
        int FightValue = (int)T[0];
        txt_fightPoint.text = string.Format("{0}", FightValue);
    }

    int m_lastShowBufferCount = 0;
    private Vector3 m_ToPosition = Vector3.zero;
    private float DurationTime = 0.6f;

    /// <summary>
    /// Hides every icon, then replays an add event for each buff on the local character, converting
    /// remaining milliseconds to seconds (12500 ms gives 12.5 s). Items are reused by BufferID, so
    /// this refreshes existing icons rather than duplicating them. The combat power text changes
    /// only when a role exists.
    /// </summary>
    private void RefreshBuff() {

        DelAllBuffItem();

        var SelfData = WorldSystem.Instance.GetCharacterById(GameGlobal.Data.RoleID);
        if (SelfData != null) {
            if (SelfData.m_buffs.Count > 0) {
                foreach (var item in SelfData.m_buffs) {
                    float left_secs = item.BuffLeftTime() / 1000f;
                    AddBuffItem(LogicEventType.EVE_AddBuffToMyself, new object[] {item, left_secs });
                }
            }
        }
        if (GameGlobal.IsRoleExist() == false) {
            return;
        }
        txt_fightPoint.text = string.Format("{0}", GameGlobal.Data.roleData.roleProp.CombatForce);
    }

    /// <summary>
    /// T[0] must be a Buff and T[1] a boxed float of remaining seconds; any other payload type
    /// throws on the cast. Buffs with no config row, or belonging to another role, are ignored.
    /// </summary>
    private void AddBuffItem(LogicEventType e, object[] T) {
        Buff buff = T[0] as Buff;
        float secs = (float)T[1];

        DBBufferBoxItem item = null;

        NodeBuff nBuff = DataTableManager.Get<ConfigBuff>().GetNodeByID(buff.bufferData.BufferID);
        if (nBuff == null) {
            return;
        }

        if (buff.bufferData.RoleID == GameGlobal.Data.RoleID) {

            // The first add for a BufferID creates the icon under the debuff or buff box, chosen
            // once from IsDebuff. Later adds only update it.
            if (dic_buff_list.TryGetValue(buff.bufferData.BufferID, out item) == false) {
                item = GlobalMethod.NEW<DBBufferBoxItem>(null);
                item.transform.SetParent(nBuff.IsDebuff == 1 ? Rect_SubBuff : Rect_AddBuff);
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                dic_buff_list.Add(buff.bufferData.BufferID, item);
            }

            if (dic_buff_list.TryGetValue(buff.bufferData.BufferID, out item)) {
                if (buff.bufferData.LayerNum > 1) {

                }
            }

            // The buff is stored before SetBuffCD because the item's completion callback reads
            // buff.bufferData.
            if (item != null) {
                item.buff = buff;
                item.gameObject.SetActive(true);
                item.SetBuffCD(nBuff, secs);
            }
        }
    }
    
    /// <summary>
    /// Looks the icon up by buff.id and hides it; the dictionary entry stays for reuse.
    /// </summary>
    private void DelBuffItem(LogicEventType e, object[] T) {
        Buff buff = T[0] as Buff;
        if (buff == null) {
            return;
        }
        DBBufferBoxItem item = null;
        
        if (dic_buff_list.TryGetValue(buff.id, out item)) {
            item.ResetItemInfo();
        }
    }

    /// <summary>
    /// Parameterless form used by RefreshBuff. The overload below has the event handler signature
    /// and ignores its arguments.
    /// </summary>
    public void DelAllBuffItem()
    {
        if (dic_buff_list == null || dic_buff_list.Count <= 0)
        {
            return;
        }
        foreach (var item in dic_buff_list.Values)
        {
            item.ResetItemInfo();
        }
    }


    public void DelAllBuffItem(LogicEventType e, object[] t)
    {
        if (dic_buff_list == null || dic_buff_list.Count <= 0)
        {
            return;
        }
        
        foreach (var item in dic_buff_list.Values) {
            item.ResetItemInfo();
        }
    }

    /// <summary>
    /// Discards the previous rows and creates one for each visible icon, passing the BufferID key
    /// and that icon's remaining whole seconds. If no icon has ever been created, nothing happens
    /// and the panel stays as it was.
    /// </summary>
    public void Btn_clickZoneCallBack()
    {
        if (dic_buff_list != null && dic_buff_list.Count > 0) {
            UIUtility.DestroyAllChild(buffertipslistBox);
            bufferTipsList.Clear();
            foreach (var item in dic_buff_list) {
                if (item.Value.gameObject.activeSelf) {
                    var itm = GlobalMethod.NEW<BufferTipsItem>(null);
                    itm.transform.SetParent(buffertipslistBox);
                    itm.transform.localPosition = Vector3.zero;
                    itm.transform.localScale = Vector3.one;
                    itm.buff = item.Value.buff;
                    itm.SetBuffCD(item.Key, item.Value.lefttime);
                    bufferTipsList.Add(itm);
                }
            }

            SetShowTipsPanel();
        }
    }

    /// <summary>
    /// Scrolls the content back to the top, then sizes the view at 80 units per row. For example, 3
    /// rows give height 240 with clamped scrolling, while 6 or more cap it at five rows plus 8
    /// (408) and allow elastic scrolling.
    /// </summary>
    private void SetShowTipsPanel() {

        buffertipslistBox.localPosition = new Vector3(buffertipslistBox.localPosition.x, 0, buffertipslistBox.localPosition.z);

        int count = bufferTipsList.Count;

        if (count == 0) {
            bufferContent.gameObject.SetActive(false);
        }

        if (count < 6) {
            bufferContent.gameObject.SetActive(true);
            scrollView.sizeDelta = new Vector2(530, count * 80);
            scrollRect.movementType = ScrollRect.MovementType.Clamped;
        }else if(count >= 6) {
            bufferContent.gameObject.SetActive(true);
            scrollView.sizeDelta = new Vector2(530, 5 * 80 + 8);
            scrollRect.movementType = ScrollRect.MovementType.Elastic;
        }
    }
}
