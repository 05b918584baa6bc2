/*
 * Drives the pet lineup panel, which shows the role's fighting pet in the left slot and its assist
 * pet in the right slot, each with level, name and a rotatable 3D model. Awake caches child
 * widgets, StartEx wires the buttons and subscribes to the station-change event, and OnPreEnter
 * rebuilds both slots from the session's role data through setCurrentPetStationPanel. Each button
 * press checks the pet currently selected in PetManager, then sends a station request, shows a
 * hint, or starts a call-pet progress bar, and pops the view. The petType field is shared state
 * that the panel rebuild and incoming station events switch between 0 and 1. OnExit recycles both
 * spawned models.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UIFramework;
using TeldeRia.Common;
using UnityEngine.UI;
using TeldeRia.Common.Data;
using UnityEngine.EventSystems;
using TeldeRia.Client.Main.UISystem;


public class PetFightTeamManager : BaseView
{
    /// <summary>
    /// Delay in seconds between progress ticks. With processGap of 0.00625 per tick, filling from 0
    /// until the value passes 1 takes about 161 ticks, roughly five seconds.
    /// </summary>
    private float proceeTime=0.03125f;
    private float processGap=0.00625f;
    
    /// <summary>
    /// Index 0 of Level, Name and Trans belongs to the left (fight) slot and index 1 to the right
    /// (assist) slot; setPetStation and setCurrentPetStationPanel rely on that order.
    /// </summary>
    public List<Text> Level;
    public List<Text> Name;
    public List<Transform> Trans;

    /// <summary>
    /// Drag surfaces over the two models. Their drag events rotate cuLeftPetObj or cuRightPetObj
    /// around the Y axis.
    /// </summary>
    public List<UiItemControl> _dragArea;
    /// <summary>
    /// Last pointer position seen during a drag. Both slots share it, and it is reset at the start
    /// of each drag.
    /// </summary>
    private Vector3 _dragStartPos = Vector3.zero;

    private Button close_btn = null;

    /// <summary>
    /// Panel state: 0 after a rebuild, 1 once a station event has been handled.
    /// setCurrentPetBeReady alternates on this value.
    /// </summary>
    private int petType = 0;

    private Transform Load = null;
    private Transform petLoadingPanel = null;
    private Scrollbar loadingProcess = null;
    private Text loadingText = null;

    private Transform UIPanel = null;
    private Text leftTag = null;
    private Text leftNoPetTag = null;
    private Text rightTag = null;
    private Text rightNoPetTag = null;
    private Transform unOpenTag = null;
    private Text textUnOpenBtn = null;

    private Button btnFight = null;
    private Button btnStandBy = null;
    private Text textBtnFight = null;
    private Text textBtnStandBy = null;

    /// <summary>
    /// Caches widgets that exist from the start. Awake runs before StartEx and OnPreEnter, which
    /// use these references, so any path not found here makes the following GetComponent call
    /// throw.
    /// </summary>
    void Awake()
    {
        Load = transform.Find("load");
        petLoadingPanel = Load.Find("loadingpanel");
        loadingProcess = petLoadingPanel.Find("Scrollbar").GetComponent<Scrollbar>();
        loadingText = petLoadingPanel.Find("Text").GetComponent<Text>();

        UIPanel = transform.Find("UI");
        unOpenTag = transform.Find("UI/rightpanel/UnOpenTag");
        textUnOpenBtn = unOpenTag.Find("BtnUnOpen/Text").GetComponent<Text>();
        btnFight = UIPanel.Find("leftpanel/fight").GetComponent<Button>();
        textBtnFight = btnFight.transform.Find("Text").GetComponent<Text>();
        btnStandBy = UIPanel.Find("rightpanel/standby").GetComponent<Button>();
        textBtnStandBy = btnStandBy.transform.Find("Text").GetComponent<Text>();
    }

    /// <summary>
    /// Wires the close, fight and assist buttons and subscribes to station changes. The close
    /// button also plays a sound on pointer down, before its click fires.
    /// </summary>
    public override void StartEx()
    {
        close_btn = UIPanel.Find("Background/close_btn").GetComponent<Button>();
        close_btn.onClick.AddListener(closeAction);
        EventTriggerListener.Get(close_btn.gameObject).onDown = delegate { GlobalMethod.PlayUISound("ui_8", "ui"); };

        btnFight.onClick.AddListener(() => { setCurrentPetStation("fight"); });
        btnStandBy.onClick.AddListener(() => { setCurrentPetStation("standby"); });
                
        MonoEventManager.Subscribe(this.gameObject, TeldeRia.Common.EvnetSystem.LogicEventType.EVE_PetChangeStation, OnPetStationChange);
    }

    /// <summary>
    /// Hands both spawned pet models to the recycler when the view is left. Either reference may
    /// still be null if that slot had no pet.
    /// </summary>
    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        GlobalMethod.RecyclePet3dModel(cuLeftPetObj);
        GlobalMethod.RecyclePet3dModel(cuRightPetObj);
    }
    
    /// <summary>
    /// The payload holds the pet's database id followed by a station code. Code 0 routes to
    /// setCurrentPetBeReady, code 2 routes to setCurrentPetStandby, and any other code is ignored.
    /// Both entries are unboxed as int, so any other type throws InvalidCastException.
    /// </summary>
    private void OnPetStationChange(TeldeRia.Common.EvnetSystem.LogicEventType e, params object[] t)
    {
        int petDbId = (int)t [0];
        switch ((int)t[1])
        {
            case 0:
                setCurrentPetBeReady(petDbId);
                break;
            case 2:
                setCurrentPetStandby(petDbId);
                break;
        }
    }

    /// <summary>
    /// When petType is 0 the panel is rebuilt and marked 1. When it is 1 the loading overlay is
    /// hidden, petType returns to 0 and the fight button label is reset. Consecutive events
    /// therefore alternate between the two branches.
    /// </summary>
    private void setCurrentPetBeReady(int petDbId)
    {
        if (petType == 0)
        {
            loadingFightPet(petDbId);
        }
        else if (petType == 1)
        {
            Load.gameObject.SetActive(false);
            petType = 0;
            textBtnFight.text = GameGlobal.GetLang("替换当前");
        }
    }

    /// <summary>
    /// Progress fraction, and the station code to send once it completes; both are read by
    /// setLoadingProcess.
    /// </summary>
    private float process;
    private int actionType;
    // 设置进度值
    private void setLoadingProcess()
    {
        // Each tick shows the current value, then reschedules itself and grows process by
        // processGap until it exceeds 1, which takes about 161 ticks from 0. Once full, it stops
        // every pending Invoke on this component, sends the station request for actionType 0 or 2
        // for the selected pet, and closes the view.
        loadingProcess.size = process;//设置进度条为当前进度
        if(process <= 1)//当进度未满时，继续累加
        {
            Invoke("setLoadingProcess",proceeTime);
            process += processGap;
        }
        else//当进度已满时
        {
            CancelInvoke();//停止调用
            //发送切换宠物的请求
            if (actionType == 0)
            {
                GameNetworkManager.SetCurrentPetStation(PetManager.CurrentActionPet.ClientPetData.DbID, 0);
            }
            else if (actionType == 2)
            {
                GameNetworkManager.SetCurrentPetStation(PetManager.CurrentActionPet.ClientPetData.DbID, 2);
            }
            closeAction();
        }
    }
    
    /// <summary>
    /// Rebuilds both slots, which sets petType to 0, and only then sets it to 1. Reversing the
    /// order would let the rebuild overwrite the flag.
    /// </summary>
    private void loadingFightPet(int petDbId)
    {    
        setCurrentPetStationPanel();
        petType = 1;
    }

    private void setCurrentPetStandby(int petDbId)
    {
        petType = 1;
    }

    /// <summary>
    /// Fills one slot's level and name, spawns the pet model under Trans[index] and hooks up the
    /// drag area. Index 0 is the left slot and every other index takes the right. The model
    /// reference is assigned in the spawn callback, so the drag handlers can use it only after that
    /// callback has run.
    /// </summary>
    private void setPetStation(int index, RolePetData petdata =null)
    {
        Level[index].text = "LV."+petdata.ClientPetData.Level;
        Name[index].text = GameGlobal.GetLang(petdata.ClientPetData.PetName);
        if (index == 0)
        {
            GlobalMethod.CreatPet3dModel( petdata.ClientPetData.ModelID,Trans[0],100, new Vector3(0,1.5f,-170),(GameObject go)=>{cuLeftPetObj = go;});
            _dragArea[0].ItemDragBegin += DragModelBegin;
            _dragArea[0].ItemDrag += DragLeftModel;
        }
        else
        {
            GlobalMethod.CreatPet3dModel( petdata.ClientPetData.ModelID,Trans[1],100, new Vector3(0,1.5f,-170),(GameObject go)=>{cuRightPetObj = go;});
            _dragArea[1].ItemDragBegin += DragModelBegin;
            _dragArea[1].ItemDrag += DragRightModel;
        }
    }
    
    GameObject cuLeftPetObj = null;
    GameObject cuRightPetObj = null;

    /// <summary>
    /// Rotates the left model about Y by the horizontal pointer delta, ignoring vertical movement.
    /// Since -0.5 * dx * 2 equals -dx, moving 30 pixels right turns the model -30 degrees. The
    /// start position advances on each event, so each delta covers only the latest movement.
    /// </summary>
    private void DragLeftModel(PointerEventData eventdata)
    {
        Vector2 offset = new Vector2(eventdata.position.x - _dragStartPos.x, eventdata.position.y - _dragStartPos.y);
        _dragStartPos = eventdata.position;
        cuLeftPetObj.transform.localRotation = Quaternion.Euler(0, -0.5f * offset.x * 2, 0) * cuLeftPetObj.transform.localRotation;
    }

    /// <summary>
    /// Applies the same step-by-step rotation as DragLeftModel, to the right model.
    /// </summary>
    private void DragRightModel(PointerEventData eventdata)
    {
        Vector2 offset = new Vector2(eventdata.position.x - _dragStartPos.x, eventdata.position.y - _dragStartPos.y);
        _dragStartPos = eventdata.position;
        cuRightPetObj.transform.localRotation = Quaternion.Euler(0, -0.5f * offset.x * 2, 0) * cuRightPetObj.transform.localRotation;
    }

    private void DragModelBegin(PointerEventData eventdata)
    {
        _dragStartPos = eventdata.position;
    }
    
    /// <summary>
    /// If the selected pet already occupies the slot, code 1 is sent for it. Otherwise the level,
    /// lifetime and breeding checks run in order, and the first one that fails shows its hint and
    /// leaves the view open.
    /// </summary>
    private void setCurrentPetStation(string stationType)
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        switch(stationType)
        {
            case "fight":
                if (GameGlobal.Data.roleData != null && PetManager.CurrentActionPet != null && GameGlobal.Data.roleData.PetDbID >0 && GameGlobal.Data.roleData.PetDbID == PetManager.CurrentActionPet.ClientPetData.DbID)
                {
                    GameNetworkManager.SetCurrentPetStation(GameGlobal.Data.roleData.PetDbID, 1);
                    UISystem.Pop(UIType.PetAdjustView);
                }
                else if (PetManager.CurrentActionPet.PetCanBeInvitedLevel > GameGlobal.Data.CurrentSession.roleData.Level)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("未达到携带该宠物需要的人物等级！"));
                }
                else if (PetManager.CurrentActionPet.ClientPetData.lifetime<1)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("宠物寿命为0，无法出战"));
                }
                else if (PetManager.CurrentActionPet.ClientPetData.IsInFetation==1)
                {
                    HintMsgView.Hint(string.Format("【{0}】"+GameGlobal.GetLang("正在繁育中，无法出战"), GameGlobal.GetLang(PetManager.CurrentActionPet.ClientPetData.PetName)));
                }
                else
                {
                    // A fight request is not sent directly. Instead a call-pet progress bar is
                    // published, carrying the pet id and station 0 and timed by
                    // GlobalMethod.CallLoadingTime, and the view is popped at once.
                    MainUI_ProgressBar.Par par = new MainUI_ProgressBar.Par()
                    {
                        type = MainUI_ProgressBar.BarType.CallPet,
                        timer = GlobalMethod.CallLoadingTime,
                        param1 = PetManager.CurrentActionPet.ClientPetData.DbID,
                        param2 = 0,
                    };
                    TeldeRia.Common.EvnetSystem.LogicEvnetSystem.Publish(TeldeRia.Common.EvnetSystem.LogicEventName.EVE_ShowProgressBarAndPlay, TeldeRia.Common.EvnetSystem.LogicEventName.GROUP_UI, par);
                    UISystem.Pop(UIType.PetAdjustView);
                }
                break;
            case "standby":
                if (GameGlobal.Data.roleData != null && PetManager.CurrentActionPet != null && GameGlobal.Data.roleData.ReadyBattlePetID > 0 && GameGlobal.Data.roleData.ReadyBattlePetID == PetManager.CurrentActionPet.ClientPetData.DbID)
                {
                    GameNetworkManager.SetCurrentPetStation(GameGlobal.Data.roleData.ReadyBattlePetID, 1);
                    UISystem.Pop(UIType.PetAdjustView);
                }
                else if (PetManager.CurrentActionPet.PetCanBeInvitedLevel > GameGlobal.Data.CurrentSession.roleData.Level)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("未达到携带该宠物需要的人物等级！"));
                }
                else if (PetManager.CurrentActionPet.ClientPetData.lifetime < 1)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("宠物寿命为0，无法助战"));
                }
                else if (PetManager.CurrentActionPet.ClientPetData.IsInFetation == 1)
                {
                    HintMsgView.Hint(string.Format("【{0}】"+GameGlobal.GetLang("正在繁育中，无法助战"), GameGlobal.GetLang(PetManager.CurrentActionPet.ClientPetData.PetName)));
                }
                else
                {
                    // Assist is requested immediately, so any call-pet bar still running is
                    // stopped first, before station 2 is sent.
                    if (MainUI_ProgressBar.currentBarType == MainUI_ProgressBar.BarType.CallPet)
                    {
                        TeldeRia.Common.EvnetSystem.LogicEvnetSystem.Publish(TeldeRia.Common.EvnetSystem.LogicEventName.EVE_StopProgressBar, TeldeRia.Common.EvnetSystem.LogicEventName.GROUP_UI);
                    }
                    GameNetworkManager.SetCurrentPetStation(PetManager.CurrentActionPet.ClientPetData.DbID, 2);
                    UISystem.Pop(UIType.PetAdjustView);
                }
                break;
        }
    }
    
    /// <summary>
    /// Hides the loading overlay before popping the view. The close button and the completion
    /// branch of setLoadingProcess both call this.
    /// </summary>
    private void closeAction()
    {
        Load.gameObject.SetActive(false);
        UISystem.Pop(UIType.PetAdjustView);
    }

    /// <summary>
    /// Shows the UI root and looks up the four slot tags, which the rebuild that follows needs.
    /// </summary>
    public override void OnPreEnter(BaseContext context)
    {
        base.OnPreEnter(context);
        UIPanel.gameObject.SetActive(true);
        leftTag = transform.Find("UI/leftpanel/tag").transform.GetComponent<Text>();
        leftNoPetTag = transform.Find("UI/leftpanel/noPetTag").transform.GetComponent<Text>();
        rightTag = transform.Find("UI/rightpanel/tag").transform.GetComponent<Text>();
        rightNoPetTag = transform.Find("UI/rightpanel/noPetTag").transform.GetComponent<Text>();
        setCurrentPetStationPanel();
    }

    /// <summary>
    /// Resets petType to 0 and fills the left slot from roleData.PetDbID. If the assist feature is
    /// open, it also fills the right slot from ReadyBattlePetID. An id of 0 or less leaves that
    /// slot empty. Each button label depends on whether the selected pet is the one already in that
    /// slot.
    /// </summary>
    private void setCurrentPetStationPanel()
    {
        petType = 0;
        RolePetData petdata;
        if (GameGlobal.Data.CurrentSession.roleData.PetDbID > 0)
        {
            petdata = PetManager.ClientRolePetList[GameGlobal.Data.CurrentSession.roleData.PetDbID];
            if (PetManager.CurrentActionPet != null && PetManager.CurrentActionPet.ClientPetData.DbID == petdata.ClientPetData.DbID)
            {
                textBtnFight.text = GameGlobal.GetLang("休息");
            }
            else
            {
                textBtnFight.text = GameGlobal.GetLang("替换当前");
            }
            leftTag.gameObject.SetActive(true);
            leftNoPetTag.gameObject.SetActive(false);
            setPetStation(0, petdata);
        }
        else
        {
            textBtnFight.text = GameGlobal.GetLang("出战");
            leftTag.gameObject.SetActive(false);
            leftNoPetTag.gameObject.SetActive(true);
            Level[0].text = string.Empty;
            Name[0].text = string.Empty;
            // Clears any model left under the left anchor by an earlier pet.
            if (Trans[0].childCount > 0)
            {
                for (int i = 0; i < Trans[0].childCount; i++)
                {
                    UIUtility.DestroyAllChild(Trans[0]);
                }
            }
        }
        int[] tmpArr;
        // When the assist feature is closed, the standby button and both right tags are hidden.
        // The unlock label then shows tmpArr[2] as the required role level.
        if (PetManager.IsFunOpen(PetManager.PetFunc.ZhuZhan, out tmpArr))
        {
            btnStandBy.gameObject.SetActive(true);
            unOpenTag.gameObject.SetActive(false);
            if (GameGlobal.Data.CurrentSession.roleData.ReadyBattlePetID > 0)
            {
                petdata = PetManager.ClientRolePetList[GameGlobal.Data.CurrentSession.roleData.ReadyBattlePetID];
                if (PetManager.CurrentActionPet != null && PetManager.CurrentActionPet.ClientPetData.DbID == petdata.ClientPetData.DbID)
                {
                    textBtnStandBy.text = GameGlobal.GetLang("休息");
                }
                else
                {
                    textBtnStandBy.text = GameGlobal.GetLang("替换当前");
                }
                rightTag.gameObject.SetActive(true);
                rightNoPetTag.gameObject.SetActive(false);
                setPetStation(1, petdata);
            }
            else
            {
                textBtnStandBy.text = GameGlobal.GetLang("助战");
                rightTag.gameObject.SetActive(false);
                rightNoPetTag.gameObject.SetActive(true);
                Level[1].text = string.Empty;
                Name[1].text = string.Empty;
                if (Trans[1].childCount > 0)
                {
                    for (int i = 0; i < Trans[1].childCount; i++)
                    {
                        UIUtility.DestroyAllChild(Trans[1]);
                    }
                }
            }
        }
        else
        {
            rightTag.gameObject.SetActive(false);
            rightNoPetTag.gameObject.SetActive(false);
            unOpenTag.gameObject.SetActive(true);
            btnStandBy.gameObject.SetActive(false);
            textUnOpenBtn.text = string.Format(GameGlobal.GetLang("角色{0}级开放"), tmpArr[2]);
        }
    }
    
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
    }
}
