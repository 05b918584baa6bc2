/*
 * Holds two popups opened through the UI system. WorldBossStartView, opened with an empty
 * WorldBossStartContext, turns its own GameObject into a two-button message box announcing the
 * activity start; confirming sends the enter request, and every answer closes the view.
 * FirstPetView, opened with a FirstPetContext, runs a staged reveal: model load, first Spine
 * track, then the pet's Luodi clip with a second track. When Luodi ends, Update switches to Stand
 * and reveals the check button and tips, and the close button appears once the second track ends.
 */
using DG.Tweening;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using System;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Carries no data; it only binds the view type WorldBossStartView.
/// </summary>
public class WorldBossStartContext : BaseContext
{
    public WorldBossStartContext():base(UIType.WorldBossStartView)
    {

    }
}

public class WorldBossStartView : PopupUIBaseView
{
    private void Awake()
    {
        // Uses the same ten-field config layout as the notify view's Awake and applies it to
        // RolePoint before OnEnter creates the model.
        string config = DataTableManager.Get<ConfigSystemParams>().Dict["QingTongXianDianConfig"].Value;
        string[] configs = config.Split(',');
        npcId = int.Parse(configs[0]);
        ani1 = configs[1];
        ani2 = configs[2];
        float posX = float.Parse(configs[3]);
        float posY = float.Parse(configs[4]);
        float posZ = float.Parse(configs[5]);
        float rotX = float.Parse(configs[6]);
        float rotY = float.Parse(configs[7]);
        float rotZ = float.Parse(configs[8]);
        float scaleValue = float.Parse(configs[9]);
        pos = new Vector3(posX, posY, posZ);
        rota = new Vector3(rotX, rotY, rotZ);
        scale = Vector3.one * scaleValue;
        rolePoint = transform.Find("RolePoint");
        rolePoint.localPosition = pos;
        rolePoint.localScale = scale;
        rolePoint.localEulerAngles = rota;
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        List<string> strList = new List<string>();
        strList.Add(GameGlobal.GetLang("取消"));
        strList.Add(GameGlobal.GetLang("确定"));

        // Answer codes come from ShowMessageBox: 1 is the first button, 2 the second and 4 the
        // close button. The trailing arguments give no countdown to the first button and a
        // countdown of 10 to the second.
        ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("青铜仙殿活动正式开启，是否立即前往\n青铜仙殿可获得大量经验及游戏珍宝"), strList.ToArray(), (i) =>
        {
            switch (i)
            {
                case 1:
                case 4:
                    GlobalMethod.PlayUISound("ui_8", "ui");
                    break;
                case 2:
                    GlobalMethod.PlayUISound("ui_5", "ui");
                    // In the YiTiaoLong scene a second HintMsgView prompt asks before leaving, and
                    // only its answer 2 sends the enter request.
                    if (GameGlobal.GetMapSceneUIClass(-1) == TeldeRia.Common.Enum.SceneUIClasses.YiTiaoLong)
                    {
                        List<string> leaveList = new List<string>();
                        leaveList.Add("取消");
                        leaveList.Add("确定");

                        HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("离开一条龙副本会退出当前队伍并放弃本轮任务，是否离开？"), leaveList.ToArray(), (k) =>
                        {
                            switch (k)
                            {
                                case 1:
                                    GlobalMethod.PlayUISound("ui_8", "ui");
                                    break;
                                case 2:
                                    GlobalMethod.PlayUISound("ui_5", "ui");
                                    GameNetworkManager.enterWorldBoss();
                                    break;
                                default:
                                    break;
                            }
                        }, "default", false, 0, 10);
                    }
                    else
                    {
                        GameNetworkManager.enterWorldBoss();
                    }
                    break;
            }

            // This runs after every answer, so the view closes even while the nested prompt is
            // still open. That prompt's callback only plays a sound and calls GameNetworkManager.
            UISystem.CloseView(UIType.WorldBossStartView);
        }, "default", false, 0, 10);

        if (roleTran == null)
        {
            CreatModel(rolePoint, npcId);
        }

        currentTime = Time.time;
    }

    /// <summary>
    /// Fills this view's own title, content, close and two button children, then returns its
    /// GameObject instance id. Callback codes are 1 for btn1, 2 for btn2 and 4 for the close
    /// button; with a null callback the buttons only play sounds.
    /// </summary>
    public int ShowMessageBox(string title, string content, string[] btnNames, System.Action<int> callback, string singleTypeStr = "default", bool bChekcBox = false, int countDown1 = 0, int countDown2 = 0, bool isCommonCallBack = true, bool isShowClose = true)
    {
        GameObject win = gameObject;

        Text titleText = win.transform.Find("txt_title").GetComponent<Text>();
        titleText.text = GameGlobal.GetLang(title);

        Text contentText = win.transform.Find("txt_content").GetComponent<Text>();
        contentText.text = GameGlobal.GetLang(content);

        Button closeBtn = win.transform.Find("btn_close").GetComponent<Button>();
        closeBtn.gameObject.SetActive(isShowClose);
        closeBtn.onClick.AddListener(() =>
        {
            if (callback != null) callback.Invoke(4);
            GlobalMethod.PlayUISound("ui_8", "ui");
        });

        GlobalMethod.PlayWindowPop(win.transform);

        Button btn1 = win.transform.Find("btn_1").GetComponent<Button>();
        Button btn2 = win.transform.Find("btn_2").GetComponent<Button>();

        // Labels are set only for one or two names; any other count shows both buttons and leaves
        // their current labels.
        switch (btnNames.Length)
        {
            case 1:
                btn1.gameObject.SetActive(true);
                btn2.gameObject.SetActive(false);
                btn1.transform.GetComponentInChildren<Text>().text = GameGlobal.GetLang(btnNames[0]);
                break;
            case 2:
                btn1.gameObject.SetActive(true);
                btn2.gameObject.SetActive(true);
                btn1.transform.GetComponentInChildren<Text>().text = GameGlobal.GetLang(btnNames[0]);
                btn2.transform.GetComponentInChildren<Text>().text = GameGlobal.GetLang(btnNames[1]);
                break;
            default:
                btn1.gameObject.SetActive(true);
                btn2.gameObject.SetActive(true);
                break;
        }
        Toggle toggle = win.transform.Find("Toggle").GetComponent<Toggle>();
        if (bChekcBox)
        {
            toggle.gameObject.SetActive(true);
            // When shown, the check box always starts unticked.
            toggle.isOn = false;
        }
        else
        {
            toggle.gameObject.SetActive(false);
        }

        // Both button actions remove any countdown from either button before invoking the
        // callback, so a chosen answer leaves no countdown component behind.
        UnityEngine.Events.UnityAction cb1 = () =>
        {
            btn1.TryRemoveComponent<MsgBoxCountDown>();
            btn2.TryRemoveComponent<MsgBoxCountDown>();
            GlobalMethod.PlayUISound("ui_8", "ui");
            if (callback != null)
                callback.Invoke(1);
        };

        UnityEngine.Events.UnityAction cb2 = () =>
        {
            GlobalMethod.PlayUISound("ui_5", "ui");
            btn1.TryRemoveComponent<MsgBoxCountDown>();
            btn2.TryRemoveComponent<MsgBoxCountDown>();
            if (callback != null)
                callback.Invoke(2);
        };

        // Clearing earlier listeners keeps repeated calls from firing older callbacks on a single
        // click.
        btn1.onClick.RemoveAllListeners();
        btn2.onClick.RemoveAllListeners();
        btn1.onClick.AddListener(cb1);
        btn2.onClick.AddListener(cb2);

        // Countdowns left from a previous call are removed before new ones are added, so each
        // button holds at most one.
        btn1.TryRemoveComponent<MsgBoxCountDown>();
        btn2.TryRemoveComponent<MsgBoxCountDown>();

        if (countDown1 > 0)
        {
            MsgBoxCountDown mcd = btn1.gameObject.AddComponent<MsgBoxCountDown>();
            // With isCommonCallBack true the first button's countdown gets cb1; with false it gets
            // cb2, the second button's action.
            mcd.SetContent(btn1.gameObject, countDown1, isCommonCallBack ? cb1 : cb2);
        }
        if (countDown2 > 0)
        {
            MsgBoxCountDown mcd = btn2.gameObject.AddComponent<MsgBoxCountDown>();
            mcd.SetContent(btn2.gameObject, countDown2, cb2);
        }

        return win.GetInstanceID();
    }
}

