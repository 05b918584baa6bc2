/*
 * Shows a two-stone choice for a task and sends the picked side to the server. When the result
 * event arrives, it plays a cutting animation and then shows the awarded goods. OnPreEnter plays a
 * Spine intro, and the choice controls and stone effects only appear after its first clip
 * completes. A choice sends CUTSTONE_TASK; the EVE_StoneChoose event then loads a burst effect,
 * tweens it to the centre and starts its animator. Update polls that animator until the burst clip
 * finishes, then fills the reward panel. Closing happens after a timer, on a tap or from the close
 * button, and destroys every spawned effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JalraNia;
using TeldeRia.Common.Config;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Resource;
using DG.Tweening;
using TeldeRia.Client.GameObjects;
using Spine.Unity;
using Spine;
using TeldeRia.Common;
using JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;

/// <summary>
/// Carries the task id that OnPreEnter copies into the view. The choice request and the result
/// filter both use it.
/// </summary>
public class StoneChooseContent:BaseContext
{
    public int taskId;
    public StoneChooseContent() : base(UIType.StoneChooseView)
    {

    }

    public StoneChooseContent(int id):base(UIType.StoneChooseView)
    {
        taskId = id;
    }
}


public class StoneChooseView : BaseView
{
    /// <summary>
    /// Index 0 is the left drag area and index 1 the right; the stone effects are parented by these
    /// indices.
    /// </summary>
    private List<Transform> _petModelParentList = new List<Transform>();
    private List<UiItemControl> _dragAreaList = new List<UiItemControl>();

    private Button _btnDragAreaLeft;
    private Button _btnDragAreaRight;
    private Text _leftPetLevel;
    private Text _rightPetLevel;
    private Text _leftPetName;
    private Text _rightPetName;
    private Transform _tips;
    private int _itemId = -1;
    private Button _btnClose;
    private Button _btnChooseLeft;
    private Button _btnChooseRight;
    private Transform _mask;
    //背景特效
    private Transform _bgEffect;
    private SkeletonGraphic _skeleGraphic;
    public int taskId;
    public int taskAwardId;
    CutStoneClientData awardData;
    Transform uiNode;
    Text buffName;
    Text buffNum;
    Image buffIcon;

    private int _leftPetId = -1;
    private int _rightPetId = -1;
    private float _rotateSpeed = 20;
    /// <summary>
    /// Seconds the reward panel stays up before the view closes itself.
    /// </summary>
    private const float waitTime = 3.6f;
    /// <summary>
    /// Duration of each half of the reward panel's scale pulse.
    /// </summary>
    private const float scaleTime = 0.2f;

    /// <summary>
    /// Handles kept so a restart or an early close can stop a running coroutine.
    /// </summary>
    private Coroutine waitCloseCor;
    private Coroutine waitScaleCor;

    GameObject wenziImage;

    /// <summary>
    /// All listed child paths must exist. The reward panel UINode starts hidden, and tapping it
    /// closes the view early through CloseTips.
    /// </summary>
    void Awake()
    {
        _petModelParentList.Add(transform.Find("BackGround/LeftPanel/DragArea"));
        _petModelParentList.Add(transform.Find("BackGround/RightPanel/DragArea"));
        _btnDragAreaLeft = transform.Find("BackGround/LeftPanel/DragArea").GetComponent<Button>();
        _btnDragAreaRight = transform.Find("BackGround/RightPanel/DragArea").GetComponent<Button>();
        _leftPetLevel = transform.Find("BackGround/LeftPanel/Title/Level").GetComponent<Text>();
        _rightPetLevel = transform.Find("BackGround/RightPanel/Title/Level").GetComponent<Text>();
        _leftPetName = transform.Find("BackGround/LeftPanel/Title/Name").GetComponent<Text>();
        _rightPetName = transform.Find("BackGround/RightPanel/Title/Name").GetComponent<Text>();
        _btnClose = transform.Find("BackGround/Btn_Close").GetComponent<Button>();
        _btnChooseLeft = transform.Find("BackGround/LeftPanel/BtnChoose").GetComponent<Button>();
        _btnChooseRight = transform.Find("BackGround/RightPanel/BtnChoose").GetComponent<Button>();
        _skeleGraphic = transform.Find("BackGround").GetComponent<SkeletonGraphic>();
        _tips = transform.Find("BackGround/Tips");
        _mask = transform.Find("BackGround/Mask");
        _bgEffect = transform.Find("BackGround/img_bgEffect");

        buffName = transform.Find("UINode/buffName").GetComponent<Text>();
        buffNum = transform.Find("UINode/buffNum").GetComponent<Text>();
        buffIcon = transform.Find("UINode/buffIcon").GetComponent<Image>();

        wenziImage = transform.Find("UINode/wenziImage").gameObject;
        LanguagesManager.Instance.OnLoadSprite(wenziImage.transform.GetComponent<Image>(), "spineCommon", "LB-gxhdzi");

        EventTriggerListener.Get(transform.Find("UINode").gameObject).onClick = CloseTips;

        uiNode = transform.Find("UINode");
        uiNode.gameObject.SetActive(false);
         
    }

    /// <summary>
    /// Each side's drag area and choose button call the same handler. The result event subscription
    /// is tied to this gameObject.
    /// </summary>
    public override void StartEx()
    {
        _btnClose.onClick.AddListener(OnClickClose);
        _btnChooseLeft.onClick.AddListener(OnChooseLeft);
        _btnChooseRight.onClick.AddListener(OnChooseRight);
        _btnDragAreaLeft.onClick.AddListener(OnChooseLeft);
        _btnDragAreaRight.onClick.AddListener(OnChooseRight);

        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_StoneChoose, OnChooseCallBack);
    }

    /// <summary>
    /// Side sent with the request; the burst animation instead takes its side from the server's
    /// awardData.position.
    /// </summary>
    private int _curSelectPetIndex = 0;

    void Update()
    {
        if(_playAnim != null)
        {
            // Polled every frame because the cut animation gives no completion callback. Once the
            // "qieshibaoza" state reaches normalizedTime 1, SetStoneAward runs once and polling
            // stops until the next cut animation is loaded.
            var stateInfoAttack = _playAnim.GetCurrentAnimatorStateInfo(0);
            if (stateInfoAttack.IsName("qieshibaoza"))
            {
                if (_playAnim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
                {
                    _playAnim = null;
                    SetStoneAward();
                }
            }
        }
    }

    /// <summary>
    /// The context must be a StoneChooseContent. Once "animation" completes, "animation2" starts
    /// and the controls and stones appear; when that completes, "animation3" loops. If there is no
    /// SkeletonGraphic, the controls are never shown.
    /// </summary>
    public override void OnPreEnter(BaseContext context)
    {
        base.OnPreEnter(context);


        StoneChooseContent argContext = context as StoneChooseContent;
        taskId = argContext.taskId;
        if (_skeleGraphic != null)
        {
            _skeleGraphic.ResetSpine();
            TrackEntry trackEntry = _skeleGraphic.AnimationState.SetAnimation(0, "animation", false);
            trackEntry.Complete += delegate (TrackEntry trackEntry1)
            {
                var trackEntry2 = _skeleGraphic.AnimationState.SetAnimation(0, "animation2", false);

                InitPetsInfo();

                trackEntry2.Complete += delegate (TrackEntry trackEntry3) {
                    _skeleGraphic.AnimationState.SetAnimation(0, "animation3", true);
                     
                }; 


                
            };
            
        }

    }

    /// <summary>
    /// Undoes ResetUI's hiding, so the controls come back on each entry.
    /// </summary>
    private void InitPetsInfo()
    {
        _btnDragAreaLeft.gameObject.SetActive(true);
        _btnDragAreaRight.gameObject.SetActive(true);
        _btnChooseLeft.gameObject.SetActive(true);
        _btnChooseRight.gameObject.SetActive(true);
        _mask.gameObject.SetActive(true);
        _tips.gameObject.SetActive(true);
        InitEggs();
    }

    /// <summary>
    /// Both loads are independent, so either stone may appear first. The paths are stored so
    /// OnDestroy can remove the requests.
    /// </summary>
    private void InitEggs()
    {
        ABpatchLeft = "specialeffect/UI_qishi_hongse_stand.unity3d";
        NKAssetBundleLoadMgr.Instance.OnRegistCallBack(ABpatchLeft, req =>
        {
            GameObject obj = req.m_loadObj as GameObject;
            _leftEgg = Instantiate(obj);
            _leftEgg.transform.SetParent(_petModelParentList[0]);
            _leftEgg.transform.localPosition = Vector3.zero;

            _leftEgg.SetActive(true);
        });

        ABpatchRight = "specialeffect/UI_qishi_lanse_stand.unity3d";
        NKAssetBundleLoadMgr.Instance.OnRegistCallBack(ABpatchRight, req =>
        {
            GameObject obj = req.m_loadObj as GameObject;
            _rightEgg = Instantiate(obj);
            _rightEgg.transform.SetParent(_petModelParentList[1]);
            _rightEgg.transform.localPosition = Vector3.zero;
            _rightEgg.SetActive(true);
        });
    }

    /// <summary>
    /// Only sends the request; nothing visual changes until EVE_StoneChoose arrives. OnChooseRight
    /// differs only in sending index 1.
    /// </summary>
    void OnChooseLeft()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        _curSelectPetIndex = 0;
        GameNetworkManager.CUTSTONE_TASK(taskId, _curSelectPetIndex);
    }

    void OnChooseRight()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        _curSelectPetIndex = 1;
        GameNetworkManager.CUTSTONE_TASK(taskId, _curSelectPetIndex);
    }

    /// <summary>
    /// t[0] must be a CutStoneClientData. Results whose TaskID differs from this view's task start
    /// no effect.
    /// </summary>
    void OnChooseCallBack(LogicEventType e, object[] t)
    {
        awardData = ((CutStoneClientData)t[0]);
        if (awardData.TaskID == taskId)
        {
            //开启切石特效
            _bgEffect.gameObject.SetActive(true);

            String ABpath = String.Empty;
            // Position 0 loads the red burst and position 1 the blue one.
            switch (awardData.position)
            {
                case 0:
                    ABpath = "specialeffect/UI_qishi_hongse_baoza.unity3d";
                    break;
                case 1:
                    ABpath = "specialeffect/UI_qishi_lanse_baoza.unity3d";
                    break;
            }

            NKAssetBundleLoadMgr.Instance.OnRegistCallBack(ABpath, LoadModelCompete);

        }
    }

    private String ABpatchLeft;
    private String ABpatchRight;
    private String ABpatchMiddel;

    private GameObject _leftEgg;
    private GameObject _rightEgg;
    private GameObject _MiddelStone;

    Animator _playAnim;
    /// <summary>
    /// The burst starts over the chosen side (x = -160 for left, 160 for right) with its explosion
    /// child off. It then slides to the centre and switches the explosion on.
    /// </summary>
    void LoadModelCompete(NKAssetBundleLoadRequest req)
    {
        GameObject obj = req.m_loadObj as GameObject;
        if (null == obj) return;

        ABpatchMiddel = req.m_path;
        _bgEffect.gameObject.SetActive(true);
        _MiddelStone = Instantiate(obj);
        _MiddelStone.transform.SetParent(_bgEffect);
        UIEffectOrder uieff = _MiddelStone.GetComponent<UIEffectOrder>();
        if (uieff == null)
        {
            _MiddelStone.AddComponent<UIEffectOrder>();
        }
        GameObject texiao = null;
        switch (awardData.position)
        {
            case 0:
                texiao = _MiddelStone.transform.Find("baoza_hongse").gameObject;
                _MiddelStone.transform.localPosition = new Vector3(-160, 0, 0);
                texiao.SetActive(false);
                break;
            case 1:
                texiao = _MiddelStone.transform.Find("baoza_lanse").gameObject;
                _MiddelStone.transform.localPosition = new Vector3(160, 0, 0);
                texiao.SetActive(false);
                break;
        }

        // Assigning the animator here is what makes Update start polling for the end of the cut
        // clip.
        _playAnim = _MiddelStone.transform.Find("qieshi_qiekai").GetComponent<Animator>();
        _MiddelStone.SetActive(true);
        // Waits 0.1 s, then moves for 0.4 s, so the explosion and the "qieshibaoza" cross-fade on
        // layer 0 start about 0.5 s after loading.
        Sequence _moveTween = DOTween.Sequence();
        _moveTween.AppendInterval(0.1f);
        Vector3 vec = new Vector3(0, 0, 0);
        Tweener move = _MiddelStone.transform.DOLocalMove(vec, 0.4f);
        _moveTween.Append(move);
        _moveTween.AppendCallback(() =>
        {
            texiao.SetActive(true);
            _playAnim.CrossFade("qieshibaoza", 0.1f, 0);
        });
    }

    /// <summary>
    /// The panel is shown before the checks. If data or the goods entry is missing, it stays
    /// visible but unfilled with no close timer, and only a tap or the close button dismisses it.
    /// </summary>
    void SetStoneAward()
    {
        _bgEffect.gameObject.SetActive(false);
        uiNode.gameObject.SetActive(true);
        if (awardData == null)
        {
            return;
        }
        GoodNode node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(awardData.goodsInfo.GoodsID);
        if (node == null)
        {
            return;
        }

        buffName.text = GameGlobal.GetLang(node.Title);
        // A count of 1 shows blank; a count of 3 shows "3".
        buffNum.text = (awardData.goodsInfo.Num == 1) ? "" : awardData.goodsInfo.Num.ToString();
        GlobalMethod.AsynLoadSprite(buffIcon, "goods", node.IconCode);

        // The Vector4 converts to a Color with alpha 0, the starting point before TweenAlph plays.
        wenziImage.GetComponent<Image>().color = new Vector4(255, 255, 255, 0);
        TweenAlph alph = wenziImage.GetComponent<TweenAlph>();
        alph.Play();


        // Both coroutines start together: the pulse lasts 0.4 s and the view closes at 3.6 s.
        WaitCloseView();
        WaitScaleView();
    }

    /// <summary>
    /// Stops any running timer first so only one close is pending.
    /// </summary>
    void WaitCloseView()
    {
        if (waitCloseCor != null)
        {
            StopCoroutine(waitCloseCor);
            waitCloseCor = null;
        }
        waitCloseCor = StartCoroutine(WaitTime());
    }

    IEnumerator WaitTime()
    {
        yield return new WaitForSeconds(waitTime);
        OnClickClose();
    }

    void WaitScaleView()
    {
        if (waitScaleCor != null)
        {
            StopCoroutine(waitScaleCor);
            waitScaleCor = null;
        }
        waitScaleCor = StartCoroutine(WaitScale());
    }


    /// <summary>
    /// Scales UINode from 0.9 to 1.1 over 0.2 s, then from 1.1 back to 1 over 0.2 s. Lerp clamps
    /// its factor, so an overshooting last frame still lands exactly on 1.1 and then 1.
    /// </summary>
    IEnumerator WaitScale()
    {
        var startTime = 0.0f;
        while (startTime < scaleTime)
        {
            startTime += Time.deltaTime;
            transform.Find("UINode").localScale = Vector3.Lerp(Vector3.one * 0.9f, Vector3.one * 1.1f, startTime / scaleTime);

            yield return null;
        }

        startTime = 0.0f;
        while (startTime < scaleTime)
        {
            startTime += Time.deltaTime;
            transform.Find("UINode").localScale = Vector3.Lerp(Vector3.one * 1.1f, Vector3.one, startTime / scaleTime);

            yield return null;
        }

        yield return null;
    }

    /// <summary>
    /// Reached from the close button, the timer and CloseTips. It clears the UI, destroys both
    /// stones and the burst, and closes the view.
    /// </summary>
    void OnClickClose()
    {
        GlobalMethod.PlayUISound("ui_8", "ui");
            ResetUI();
        if (_leftEgg != null)
        {
            GameObject.Destroy(_leftEgg);
        }
        if (_rightEgg != null)
        {
            GameObject.Destroy(_rightEgg);
        }
        if (_MiddelStone != null)
        {
            GameObject.Destroy(_MiddelStone);
        }
        UISystem.CloseView(UIType.StoneChooseView, false);
    }

    /// <summary>
    /// Hides the controls until InitPetsInfo shows them again on the next entry.
    /// </summary>
    void ResetUI()
    {
        _leftPetLevel.text = string.Empty;
        _rightPetLevel.text = string.Empty;
        _leftPetName.text = string.Empty;
        _rightPetName.text = string.Empty;
        _btnDragAreaLeft.gameObject.SetActive(false);
        _btnDragAreaRight.gameObject.SetActive(false);
        _btnChooseLeft.gameObject.SetActive(false);
        _btnChooseRight.gameObject.SetActive(false);
        _mask.gameObject.SetActive(false);
        _tips.gameObject.SetActive(false);
        uiNode.gameObject.SetActive(false);
    }

    /// <summary>
    /// Stops both coroutines before closing so the timer cannot call OnClickClose a second time.
    /// </summary>
    void CloseTips(GameObject obj)
    {
        if (waitCloseCor != null)
        {
            StopCoroutine(waitCloseCor);
            waitCloseCor = null;
        }
        if (waitScaleCor != null)
        {
            StopCoroutine(waitScaleCor);
            waitScaleCor = null;
        }
        OnClickClose();
    }


    /// <summary>
    /// A path stays empty until its load is registered, so those are skipped. ABpatchMiddel is set
    /// only once the burst load has completed.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (!string.IsNullOrEmpty(ABpatchLeft))
        {
            NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic(ABpatchLeft);
        }
        if (!string.IsNullOrEmpty(ABpatchRight))
        {
            NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic(ABpatchRight);
        }
        if (!string.IsNullOrEmpty(ABpatchMiddel))
        {
            NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic(ABpatchMiddel);
        }

        
    }
}
