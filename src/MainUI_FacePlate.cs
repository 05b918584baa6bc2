/*
 * Runs the main-screen player face plate, which shows name, level, HP and MP bars, the clock, the
 * ping readout, the fight mode, team tags, the pet button and the customer-service button. Awake
 * finds the child widgets by path, wires the buttons, draws the starting stats and subscribes to
 * role, ping, mode, pet and customer-service events, so later changes arrive through handlers.
 * Init is called later, once role data is loaded, to fill the name, portrait, stats, pet button
 * and language refresh. Update keeps the clock, ping average and pet visibility current. SendPing
 * and ReceivePing flip a shared flag, and while it is set the ping readout shows the time spent
 * waiting.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Client.Scene;
using TeldeRia.Client.GameObjects;

public class MainUI_FacePlate : MonoBehaviour
{
    /// <summary>
    /// Indexed by roleData.PKMode and by the chooseMode event id, so the order must match those
    /// ids (GPKModes); SetMode falls back to entry 0 for ids past the end.
    /// </summary>
    private static string[] modeName = new string[5] { "和平模式", "全体模式", "公会模式", "组队模式", "善恶模式" };

    Text txt_time;
    Text txt_ping;
    Text txt_fightMode;
    Button btn_fightMode;
    Button btn_fight;
    GameObject obj_fightMode;
    GameObject obj_followTag;
    GameObject obj_LeaderTag;
    Text txt_name;
    Text txt_level;
    Text txt_hp;
    Image sld_hp;
    Image sld_mp;
    Button btn_head;
    Image img_head;
    Button btn_vip;
    Transform fakeHeadTipIcon;//头像Icon红点
    Button[] btn_pk = new Button[5];
    /// <summary>
    /// Three pips on the pet button; SetSelfPetHP lights three, two, one or none of them from the
    /// pet's HP fraction.
    /// </summary>
    Transform redPoint1;
    Transform redPoint2;
    Transform redPoint3;
    /// <summary>
    /// Shown by OnPetReviveCountDown; hidden when the pet portrait is refreshed or the role's HP
    /// fraction reaches zero.
    /// </summary>
    private Transform petReviveCountDown;

    private Button btnPet;
    private Image iconPet;

    private Button BtnCustomer;//客服按钮
    private Transform CustomerRed;//客服红点

    /// <summary>
    /// Set near the end of Awake; ClearLastState checks it for null before using it.
    /// </summary>
    public static MainUI_FacePlate Instance = null;

    /// <summary>
    /// SetSelfHp kills any running tween before starting a new one, so two text animations never
    /// write txt_hp at the same time.
    /// </summary>
    Tweener tw;
    Tweener tw2;

    /// <summary>
    /// Reused by SetTimeText so the clock string is rebuilt without a new builder each minute.
    /// </summary>
    StringBuilder timeText = new StringBuilder();
    void Awake()
    {
        // Every lookup assumes the child path exists; a missing child makes Find return null and
        // the GetComponent call then throws.
        txt_time = transform.Find("corner/txt_time").GetComponent<Text>();
        txt_ping = transform.Find("corner/txt_ping").GetComponent<Text>();
        txt_fightMode = transform.Find("corner/txt_fightMode").GetComponent<Text>();
        // The fight-mode label is itself a button, and both it and btn_fightMode open the mode
        // chooser.
        btn_fight = txt_fightMode.GetComponent<Button>();
        btn_fightMode = transform.Find("cornerBg/btn_fightMode").GetComponent<Button>();
        obj_fightMode = transform.Find("corner/obj_fightMode").gameObject;
        obj_followTag = transform.Find("roleInfo/FollowTag").gameObject;
        obj_LeaderTag = transform.Find("roleInfo/LeaderTag").gameObject;
        LanguagesManager.Instance.OnLoadSprite(obj_LeaderTag.GetComponent<Image>(), "team", "Icon_duizhang", false, false);
        fakeHeadTipIcon = base.transform.Find("roleInfo/btn_head/ActivityTipIcon");
        // Clicking the expanded fight-mode panel hides it again.
        EventTriggerListener.Get(obj_fightMode).onClick = (GameObject o) =>
        {
            obj_fightMode.SetActive(false);
        };

        for (int i = 0; i < 5; i++)
        {
            // Per-iteration copy so each listener keeps its own 1-based number; capturing i
            // directly would make every button see the loop's final value 5 and pass 6.
            int temp = i + 1;
            btn_pk[i] = transform.Find(string.Format("corner/obj_fightMode/bg/btn_pk{0}", temp)).GetComponent<Button>();
            btn_pk[i].onClick.AddListener(delegate() { 
                pkModeChosed(temp); 
            });
        }

        txt_name = transform.Find("roleInfo/txt_name").GetComponent<Text>();
        txt_level = transform.Find("roleInfo/txt_level").GetComponent<Text>();
        txt_hp = transform.Find("roleInfo/txt_hp").GetComponent<Text>();
        sld_hp = transform.Find("roleInfo/sld_hp").GetComponent<Image>();
        sld_mp = transform.Find("roleInfo/sld_mp").GetComponent<Image>();
        btn_head = transform.Find("roleInfo").GetComponent<Button>();
        img_head = transform.Find("roleInfo/btn_head/img_head").GetComponent<Image>();
        btn_vip = transform.Find("roleInfo/btn_vip").GetComponent<Button>();

        btn_fightMode.onClick.AddListener(btnFightModeCallback);
        btn_fight.onClick.AddListener(btnFightModeCallback);
        btn_head.onClick.AddListener(btnHeadCallback);
        EventTriggerListener.Get(btn_head.gameObject).onDown = btnHeadCallbackSound;
        btn_vip.onClick.AddListener(btnVipCallback);

        btnPet = transform.Find("roleInfo/PetBtn").GetComponent<Button>();
        iconPet = btnPet.transform.Find("Icon").GetComponent<Image>();
        redPoint1 = btnPet.transform.Find("Hp/RedPoint1");
        redPoint2 = btnPet.transform.Find("Hp/RedPoint2");
        redPoint3 = btnPet.transform.Find("Hp/RedPoint3");
        petReviveCountDown = btnPet.transform.Find("CountDown");
        btnPet.onClick.AddListener(SelectPet);

        BtnCustomer = transform.Find("BtnCustomer").GetComponent<Button>();
        BtnCustomer.onClick.AddListener(OnBtnCustomerHandle);
        CustomerRed = BtnCustomer.transform.Find("ActivityTipIcon");
        LanguagesManager.Instance.OnLoadSprite(BtnCustomer.GetComponent<Image>(), "mainui", "kficon_s", false, false);

        // Draws the current values once before subscribing, so the plate is correct even if no
        // change event fires; SetSelfLevel is skipped when no role exists yet.
        SetSelfLevel();
        SetSelfHp();
        SetSelfMp();

        MonoEventManager.Subscribe(base.gameObject, "SelfLevelChanged", "RoleData", SetSelfLevel);
        MonoEventManager.Subscribe(base.gameObject, "SelfHpChanged", "RoleData", SetSelfHp);
        MonoEventManager.Subscribe(base.gameObject, "SelfMpChanged", "RoleData", SetSelfMp);
        MonoEventManager.Subscribe(base.gameObject, "FollowStateChange", "RoleData", FollowStateChange);
        MonoEventManager.Subscribe<bool>(base.gameObject, "IsLeader", "RoleData", IsLeader);

        // These two events set and clear the state flag that Update reads to choose between
        // elapsed wait time and the measured ping.
        MonoEventManager.Subscribe(base.gameObject, "SendPing", "mainui_faceplate", SendPing);
        MonoEventManager.Subscribe(base.gameObject, "ReceivePing", "mainui_faceplate", ReceivePing);
        MonoEventManager.Subscribe<int>(base.gameObject, "chooseMode", "mainui_faceplate", SetMode);

        MonoEventManager.Subscribe(base.gameObject, LogicEventType.EVE_PetChangeStation, OnPetStationChange);
        MonoEventManager.Subscribe<int>(base.gameObject, LogicEventName.EvE_MonsetrHPChange, LogicEventName.GROUP_UI, OnPetHpChangeCallBack);

        MonoEventManager.Subscribe(base.gameObject, LogicEventType.EVE_PetCountDown, OnPetReviveCountDown);

        MonoEventManager.Subscribe(base.gameObject, LogicEventType.EVE_CustomerService, RefreshCustomerServieceRedPoint);

        Instance = this;
        // Tip item 6000 drives the head red dot; btnHeadCallback resets its count to 0 when the
        // role panel opens.
        GameActivityTipsManager.RegActivityTipItem(6000, delegate(int s, ActivityTipItem e)
        {
            if (fakeHeadTipIcon != null)
            {
                fakeHeadTipIcon.gameObject.SetActive(e.IsActive);
            }
        }, true, false);

        // The name is filled only when role data is already loaded; Init and RefreshText set it
        // again later.
        if (GameGlobal.Data == null || GameGlobal.Data.roleData == null)
            return;
        txt_name.text = GameGlobal.Data.roleData.RoleName;
    }

    void RefreshLanguage(LogicEventType e, object[] t)
    {
        RefreshText();
    }

    private void RefreshText()
    {
        txt_name.text = GameGlobal.Data.roleData.RoleName;
    }

    /// <summary>
    /// Hides the leader tag and recomputes the follow tag; does nothing when no plate has woken
    /// yet.
    /// </summary>
    public static void ClearLastState()
    {
        if (null != Instance)
        {
            if (null != Instance.obj_LeaderTag)
                Instance.obj_LeaderTag.gameObject.SetActive(false);
            Instance.FollowStateChange();
        }
    }

    /// <summary>
    /// Reads roleData without null checks, so it must run after role data is loaded; the
    /// language-change subscription is added here rather than in Awake.
    /// </summary>
    public void Init()
    {
        transform.Find("DBBufferBox").GetComponent<DBBufferBox>().Init();
        txt_name.text = GameGlobal.Data.roleData.RoleName;
        // The outer "Init" sample wraps each inner Begin/End pair, so the profiler shows each
        // step's cost nested inside Init.
        NDKSporeMgr.Instance.ProfierBeginSample("MainUI_FacePlate: Init");
        NDKSporeMgr.Instance.ProfierBeginSample("MainUI_FacePlate: Init-SetHead");
        this.SetHead();//设置头像
        NDKSporeMgr.Instance.ProfierEndSample();
        NDKSporeMgr.Instance.ProfierBeginSample("MainUI_FacePlate: Init-SetSelfLevel");
        SetSelfLevel(); //设置等级转生
        NDKSporeMgr.Instance.ProfierEndSample();
        NDKSporeMgr.Instance.ProfierBeginSample("MainUI_FacePlate: Init-SetSelfHp");
        SetSelfHp();//设置生命值
        NDKSporeMgr.Instance.ProfierEndSample();
        NDKSporeMgr.Instance.ProfierBeginSample("MainUI_FacePlate: Init-SetSelfHp");
        SetSelfMp();//设置魔法值
        NDKSporeMgr.Instance.ProfierEndSample();
        NDKSporeMgr.Instance.ProfierEndSample("MainUI_FacePlate: Init");
        SetSelfPet();
        // Called directly to set the fight-mode label from the loaded PKMode; Unity also calls
        // Start once on its own.
        Start();
        MonoEventManager.Subscribe(base.gameObject, LogicEventType.EVE_ChangeLang, RefreshLanguage);
        RefreshText();
    }

    /// <summary>
    /// Hides or shows the corner, its background and the buff box, while roleInfo stays visible
    /// either way.
    /// </summary>
    public void setUIChildsState(bool isAlive)
    {
        transform.Find("corner").gameObject.SetActive(isAlive);
        transform.Find("cornerBg").gameObject.SetActive(isAlive);
        transform.Find("DBBufferBox").gameObject.SetActive(isAlive);
    }


    void Start()
    {

        int mode = GameGlobal.Data.roleData.PKMode;
        // Unlike SetMode there is no fallback here, so PKMode must be 0 to 4 to index modeName.
        txt_fightMode.text = GameGlobal.GetLang(modeName[mode]);
    }

    /// <summary>
    /// 选择战斗模式
    /// </summary>
    /// <param name="i"></param>
    private void pkModeChosed(int i)
    {
        // Only shows a hint with the chosen number and closes the panel; the label itself is
        // updated separately by SetMode.
        HintMsgView.Hint(GameGlobal.GetLang("选择") + "pk" + i);
        obj_fightMode.SetActive(false);
    }

    private void btnFightModeCallback()
    {
        // Moves the plate to the end of its sibling order, which draws it above its siblings
        // before the chooser is pushed.
        this.transform.SetAsLastSibling();
        UISystem.Push(new ChooseModeContext());
        GlobalMethod.PlayUISound("tankuang", "ui");
    }

    private void btnHeadCallbackSound(GameObject go)
    {
        GlobalMethod.PlayUISound("ui_1", "ui");
    }

    private void btnHeadCallback()
    {
        // Head clicks are ignored while m_bUseClientFight is set, and the tip count is then left
        // unchanged.
        if (NDKSporeMgr.Instance.m_bUseClientFight)
            return;
        UISystem.Push(new RoleInfoContext(0, 0));

        GameActivityTipsManager.OnChangeItemCountValue(6000, 0);
    }

    private void btnVipCallback()
    {
        UISystem.Push(new VIPPrivilegeContent());

    }

    private void SetSelfLevel()
    {
        if (GameGlobal.IsRoleExist())
        {
            // The level string combines Level with ChangeLifeCount.
            txt_level.text = GlobalMethod.GetRoleLevelStr(GameGlobal.Data.roleData.Level, GameGlobal.Data.roleData.ChangeLifeCount);
        }
    }


    private void SetHead()
    {
        GlobalMethod.GetRoleHead(img_head.gameObject,
            GameGlobal.Data.roleData.Occupation,
            GameGlobal.Data.roleData.RoleSex);
    }

    private void SetSelfHp()
    {
        string str;
        // Negative HP is shown as 0 in the text only; percent below uses the raw value, and
        // Image.fillAmount clamps it to 0..1. Example: Hp 500, MaxHp 2000 gives "500/2000" and a
        // fill of 0.25.
        if (PlayerInfo.GetInt(PlayerInfo.Type.Hp) < 0)
        {
            str = string.Format("{0}/{1}", 0, PlayerInfo.GetInt(PlayerInfo.Type.MaxHp));
        }
        else
        {
            str = string.Format("{0}/{1}", PlayerInfo.GetInt(PlayerInfo.Type.Hp), PlayerInfo.GetInt(PlayerInfo.Type.MaxHp));
        }

        float percent = PlayerInfo.GetInt(PlayerInfo.Type.Hp) / (float)PlayerInfo.GetInt(PlayerInfo.Type.MaxHp);

        if (tw != null)
            tw.Kill();
        if (tw2 != null)
            tw2.Kill(false);
        sld_hp.fillAmount = percent;
        // DOText animates the label toward the new string over 0.5 s at a linear pace.
        tw2 = txt_hp.DOText(str, 0.5f).SetEase(Ease.Linear);

        if (GameGlobal.IsRoleExist())
        {
            // The dying warning needs LifeV under 20% of MaxLifeV and above zero. With MaxLifeV
            // 1000, LifeV 150 turns it on, and LifeV 0 turns it off.
            if (GameGlobal.Data.roleData.LifeV < GameGlobal.Data.roleData.MaxLifeV * 0.2f && GameGlobal.Data.roleData.LifeV > 0)
            {
                HintMsgView.SetDying(true);
            }
            else
            {
                HintMsgView.SetDying(false);
            }
        }
        // When the role's HP fraction is zero or less, the pet pips are cleared and any revive
        // countdown is hidden.
        if (percent <= 0)
        {
            SetSelfPetHP(0);
            if (this.petReviveCountDown.gameObject.activeInHierarchy == true)
                this.petReviveCountDown.gameObject.SetActive(false);
        }
    }

    void SetSelfMp()
    {
        sld_mp.fillAmount = PlayerInfo.GetInt(PlayerInfo.Type.Mp) / (float)PlayerInfo.GetInt(PlayerInfo.Type.MaxMp);
    }

    private void SetSelfPet()
    {
        // PetDbID -1 means no pet is out, so the pet button is hidden.
        if (GameGlobal.Data.CurrentSession.roleData.PetDbID != -1)
            this.RefreshPetPortrait(true, GameGlobal.Data.CurrentSession.roleData.PetDbID);
        else
            this.RefreshPetPortrait(false);
    }

    void FollowStateChange()
    {
        // The follow tag shows only when the follow state is 1 and this role is not the leader.
        if (null != obj_followTag)
            obj_followTag.gameObject.SetActive(TeamManager.GetMyFollowState() == 1 && !TeamManager.MyIsLeader());
    }

    void IsLeader(bool b)
    {
        obj_LeaderTag.gameObject.SetActive(b);
    }

    /// <summary>
    /// The last hour and minute drawn; -1 forces the first call to draw.
    /// </summary>
    int preHH = -1;
    int preMM = -1;
    private void SetTimeText(System.DateTime dt)
    {
        int hh = dt.Hour;
        int mm = dt.Minute;

        // Rebuilds the string only when the minute changes, so txt_time is assigned at most once a
        // minute. Example: 9:05 gives "09:05".
        if (hh == preHH && preMM == mm)
            return;


        timeText.Length = 0;
        timeText.AppendFormat("{0:D2}", hh).Append(':').AppendFormat("{0:D2}", mm);
        txt_time.text = timeText.ToString();

        preHH = dt.Hour;
        preMM = dt.Minute;
    }

    private float lastCheckTime = 0f;
    void Update()
    {
        // The pet check runs every frame, even while the ping and clock work below is skipped.
        CheckPetActive();
        if (getDontUsePing())
            return;

        // PingTiemOutDelay counts down only after the scene has loaded, and it stops changing once
        // it reaches zero or less.
        if (MainGame.PingTiemOutDelay > 0f && WorldSystem.Instance.SceneLoadCompleted)
            MainGame.PingTiemOutDelay -= Time.deltaTime;

        SetTimeText(System.DateTime.Now);

        // Accumulates frame time; showText redraws only after at least 0.5 s has built up.
        refreshInterval += Time.deltaTime;

        // While a ping is outstanding, or CtoSStartPlayGameIng is set, the elapsed wait in
        // milliseconds is shown, becoming 9999 after 10 s. Otherwise the measured ping ticks are
        // shown.
        if (state || WorldSystem.Instance.CtoSStartPlayGameIng)
        {
            onceTicks += Time.deltaTime;
            if (onceTicks >= 10f)
                showText(9999f);
            else
                showText((onceTicks * 1000f));
        }
        else
        {
            showText(TeldeRia.Network.Tool.NKPingHandle.GetPingTicks());
        }
    }

    private void CheckPetActive()
    {
        // Throttles the check to once every 5 s of game time.
        if (Time.time - lastCheckTime <= 5f)
            return;
        lastCheckTime = Time.time;

        // Reactivates the pet's game object if the pet button is visible but the object has been
        // deactivated.
        if (btnPet.gameObject.activeInHierarchy && WorldSystem.Instance.PetSelf != null &&
            WorldSystem.Instance.PetSelf.GameObj != null && WorldSystem.Instance.PetSelf.GameObj.activeInHierarchy == false)
        {
            WorldSystem.Instance.PetSelf.GameObj.SetActive(true);
        }
    }

    private bool getDontUsePing()
    {
        if (NewBeeFightMgr.Mgr.IsStay)
            return true;

        return false;
    }

    float refreshInterval = 0.0f;

    /// <summary>
    /// Sliding window of the last ten samples; 0 marks an empty slot.
    /// </summary>
    float[] ts = new float[10];
    string showText_c1 = "<color=#";
    string showText_c2 = "17e43e";
    string showText_c3 = "fac60d";
    string showText_c4 = "ff0000";
    string showText_c5 = ">PING:";
    string showText_c6 = "ms</color>";
    StringBuilder showTextSB = new StringBuilder(0, 50);
    private void showText(float ticks)
    {
        NDKSporeMgr.Instance.ProfierBeginSample("showText");
        if (refreshInterval < 0.5f)
            return;
        refreshInterval = 0.0f;

        float c = 0;
        // Shifts the window left by one and fills empty slots with the new sample, so early
        // averages are not pulled toward zero. Example: a first sample of 80 fills all ten slots,
        // and the average is 80.
        for (int i = 0; i < 9; i++)
        {
            ts[i] = ts[i + 1];
            if (ts[i] == 0)
                ts[i] = ticks;
            c += ts[i];
        }
        ts[9] = ticks;
        c += ticks;
        // Averages the ten slots and truncates the result to whole milliseconds.
        ticks = c / 10f;

        ticks = (int)ticks;

        showTextSB.Length = 0;
        showTextSB.Append(showText_c1);
        // An average of 99 or less picks the first colour, 200 or less the second, and anything
        // higher the third. Example: 150.4 becomes 150, takes the second colour and shows
        // "PING:150ms". The shown number is capped at 460, so 9999 displays as 460.
        if (ticks <= 99)
            showTextSB.Append(showText_c2);
        else if (ticks <= 200)
            showTextSB.Append(showText_c3);
        else
            showTextSB.Append(showText_c4);
        showTextSB.Append(showText_c5);
        showTextSB.Append(ticks <= 460 ? ticks : 460);
        showTextSB.Append(showText_c6);
        txt_ping.text = showTextSB.ToString();
        NDKSporeMgr.Instance.ProfierEndSample();
    }

    void SetMode(int modeid)
    {
        // Ids past the end fall back to entry 0; modeid must not be negative.
        txt_fightMode.text = modeid < modeName.Length ? GameGlobal.GetLang(modeName[modeid]) : GameGlobal.GetLang(modeName[0]);
    }

    float onceTicks = 0f;
    /// <summary>
    /// True from the first SendPing until ReceivePing.
    /// </summary>
    bool state = false; //false表示未变化
    public void SendPing()
    {
        // Only the first send of an outstanding ping resets the counter, so repeated sends while
        // waiting keep counting.
        if (!state)
        {
            onceTicks = 0;
            state = true;
            deltaTime = 0;
        }
    }

    public void ReceivePing()
    {
        state = false;
    }


    float deltaTime;

    void OnPetStationChange(LogicEventType e, object[] t)
    {
        // t[0] is the pet id and t[1] its AI state. Follow shows that pet's portrait. None hides
        // the button only when the role has no pet id (-1 or 0), and other states change nothing.
        int id = (int)t[0];
        int state = (int)t[1];
        switch (state)
        {
            case (int)PetAiState.PetAiState_Follow:
                RefreshPetPortrait(true, id);
                break;
            case (int)PetAiState.PetAiState_None:
                if (GameGlobal.Data.roleData.PetDbID == -1 || GameGlobal.Data.roleData.PetDbID == 0)
                {
                    btnPet.gameObject.SetActive(false);
                }
                break;
        }
    }

    void OnPetHpChangeCallBack(int petId)
    {
        if (GameGlobal.Data.roleData == null)
        {
            return;
        }

        // The pips update only when the changed character is a pet whose PetId matches the role's
        // PetDbID.
        NKCharacterInfo ci = WorldSystem.Instance.GetCharacterById(petId);
        if (ci != null)
        {
            PetsInfo pet = ci.CastRolePetInfo();
            if (pet != null)
            {
                if(pet.PetId == GameGlobal.Data.roleData.PetDbID)
                {
                    float percent = (float)pet.Hp / pet.HpMAX;
                    SetSelfPetHP(percent);
                }
            }
        }
    }

    void OnPetReviveCountDown(LogicEventType e, object[] t)
    {
        if (GameGlobal.Data.roleData == null)
        {
            return;
        }
        int petInstanceId = (int)t[0];
        // The countdown appears only for the role's own pet while the role is alive, and its pips
        // are cleared.
        if(petInstanceId == GameGlobal.Data.roleData.PetDbID)
        {
            if (GameGlobal.Data.roleData.LifeV > 0)
            {
                petReviveCountDown.gameObject.SetActive(true);
                SetSelfPetHP(0);
            }
        }
    }

    /// <summary>
    /// A fraction of 1 or more lights three pips, [0.66, 1) lights two, [0.33, 0.66) lights one,
    /// and anything lower lights none. Example: 0.5 lights one.
    /// </summary>
    void SetSelfPetHP(float percent)
    {
        //100-66-33-0
        if(percent >= 1)
        {
            redPoint1.gameObject.SetActive(true);
            redPoint2.gameObject.SetActive(true);
            redPoint3.gameObject.SetActive(true);
            return;
        }
        if (percent < 1 && percent >= 0.66)
        {
            redPoint1.gameObject.SetActive(true);
            redPoint2.gameObject.SetActive(true);
            redPoint3.gameObject.SetActive(false);
            return;
        }
        if (percent < 0.66 && percent >= 0.33)
        {
            redPoint1.gameObject.SetActive(true);
            redPoint2.gameObject.SetActive(false);
            redPoint3.gameObject.SetActive(false);
            return;
        }
        {
            redPoint1.gameObject.SetActive(false);
            redPoint2.gameObject.SetActive(false);
            redPoint3.gameObject.SetActive(false);
        }
    }

    void RefreshPetPortrait(bool isShow, int petDbId = -1)
    {
        // Finds the pet by DbID. The icon is looked up by "template/stage"; a missing key keeps
        // the old icon but still shows the button. If no entry matches, the button is left as it
        // was.
        if (isShow == true && GameGlobal.Data.roleData.PetClientList != null)
        {
            foreach (var item in GameGlobal.Data.roleData.PetClientList)
            {
                if (item.DbID == petDbId)
                {
                    //配置表的 key = PetTemplateID + "/" + petStage
                    string key = item.PetTemplateID + "/" + item.stage;

                    if (DataTableManager.Get<ConfigPetType>().PetTypeMgr.ContainsKey(key))
                    {
                        MeltaZoLoadAysnMgr.Instance.OnLoadSprite(iconPet, "mainui", DataTableManager.Get<ConfigPetType>().PetTypeMgr[key].PetIcon, false, false);
                    }
                    btnPet.gameObject.SetActive(true);
                    petReviveCountDown.gameObject.SetActive(false);
                    // The pips follow every pet whose master is this role, so with several such
                    // pets the last one visited wins.
                    foreach (PetsInfo pet in WorldSystem.Instance.RolePetMgr.RolePets.Values)
                    {
                        if (pet.PetMonsterData.MasterRoleID == GameGlobal.Data.RoleID)
                        {
                            float percent = (float)pet.Hp / pet.HpMAX;
                            SetSelfPetHP(percent);
                        }
                    }
                }
            }
        }
        else
        {
            btnPet.gameObject.SetActive(false);
        }
    }

    void SelectPet()
    {
        // Selects each pet owned by this role in turn, so with several pets the last one stays
        // selected.
        foreach(PetsInfo pet in WorldSystem.Instance.RolePetMgr.RolePets.Values)
        {
            if(pet.PetMonsterData.MasterRoleID == GameGlobal.Data.RoleID)
            {
                WorldSystem.Instance.SelectTargetCharInfo(pet);
            }
        }
    }

    void RefreshCustomerServieceRedPoint(LogicEventType e, object[] T)
    {
        bool isShow = false;
        if (GameGlobal.Data.IsCustomerService == true)
        {
            isShow = true;
        }
        CustomerRed.gameObject.SetActive(isShow);
    }

    void OnBtnCustomerHandle()
    {
        if (GameGlobal.Data == null || GameGlobal.Data.roleData == null)
        {
            return;
        }
        // The unread flag is captured before it is cleared, so the service view is told whether
        // new messages were waiting.
        bool hasNewMsg = false;
        if (GameGlobal.Data.IsCustomerService == true)
        {
            hasNewMsg = true;
        }
        CustomerRed.gameObject.SetActive(false);
        GameGlobal.Data.IsCustomerService = false;
        SDKManager.ShowCustomerService("1", GameGlobal.Data.roleData.RoleID.ToString(), GameGlobal.Data.roleData.RoleName, hasNewMsg);
    }
}