/// <summary>
/// Carries the pet id that FirstPetView.OnPreEnter uses to build the model.
/// </summary>
public class FirstPetContext : BaseContext
{
    public int PetId;
    public FirstPetContext(int petId) : base(UIType.FirstPetView)
    {
        this.PetId = petId;
    }
}


public class FirstPetView : BaseView
{

    private Transform _petRoot;
    private Button _btnCheck;
    private Button _btnClose;
    private Transform _tips;
    private Spine.Unity.SkeletonGraphic _skeleGraphic;
    private GameObject _petObj;
    private Animator _petAnim;

    void Awake()
    {
        _petRoot = transform.Find("PetRoot");
        _btnCheck = transform.Find("BtnCheck").GetComponent<Button>();
        _btnClose = transform.Find("BtnClose").GetComponent<Button>();
        _tips = transform.Find("Tips");
        _skeleGraphic = transform.Find("Bg").GetComponent<Spine.Unity.SkeletonGraphic>();
    }

    public override void StartEx()
    {
        _btnCheck.onClick.AddListener(OnClickCheck);
        _btnClose.onClick.AddListener(OnClickClose);
    }

    /// <summary>
    /// True from OnPetEnter until Update sees the Luodi clip finish; it gates the check in Update.
    /// </summary>
    private bool _isLuodi = false;
    void Update()
    {
        if (_petAnim != null)
        {
            if (_isLuodi == true)
            {
                AnimatorStateInfo info = _petAnim.GetCurrentAnimatorStateInfo(0);
                if (info.IsName("Luodi"))
                {
                    // The normalizedTime value reaches 1 once a full pass of the clip has played.
                    // The pet then blends to Stand over 0.1 s and the buttons appear, and clearing
                    // the flag makes this run once.
                    if (_petAnim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
                    {
                        _petAnim.CrossFade("Stand", 0.1f);
                        _isLuodi = false;
                        ShowBtns();
                    }
                }
            }
        }
    }

    public override void OnPreEnter(BaseContext context)
    {
        base.OnPreEnter(context);
        // ResetUI runs before the model load starts, so the check button sits at zero scale and
        // the close button and tips stay hidden until the animations reveal them.
        ResetUI();
        FirstPetContext ctx = context as FirstPetContext;
        CreatPet3dModel(ctx.PetId);
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);

        GlobalMethod.RecyclePet3dModel(_petObj);
    }

