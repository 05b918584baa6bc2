/*
 * Shows a five-slot waiting panel for a story dungeon match, with a countdown bar and countdown
 * text. OnEnter sets the title from the context's dungeon name and draws the first member list and
 * countdown. Each TeamJoinFirstFuBenView_AddData event redraws both and plays a sound. UpdateTime
 * restarts the slider tween and the UpdateCD coroutine together, so one countdown runs at a time,
 * and when the deadline passes the coroutine closes the view.
 */
using DG.Tweening;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UIFramework;

public class TeamJoinFirstFuBenView : BaseView {

    /// <summary>
    /// Five slots are built in Awake from role_cell (1) to role_cell (5), and slot i shows
    /// MemListData[i].
    /// </summary>
    List<RoleCell> roles = new List<RoleCell>();

    private Button btn_close;
    private Text txt_Ready;
    private Slider slider_cd;
    private Text txt_cd_desc;
    private Text txtTittle;
    private Transform RoleTran;
    /// <summary>
    /// Full slider length in seconds; a countdown of 12 starts the bar at 12 / 20 = 0.6.
    /// </summary>
    private float MaxWaitTime = 20;
    private Tweener tw;
    private Coroutine updateCDCor;
    private Coroutine waitOpenDataCor;

    private int m_taskNodeID = 0;
    private int m_SpecialNPC1 = 0;

    private void Awake()
    {
        MonoEventManager.Subscribe<MatchOpenData>(gameObject, "TeamJoinFirstFuBenView_AddData", LogicEventName.GROUP_UI, AddData);

        btn_close = transform.Find("Btn_Close").GetComponent<Button>();
        txt_Ready = transform.Find("txt_ready").GetComponent<Text>();
        slider_cd = transform.Find("group_cd/slide_cd").GetComponent<Slider>();
        txt_cd_desc = transform.Find("group_cd/cd_desc").GetComponent<Text>();
        txtTittle = transform.Find("title_desc/Text").GetComponent<Text>();
        RoleTran = transform.Find("group_role_list").transform;
        for (int i = 1; i <= 5; i++)
        {
            RoleCell _role = new RoleCell();
            _role.Init(RoleTran.Find(string.Format("role_cell ({0})", i)));
            roles.Add(_role);
        }



        btn_close.onClick.AddListener(delegate()
        {
            GlobalMethod.PlayUISound("ui_8", "ui");
            UISystem.CloseView(UIType.TeamJoinFirstFuBenView);
        });
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);


        TeamJoinFirstFuBenContext _context = context as TeamJoinFirstFuBenContext;

        // The context must be a TeamJoinFirstFuBenContext. Any other type leaves _context null,
        // and this line then throws.
        TaskNode taskNode = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(_context.OpenData.taskID);

        int _leavel = taskNode != null ? taskNode.LimitLevel : 0;
        string desc = GameGlobal.GetLang("{0}剧情副本");
        txtTittle.text = string.Format(desc, _context.FubenName);

        var data = _context.OpenData;
        RefreshData(data.CountDown, data.MemListData);
    }

    private void AddData(MatchOpenData addData)
    {
        RefreshData(addData.CountDown, addData.MemListData);
        GlobalMethod.PlayUISound("effect_12", "effect");
    }

    /// <summary>
    /// A null or empty member list leaves every slot as it was. Otherwise members fill slots in
    /// order, leftover slots show the waiting label, and members past the fifth are not shown.
    /// </summary>
    public void RefreshData(int CountDown, List<MatchMemData> MemListData)
    {
        UpdateTime(CountDown);
        if (MemListData != null && MemListData.Count > 0)
        {
            for (int i = 0; i < roles.Count; i++)
            {
                if (i < MemListData.Count)
                {
                    MatchMemData _mem = MemListData[i];
                    roles[i].SetData(_mem.Name, _mem.Level, _mem.Occupation, _mem.Sex);
                }
                else
                {
                    roles[i].ShowWait();
                }
            }
        }
    }
    
    /// <summary>
    /// 更新时间
    /// </summary>
    private void UpdateTime(float CountDown)
    {
        // A value of -1 or less leaves the current timer running. Values above -1 but not above 0
        // become 0, so the bar empties at once.
        if (CountDown <= -1)
            return;
        if (CountDown <= 0)
            CountDown = 0;

        // The previous tween is killed so that two tweens never drive the slider at once.
        if (tw != null)
        {
            tw.Pause();
            tw.Kill();
        }

        slider_cd.value = CountDown / MaxWaitTime;
        tw = slider_cd.DOValue(0, CountDown).SetEase(Ease.Linear);

        // The previous countdown stops so that only one coroutine writes the text and closes the
        // view.
        if (updateCDCor != null)
        {
            StopCoroutine(updateCDCor);
            updateCDCor = null;
        }

        updateCDCor = StartCoroutine(UpdateCD(CountDown));
    }

    /// <summary>
    /// 更新CD
    /// </summary>
    IEnumerator UpdateCD(float CountDown)
    {
        // Counts against a wall-clock deadline from GetCorrectDateTime rather than adding up
        // waits. Every 0.3 s it shows the Seconds part of the remaining time, padded to two
        // digits.
        WaitForSeconds waitSec03 = new WaitForSeconds(0.3f);
        var dateTimeRight_ = GameGlobal.GetCorrectDateTime().AddSeconds(CountDown);
        while (dateTimeRight_ >= GameGlobal.GetCorrectDateTime())
        {                       
            yield return waitSec03;
            var ts = dateTimeRight_ - GameGlobal.GetCorrectDateTime();
            string str  = GameGlobal.GetLang("剩余时间:<color=#ed4343>{0:D2}</color>秒");
            txt_cd_desc.text = string.Format(str, ts.Seconds);
        }
        txt_cd_desc.text = GameGlobal.GetLang("剩余时间:<color=#ed4343>00</color>秒");

        // After showing 00, it waits briefly before closing the view.
        yield return new WaitForSeconds(0.3f);
        UISystem.CloseView(UIType.TeamJoinFirstFuBenView);
    }

    /// <summary>
    /// Holds one slot's icon, name and label; Init must run before SetData or ShowWait.
    /// </summary>
    public class RoleCell
    {
        private Image m_Icon;
        private Text m_Level;
        private Text m_Name;

        public RoleCell()
        {

        }

        public void Init(Transform root)
        {
            m_Icon = root.Find("img_role_icon_di/img_role_icon").GetComponent<Image>();
            m_Name = root.Find("img_role_name_bg/txt_role_name").GetComponent<Text>();
            // m_Level points at the agree label, which shows either the Lv text or the waiting
            // text.
            m_Level = root.Find("img_role_agree_bg/txt_agree_desc").GetComponent<Text>();
        }

        public void SetData(string name, int level, int occupation,int gender = 0)
        {
            m_Name.text = name;
            m_Level.text = string.Format("Lv{0}", level);
            m_Icon.gameObject.SetActive(true);
            GlobalMethod.GetRoleHead(m_Icon.gameObject, occupation, gender);
        }

        public void ShowWait()
        {
            m_Name.text = string.Empty;
            m_Level.text = GameGlobal.GetLang("等候中...");
            m_Icon.gameObject.SetActive(false);
        }
    }
}