    private void CreatPet3dModel(int petId)
    {
        // The pet table key is the pet id plus "/1", so pet 12 looks up "12/1". Without that entry
        // nothing is loaded, and the view stays in its reset state with no buttons shown.
        if (DataTableManager.Get<ConfigPetType>().PetTypeMgr.ContainsKey(petId.ToString() + "/1") == false)
        {
            return;
        }
        // MonsterIDs must parse as a single integer.
        int MonsterID = int.Parse(DataTableManager.Get<ConfigPetType>().PetTypeMgr[petId.ToString() + "/1"].MonsterIDs);
        GlobalMethod.CreatPet3dModel(MonsterID, _petRoot, 250, new Vector3(0, 0, -300), (go) =>
        {
            _petObj = go;
            // The model stays hidden until OnPetEnter, which runs when the first Spine track
            // completes.
            _petObj.gameObject.SetActive(false);
            go.transform.localRotation = Quaternion.Euler(0, 180, 0);
            go.transform.localScale = Vector3.one * 250;
            _petAnim = go.GetComponent<Animator>();
            // The second Spine track starts only when the first completes, and only its completion
            // shows the close button.
            var trackEntry = _skeleGraphic.Play("animation",false,false);
            GlobalMethod.PlayUISound("huodechongwu", "ui");
            trackEntry.Complete += (c) =>
            {
                OnPetEnter();
                var track2 = _skeleGraphic.Play("animation2",false,false);
                track2.Complete += (d) =>
                {
                    _btnClose.gameObject.SetActive(true);
                };
            };
        });
    }

    private void OnPetEnter()
    {
        // After OnClickClose has cleared _petAnim, a late track completion does nothing here.
        if (_petAnim != null)
        {
            _petObj.SetActive(true);
            _petAnim.Play("Luodi");
            _isLuodi = true;
        }
    }

    private string ABpatch = string.Empty;
    private void ShowBtns()
    {
        // Scales the check button from the zero set by ResetUI to full size over 0.3 s.
        _btnCheck.transform.DOScale(1, 0.3f);
        _tips.gameObject.SetActive(true);
    }

    private void OnClickCheck()
    {
        // Closes this view first, then pushes the pet panel on its property page.
        OnClickClose();
        UISystem.Push(new PetContext(PetState.Propety, null));
        GuideManager.ConditionChanged(GuideCondition.firstOpenPetPanel, 1);
    }

    private void ResetUI()
    {
        _btnCheck.transform.localScale = Vector3.zero;
        _btnClose.gameObject.SetActive(false);
        _tips.gameObject.SetActive(false);
    }

    private void OnClickClose()
    {
        // Clearing the animator stops Update and OnPetEnter from acting after the view is closed.
        _petAnim = null;
        _petObj = null;
        UISystem.CloseView(UIFramework.UIType.FirstPetView);
        GuideManager.ConditionChanged(GuideCondition.firstOpenPetPanel, 1);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (!string.IsNullOrEmpty(ABpatch))
        {
            TeldeRia.Common.Resource.NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic(ABpatch);
        }
    }

}
