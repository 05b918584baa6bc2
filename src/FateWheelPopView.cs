/*
 * Runs a twelve-cell prize wheel popup. On entry it plays intro Spine animations, then fills
 * eleven cells with goods drawn at random from config and puts the item carried in the context
 * data at a random index. The cells are built one per frame. The confirm button's handler plays
 * effects and starts a coroutine that steps a highlight round the cells for several laps, slows
 * down and stops on that index. After a pause it pops any tips view, closes the popup and sends a
 * use request for the context item's database id. m_XunBaoing blocks closing while a spin runs,
 * and m_SelectIndex, selectIconId and selectIconNum set in initIcon are read by the spin and the
 * request.
 */
#region Imports
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using Spine;
using Spine.Unity;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using Camera = UnityEngine.Camera;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
#endregion

/// <summary>
/// Every widget is found by a fixed child path in Awake, and the cell contents are rebuilt on each
/// OnEnter after the intro animation ends.
/// </summary>
public class FateWheelPopView : BaseView
{
    private Button m_closeBtn;
    private Button m_XunBaoBtn;
    private GameObject m_Icon;
    private Transform m_IconsRoot;
    private Image m_selectIcon;
    private Image m_ShowBg;
    /// <summary>
    /// spinegameobj loops "animation" from OnEnter; spinegameobj2 plays the intro whose completion
    /// fills the cells; spinegameobj3 plays once per spin and hides itself when done.
    /// </summary>
    private SkeletonGraphic spinegameobj;
    private SkeletonGraphic spinegameobj2;
    private SkeletonGraphic spinegameobj3;
    /// <summary>
    /// Parent for the coin spine that Awake adds asynchronously; its close action goes through
    /// CloseView.
    /// </summary>
    private Transform CoinPoint;
    /// <summary>
    /// Effect object shown once all cells are loaded and hidden again when a spin starts.
    /// </summary>
    private GameObject myzp1_huxi;
    private ParticleSystem ps1;
    private ParticleSystem ps2;
    private ParticleSystem ps3;
    private UIEffectOrder order;
    private GameObject ps1_obj, ps2_obj, ps3_obj;
    private CoinSpine coin;

    /// <summary>
    /// Plain wrapper, not a component, around one cell's images, texts and button; loadingIcon
    /// creates one per cell and calls InitIcon before SetIocn.
    /// </summary>
    public class WheelIcon
    {
        private Image m_icon;
        private Text m_NumText;
        private Text m_NameText;
        private Image m_QualityLine;
        private Image m_Quality;
        private Button btnIcon;
        private int curgoodsID;
        private Transform cellRoot;
        /// <summary>
        /// Cell index 0 to 11 given by InitIcon; while it is -1, ClickIcon shows no tip.
        /// </summary>
        private int iconPos = -1;
        private Image NumBg;

        private Image select_Icon;
        private CanvasGroup select_IconCanva;

        /// <summary>
        /// Each child path must exist, since the Find results are used without checks. The
        /// selection overlay starts fully transparent, and the click listener added here is removed
        /// in OnDestroy.
        /// </summary>
        public void InitIcon(Transform root, int _iconPos)
        {
            cellRoot = root;
            m_icon = root.Find("Icon").GetComponent<Image>();
            m_QualityLine = root.Find("QualityLine").GetComponent<Image>();
            m_Quality = root.Find("Quality").GetComponent<Image>();
            NumBg = root.Find("NumBg").GetComponent<Image>();
            m_NumText = root.Find("NumBg/Num").GetComponent<Text>();
            m_NameText = root.Find("Name").GetComponent<Text>();
            select_Icon = root.Find("select_Icon").GetComponent<Image>();
            select_IconCanva = select_Icon.GetComponent<CanvasGroup>();

            select_IconCanva.alpha = 0f;
            iconPos = _iconPos;
            btnIcon = m_icon.GetComponent<Button>();
            btnIcon.onClick.AddListener(ClickIcon);
        }
        /// <summary>
        /// The count badge shows only when num is above 1, so 0 and 1 both hide it. For an unknown
        /// id the method logs and returns after storing the id, so name, quality and icon keep
        /// whatever they showed before.
        /// </summary>
        public void SetIocn(int goodsID, int num = 0)
        {
            curgoodsID = goodsID;
            if (num > 1)
            {
                NumBg.gameObject.SetActive(true);
                m_NumText.text = num.ToString();
            }
            else
            {
                NumBg.gameObject.SetActive(false);
                m_NumText.text = string.Empty;
            }

            GoodNode goodVO = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsID);
            if (goodVO == null)
            {
                NKDebugTool.LogError("goodVO is null. goodsID:" + goodsID);
                return;
            }
            m_NameText.text = GameGlobal.GetLang(goodVO.Title);
            // The range check keeps the index inside the first six entries of
            // PackItem.RolespriteNames2; other quality ids hide the frame.
            if (goodVO.QualityID >= 0 && goodVO.QualityID <= 5)
            {
                m_Quality.LoadSprite("pack", PackItem.RolespriteNames2[goodVO.QualityID]);
                m_Quality.gameObject.SetActive(true);
            }
            else
            {
                m_Quality.gameObject.SetActive(false);
            }
            GlobalMethod.AsynLoadSprite(m_icon, "goods", goodVO.IconCode, false);
        }

        /// <summary>
        ///  设置cell坐标
        /// </summary>
        /// <param name="position"></param>
        public void SetLocaPosition(Vector3 position)
        {
            if (cellRoot == null)
            {
                return;
            }
            cellRoot.localPosition = position;
        }

        public void SetAsLastSibling()
        {
            if (cellRoot == null)
            {
                return;
            }
            cellRoot.SetAsLastSibling();
        }

        /// <summary>
        /// Goods id 0 is treated as an empty cell. Cells 1 to 6 place the tip at x 370 and cells 0
        /// and 7 to 11 at x -370, both at y 80.
        /// </summary>
        public void ClickIcon()
        {
            if (curgoodsID == 0)
            {
                return;
            }
            GlobalMethod.PlayUISound("ui_6");          
            GoodsData itemData = GameGlobal.GetDummyGoodsData(curgoodsID);
            if (itemData == null)
            {
                return;
            }
            if (iconPos != -1)
            {
                var tipsData = new TipsData(itemData, TipsSender.CommonNoBtn);

                if(iconPos > 0 && iconPos < 7)
                {
                    tipsData.m_OverridePos = new Vector3(370, 80, 0);
                }
                else
                {
                    tipsData.m_OverridePos = new Vector3(-370, 80, 0);
                }

                UISystem.Push(new TipsContext(tipsData), false);
            }
        }

        /// <summary>
        /// Uses btnIcon without a check, so InitIcon must have run first.
        /// </summary>
        public void OnDestroy()
        {
            btnIcon.onClick.RemoveListener(ClickIcon);
        }

    }
    /// <summary>
    /// Rebuilt in cell order by loadingIcon, so entry i wraps child "Icon (i+1)".
    /// </summary>
    private List<WheelIcon> m_Icons = new List<WheelIcon>();
    /// <summary>
    /// Winning cell index 0 to 11, set by initIcon; while it is out of range, XunBao plays its
    /// effects but starts no spin.
    /// </summary>
    private int m_SelectIndex = -1;//选中编号

    /// <summary>
    /// Original local positions of the cells, captured in Awake; DoGetIconActionEnd uses them to
    /// put the winning cell back after SelectAni moved it.
    /// </summary>
    private List<Vector3> m_IconsPos = new List<Vector3>();
    //动画数据
    private int CellCount = 12;//cell数
    /// <summary>
    /// Full laps of the fast phase before the slowing phase begins.
    /// </summary>
    private int loopCount = 3;//循环轮数

    /// <summary>
    /// Base delay per highlight step in seconds; waitMul is the growth of that delay per step in
    /// the slowing phase.
    /// </summary>
    public float waitEndOfFrame = 0.05f;
    public float waitMul = 0.3f;
    /// <summary>
    /// Seconds the winning cell takes to slide to the centre in SelectAni.
    /// </summary>
    private float selectAniTime = 1.0f;

    private Coroutine LoadingIconsCor;

    private Coroutine StartXunBaoCor;
    private Coroutine SelectAniCor;
    /// <summary>
    /// Goods id and count of the winning cell, copied in initIcon and read by RunSelectIcon.
    /// </summary>
    int selectIconId = -1;
    int selectIconNum = -1;

    Transform m_GetIcon;
    private Image g_Quality;
    private Image g_Icon;
    /// <summary>
    /// Set in XunBao and cleared by RunSelectIcon, DoGetIconActionEnd or OnResume; CloseView
    /// refuses to close while it is true.
    /// </summary>
    bool m_XunBaoing = false;
    ShanHetuClientData m_curShanHeTuData = null;
    /// <summary>
    /// Skips the fade of the previous cell on the very first step, where the previous index would
    /// be -1.
    /// </summary>
    private bool isFirstRun = true;
    /// <summary>
    /// Goods id mapped to how many filler cells already hold it in the current fill, used to
    /// enforce positive show limits.
    /// </summary>
    private Dictionary<int, int> chooseItem = new Dictionary<int, int>();



    /// <summary>
    /// The close button is hidden, and the confirm button is grayed and hidden until loadingIcon
    /// finishes.
    /// </summary>
    void Awake()
    {
        m_closeBtn = transform.Find("UINode/Btn_Close").GetComponent<Button>();
        m_closeBtn.gameObject.SetActive(false);
        m_XunBaoBtn = transform.Find("UINode/GameObject/BtnOK").GetComponent<Button>();
        m_selectIcon = transform.Find("UINode/GameObject/Icons/select_Icon").GetComponent<Image>();
        m_Icon = transform.Find("UINode/Icon").gameObject;
        m_IconsRoot = transform.Find("UINode/GameObject/Icons").transform;
        m_GetIcon = transform.Find("UINode/getIcon").transform;
        m_ShowBg = m_IconsRoot.Find("ShowBg").GetComponent<Image>();
        spinegameobj = transform.Find("UINode/spinegameobj").GetComponent<SkeletonGraphic>();
        spinegameobj2= transform.Find("UINode/spinegameobj2").GetComponent<SkeletonGraphic>();
        spinegameobj3 = transform.Find("UINode/spinegameobj3").GetComponent<SkeletonGraphic>();

        ps1 = transform.Find("UINode/myzp_bao1/myzp_bao2").GetComponent<ParticleSystem>();
        ps2 = transform.Find("UINode/GameObject/Icons/select_Icon/myzp_xiao_bao/myzp_xiao_bao1").GetComponent<ParticleSystem>();
        ps1_obj = transform.Find("UINode/myzp_bao1").gameObject;
        ps2_obj = transform.Find("UINode/GameObject/Icons/select_Icon/myzp_xiao_bao").gameObject;
        ps3 = transform.Find("UINode/GameObject/myzp_jlzs/myzp_jlzs1").GetComponent<ParticleSystem>();
        ps3_obj = transform.Find("UINode/GameObject/myzp_jlzs").gameObject;

        CoinPoint = transform.Find("CoinPoint");

        myzp1_huxi = transform.Find("UINode/myzp1_huxi").gameObject;
        myzp1_huxi.SetActive(false);
        order = transform.Find("UINode/myzp1_huxi/myzp2").GetComponentInChildren<UIEffectOrder>(true);

        m_XunBaoBtn.onClick.AddListener(XunBao);
        SetBtnGray(m_XunBaoBtn, true);

        m_ShowBg.gameObject.SetActive(false);
        m_XunBaoBtn.gameObject.SetActive(false);


        // coin stays unset until this callback runs; the coin's close action calls CloseView, so
        // it cannot close the view during a spin.
        UIUtility.AysnAddCoinSpine(CoinPoint, coinSpine => {
                coin = coinSpine;
                coinSpine.SetMoneys(false, GameGlobal.GetLang("命运轮盘"), CloseView);
            });
        // Runs 1 to 12 to match the child names "Icon (1)" to "Icon (12)", so m_IconsPos[k] is the
        // position of cell k.
        for (int i = 1; i < 13; i++)
        {
            
            Transform TF = m_IconsRoot.Find(string.Format("Icon ({0})", i)).transform;
            if (TF)
            {
                m_IconsPos.Add(TF.localPosition);
            }
        }
        
        LanguagesManager.Instance.OnLoadSprite(transform.Find("UINode/GameObject/BtnOK").GetComponent<Image>(), "pack", "xb_btn");

    }

    public override void PreExit()
    {
        base.PreExit();
    }

    /// <summary>
    /// Removes each cell's click listener and the confirm button's listener.
    /// </summary>
    protected override void OnDestroy()
    {   
        base.OnDestroy();
        for (int i = 0; i < m_Icons.Count; i++)
        {
            m_Icons[i].OnDestroy();
        }
        
        order.enabled = false;
        m_XunBaoBtn.onClick.RemoveListener(XunBao);
    }

    /// <summary>
    /// During a spin it shows a hint and leaves the view open.
    /// </summary>
    private void CloseView()
    {
        if (m_XunBaoing)
        {
            HintMsgView.Hint(GameGlobal.GetLang("正在寻宝..."));
            return;
        }
        UISystem.CloseView(UIType.FateWheelPopView);
    }

    /// <summary>
    /// 开始寻宝
    /// </summary>
    private void XunBao()
    {
        // The effects and animations start before the index check, so they play even when no valid
        // winner is set.
        ps1_obj.SetActive(true);
          ps1.Play();
        myzp1_huxi.SetActive(false);
        isFirstRun = true;
        spinegameobj3.gameObject.SetActive(true);
        TrackEntry track = spinegameobj3.AnimationState.SetAnimation(0, "animation", false);
        track.Complete += delegate(TrackEntry entry)
        {
            spinegameobj3.gameObject.SetActive(false);
        };
        // Plays "animation2" once, then switches the same skeleton to looping "animation3".
        TrackEntry track2 = spinegameobj2.AnimationState.SetAnimation(0, "animation2", false);
        track2.Complete += delegate(TrackEntry entry)
        {
            SkillAndIconSwap("animation3", spinegameobj2, true);
        };
        if (m_SelectIndex < 0 || m_SelectIndex >= CellCount)
        {
            return;
        }
        // The button is grayed and the flag set before the coroutine starts, so a second press and
        // closing are both blocked.
        SetBtnGray(m_XunBaoBtn, true);
        m_XunBaoing = true;
        // The callback ignores the index it receives and goes straight to RunSelectIcon.
        StartXunBao(m_SelectIndex, (selectIndex) => {
            RunSelectIcon();
        });
    }

    #region 转盘动画
    private void StartXunBao(int selectIndex, Action<int> callback)
    {
        // Stops any earlier run so that only one spin coroutine moves the highlight.
        if (StartXunBaoCor != null)
        {
            StopCoroutine(StartXunBaoCor);
            StartXunBaoCor = null;
        }
        StartXunBaoCor = StartCoroutine(StartXunBaoDongHua(selectIndex, callback));
    }

    /// <summary>
    /// Phase one takes Count × loopCount steps, 36 with defaults, at a fixed delay. Phase two takes
    /// Count + selectIndex + 1 steps: the first selectIndex + 1 at the fixed delay, and the
    /// remaining 12 with a delay multiplied by 1 + waitMul each time. Example with selectIndex 4:
    /// 17 steps, steps 0 to 4 at 0.05s, then 0.05, 0.065, 0.0845 and so on, up to about 0.9s; the
    /// last step i=16 lands on 16 % 12 = 4, the winner.
    /// </summary>
    private IEnumerator StartXunBaoDongHua(int selectIndex, Action<int> callback)
    {
        var waitSecEndOfFrame = new WaitForSeconds(waitEndOfFrame);
        m_selectIcon.gameObject.SetActive(true);
        for (int i = 0; i < m_Icons.Count * loopCount; i++)
        {
            m_selectIcon.transform.localPosition = GetPosition(i % m_Icons.Count);

            // In phase one it is the cell just left that flashes to full alpha and fades over
            // 0.5s.
            if (!isFirstRun)
            {
                var temp_select_Icon = Get_select_Icon((i - 1) % m_Icons.Count);
                temp_select_Icon.GetComponent<CanvasGroup>().alpha = 1;
                LeanTween.alphaCanvas(temp_select_Icon.GetComponent<CanvasGroup>(), 0, 0.5f);
            }
            isFirstRun = false;
            yield return waitSecEndOfFrame;
        }

        float waitTime = waitEndOfFrame;
        for (int i = 0; i < m_Icons.Count + selectIndex + 1; i++)
        {
            m_selectIcon.transform.localPosition = GetPosition(i % m_Icons.Count);
            // In phase two the current cell flashes instead of the previous one.
            var s_Icon = Get_select_Icon(i % m_Icons.Count);            
            s_Icon.GetComponent<CanvasGroup>().alpha = 1;
            LeanTween.alphaCanvas(s_Icon.GetComponent<CanvasGroup>(), 0, 0.5f);

            if (i >= selectIndex + 1)
            {
                yield return new WaitForSeconds(waitTime);
                waitTime += waitTime * waitMul;
            }
            else
            {
                yield return waitSecEndOfFrame;
            }
        }
        
        // After the highlight stops, it plays the burst effect under the highlight and waits one
        // second before calling back.
        ps2_obj.SetActive(true);
        ps2.Play();
        
        ps2.DOComplete();
        NKDebugTool.Log("fuck this");
        yield return new WaitForSeconds(1f);
        if (callback != null)
        {
            callback(selectIndex);
        }
        yield break;
    }

    private void StartSelectAni(int selectIndex, Action callBack)
    {
        if (SelectAniCor != null)
        {
            StopCoroutine(SelectAniCor);
            SelectAniCor = null;
        }
        SelectAniCor = StartCoroutine(SelectAni(selectIndex,callBack));
 }

    /// <summary>
    /// Brings the winning cell to the front with the backdrop showing and waits 1s. It then slides
    /// the highlight and the cell from the highlight's position to the centre over selectAniTime,
    /// holds 2s, hides the backdrop and calls back.
    /// </summary>
    private IEnumerator SelectAni(int selectIndex, Action callBack)
    {
        if (selectIndex < 0 || selectIndex >= m_Icons.Count)
        {
            yield break;
        }

        m_ShowBg.gameObject.SetActive(true);
        m_Icons[selectIndex].SetAsLastSibling();
        yield return new WaitForSeconds(1f);
        float startTime = 0;
        Vector3 startPosition = m_selectIcon.transform.localPosition;
        while (startTime <= selectAniTime)
        {
            startTime += Time.deltaTime;
            // Vector3.Lerp clamps the fraction to 1, so a last frame that overshoots selectAniTime
            // still lands exactly at the centre.
            m_selectIcon.transform.localPosition = Vector3.Lerp(startPosition, Vector3.zero, startTime / selectAniTime);
            m_Icons[selectIndex].SetLocaPosition(Vector3.Lerp(startPosition, Vector3.zero, startTime / selectAniTime));
            yield return null;
        }
        yield return new WaitForSeconds(2f);
        m_ShowBg.gameObject.SetActive(false);
        m_ShowBg.transform.SetAsLastSibling();
        if (callBack != null)
        {
            callBack();
        }
    }
    #endregion


    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        // The context data must be a ShanHetuClientData; initIcon and the request read its goodID,
        // goodNum and goodsDbId.
        m_curShanHeTuData = context.ViewType.Data as ShanHetuClientData;
        m_XunBaoing = false;
        SetBtnGray(m_XunBaoBtn, true);
        // The cells are only filled when spinegameobj2's intro completes, through initIcon.
        SkillAndIconSwap("animation", spinegameobj, true);
        TrackEntry track = spinegameobj2 .AnimationState.SetAnimation(0, "animation", false);
        track.Complete += delegate(TrackEntry entry)
        {
            initIcon();
        };
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        // Coming back to this view mid spin clears the flag and enables the button again.
        if (m_XunBaoing)
        {
            m_XunBaoing = false;
            SetBtnGray(m_XunBaoBtn, false);
        }
    }

    /// <summary>
    /// 执行吸奖励并改变换图标动作
    /// </summary>
    void initIcon()
    {
        
 
        // Shows the confirm button, which stays gray until loadingIcon has built every cell.
        SkillAndIconSwap("animation1", spinegameobj2, true);
        m_XunBaoBtn.gameObject.SetActive(true);
        List<ConfigShanHeTu.ZhuanPan> c_ConfigShanHeTu = DataTableManager.Get<ConfigShanHeTu>().GetZhuanPanGoodIDs();
        List<ConfigShanHeTu.ZhuanPanNum> c_ConfigShanHeTuNum = DataTableManager.Get<ConfigShanHeTu>().GetZhuanPanGoodIDsNum();
        List<ConfigShanHeTu.zhuanpanShowlimit> c_zhuanpanShowlimit = DataTableManager.Get<ConfigShanHeTu>().GetzhuanpanShowlimit();

        // Draws a random count for each of the 11 filler cells from the "min,max" text in the
        // count config (a lone number is both). Rows 0 to 10 must exist.
        List<int> allNum = new List<int>();
        for (int i = 0; i < CellCount-1; i++)
        {
            string countRange = c_ConfigShanHeTuNum[i].goodIDNum;
            string minText = countRange.Split(',')[0];
            // ToInt16 requires values that fit a short. Random.Range on ints excludes its maximum,
            // hence the +1. "1,2,5" takes 1 from the first field and 5 after the last comma,
            // giving 1 to 5.
            int goodsNum1 = System.Convert.ToInt16(minText);
            string maxText = countRange.Substring(countRange.LastIndexOf(',') + 1);
            int goodsNum2 = System.Convert.ToInt16(maxText);
            int goodsNum = Random.Range(goodsNum1, goodsNum2 + 1);
            allNum.Add(goodsNum);
        }
        // With an empty goods list nothing is loaded and the button stays gray.
        if (c_ConfigShanHeTu == null || c_ConfigShanHeTu.Count <= 0)
        {
            return;
        }

        List<int> allGoodsIDs = new List<int>();
        chooseItem.Clear();
        for (int i = 0; i < CellCount - 1; i++)
        {
            // Rows of the goods list and the show-limit list are matched by index. A limit of 0
            // rejects the row and redraws the same cell; a negative limit places it with no cap.
            int RangeNum = Random.Range(0, c_ConfigShanHeTu.Count);
            if (c_zhuanpanShowlimit[RangeNum].Showlimit == 0)
            {
                i--;
                continue;
            }
            if (c_zhuanpanShowlimit[RangeNum].Showlimit > 0)
            {
                
                if (chooseItem.Count > 0)
                {
                    var alreadyChosen = false;
                    // The scan over the keys is a membership test for the drawn goods id.
                    foreach (var item in chooseItem.Keys)
                    {
                        if (item == c_ConfigShanHeTu[RangeNum].goodID)
                        {
                            alreadyChosen = true;
                        }
                    }
                    if(alreadyChosen)
                    {
                        var nameValue = chooseItem[c_ConfigShanHeTu[RangeNum].goodID];
                        // Example with limit 2: the first two draws of that id are placed, and a
                        // third repeats the draw for the same cell.
                        if (nameValue < c_zhuanpanShowlimit[RangeNum].Showlimit)
                        {
                            chooseItem[c_ConfigShanHeTu[RangeNum].goodID] = chooseItem[c_ConfigShanHeTu[RangeNum].goodID]+1;
                            allGoodsIDs.Add(c_ConfigShanHeTu[RangeNum].goodID);
                        }
                        else
                        {
                            i--;
                        }
                    }
                    else
                    {
                        chooseItem.Add(c_ConfigShanHeTu[RangeNum].goodID, 1);
                        allGoodsIDs.Add(c_ConfigShanHeTu[RangeNum].goodID);
                    }
                }
                else
                {
                    chooseItem.Add(c_ConfigShanHeTu[RangeNum].goodID, 1);
                    allGoodsIDs.Add(c_ConfigShanHeTu[RangeNum].goodID);
                }
 
            }
            else
            {
                allGoodsIDs.Add(c_ConfigShanHeTu[RangeNum].goodID);
            }
        }
        // Index 0 to 11. Index 11 equals the filler count, so the item is appended; otherwise it
        // is inserted and later fillers shift right. Example with 3: fillers 0 to 2 stay, the item
        // sits at 3 and the old filler 3 moves to 4. Counts are inserted at the same spot, so ids
        // and counts stay aligned.
        int SelectIndex = Random.Range(0, CellCount);
        if (SelectIndex >= allGoodsIDs.Count)
        {
            allGoodsIDs.Add(m_curShanHeTuData.goodID);
            allNum.Add(m_curShanHeTuData.goodNum);
        }
        else
        {
            allGoodsIDs.Insert(SelectIndex, m_curShanHeTuData.goodID);
            allNum.Insert(SelectIndex, m_curShanHeTuData.goodNum);
        }

        if (allGoodsIDs.Count != CellCount)
        {
            NKDebugTool.LogError("allGoodsIDs.Count:" + allGoodsIDs.Count);
            return;
        }
        // m_SelectIndex is set before loading, so the spin and the reward display both refer to
        // the same cell.
        m_SelectIndex = SelectIndex;
        LoadingIcons(allGoodsIDs, allNum);
        selectIconId = allGoodsIDs[m_SelectIndex];
        selectIconNum = allNum[m_SelectIndex];
        InitGetIcon(selectIconId);
    }

    /// <summary>
    /// Mirrors SetIocn for the reward display, but takes the frame from PackItem.RolespriteNames.
    /// </summary>
    private void InitGetIcon(int selectIconId)
    {
        g_Quality = m_GetIcon.Find("Quality").GetComponent<Image>();
        g_Icon = m_GetIcon.Find("Icon").GetComponent<Image>();

        GoodNode goodVO =  DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(selectIconId);
        if (goodVO == null)
        {
            NKDebugTool.LogError("goodVO is null. goodsID:" + selectIconId);
            return;
        }
        if (goodVO.QualityID >= 0 && goodVO.QualityID <= 5)
        {
            g_Quality.LoadSprite("pack", PackItem.RolespriteNames[goodVO.QualityID]);
            g_Quality.gameObject.SetActive(true);
        }
        else
        {
            g_Quality.gameObject.SetActive(false);
        }
        GlobalMethod.AsynLoadSprite(g_Icon, "goods", goodVO.IconCode, false);
    }

    /// <summary>
    /// 发送命令
    /// </summary>
    private void RunSelectIcon()
    {
        System.Collections.Generic.List<int> Datass = new System.Collections.Generic.List<int>();
        Datass.Add(selectIconId);
        System.Collections.Generic.List<int> Datass1 = new System.Collections.Generic.List<int>();
        Datass1.Add(selectIconNum);
        // Pops any open tips view and closes this popup before sending the use request, then
        // clears the spin state.
        UISystem.Pop(UIType.TipsView,true);
        UISystem.CloseView(UIType.FateWheelPopView);
        GameNetworkManager.Request_UseShanHeTu(m_curShanHeTuData.goodsDbId);

        SetBtnGray(m_XunBaoBtn, false);
        m_XunBaoing = false;
    }

    /// <summary>
    /// 播放特效
    /// </summary>
    private void DoGetIconAction()
    {
        Sequence seq = DOTween.Sequence();
        // Punches the reward icon to 1.15 scale over 0.12s and back to 1 over 0.10s.
        Tweener tweener1 = m_GetIcon.DOScale(1.15f, 0.12f);
        Tweener tweener2 = m_GetIcon.DOScale(1f, 0.10f);
        seq.Append(tweener1);
        seq.Append(tweener2);

        ps3.Play();

        // Invoke looks the method up by its name, so this string must match DoGetIconAction2
        // exactly.
        Invoke("DoGetIconAction2", 1.5f);
    }
    /// <summary>
    /// 放大缩小获得图标
    /// </summary>
    private void DoGetIconAction2()
    {
        // The shrink is a separate tween running alongside the move; only the move sits in the
        // sequence, so the end callback fires once the 1.5s move is done.
        m_GetIcon.DOScale(0f, 1.50f);
        Sequence seq = DOTween.Sequence();
        Tweener tweener1 = m_GetIcon.DOLocalMoveX(500, 1.50f);
               
        seq.Append(tweener1);
        seq.AppendCallback(DoGetIconActionEnd);
    }

    /// <summary>
    /// 特效播放结束
    /// </summary>
    private void DoGetIconActionEnd()
    {
        // Resets the reward icon and puts the winning cell back at its stored position, then runs
        // the same close and request steps as RunSelectIcon.
        m_GetIcon.localPosition = new Vector3(0, 0);
        Transform tf = m_IconsRoot.Find(string.Format("Icon ({0})", m_SelectIndex + 1)).transform;
        if (null == tf)
        {
            return;
        }
        tf.localPosition = m_IconsPos[m_SelectIndex];

        UISystem.Pop(UIType.TipsView, true);
        UISystem.CloseView(UIType.FateWheelPopView);
        GameNetworkManager.Request_UseShanHeTu(m_curShanHeTuData.goodsDbId);
        SetBtnGray(m_XunBaoBtn, false);
        m_XunBaoing = false;
    }

    /// <summary>
    /// 设置Cell
    /// </summary>
    private void LoadingIcons(List<int> allGoodsIDs,List<int> allGoodsNums)
    {
        // Stops an unfinished fill so that two coroutines never rebuild m_Icons at the same time.
        if (LoadingIconsCor != null)
        {
            StopCoroutine(LoadingIconsCor);
            LoadingIconsCor = null;
        }
        LoadingIconsCor = StartCoroutine(loadingIcon(allGoodsIDs, allGoodsNums));
    }

    /// <summary>
    /// Both lists must hold CellCount entries. Every cell is hidden first, then cells are activated
    /// and wrapped one per frame in index order. The button is enabled and the highlight is placed
    /// on cell 0 only after all twelve are built.
    /// </summary>
    private IEnumerator loadingIcon(List<int> allGoodsIDs, List<int> allGoodsNums)
    {
        for (int i = 0; i < CellCount; i++)
        {
            m_IconsRoot.Find(string.Format("Icon ({0})", i + 1)).gameObject.SetActive(false);
        }
        m_Icons.Clear();
        for (int i = 0; i < CellCount; i++)
        {
            GameObject cell = m_IconsRoot.Find(string.Format("Icon ({0})", i + 1)).gameObject;
            if (cell == null)
            {
                continue;
            }
            cell.transform.gameObject.SetActive(true);
            WheelIcon wheelCell = new WheelIcon();
            wheelCell.InitIcon(cell.transform, i);
            wheelCell.SetIocn(allGoodsIDs[i], allGoodsNums[i]);
            m_Icons.Add(wheelCell);
            yield return new WaitForEndOfFrame();
        }
        SetBtnGray(m_XunBaoBtn, false);
        m_selectIcon.transform.localPosition = GetPosition(0);
        m_selectIcon.gameObject.SetActive(true);
        myzp1_huxi.SetActive(true);
    }
    #region 技能替换
    /// <summary>
    /// 进行按键切换
    /// </summary>
    private void SkillAndIconSwap(string aniName, SkeletonGraphic _skeleShow, bool beCirculation = false)
    {
        // The third argument is the Spine loop flag.
        _skeleShow.AnimationState.SetAnimation(0, aniName, beCirculation);

        
    }

    /// <summary>
    /// 获取坐标
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private Vector3 GetPosition(int index)
    {
        // Index is zero based, while the child names start at 1.
        Transform tf = m_IconsRoot.Find(string.Format("Icon ({0})", index + 1)).transform;
        return tf.localPosition;
    }
    /// <summary>
    /// 获取IconSlect
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private Image Get_select_Icon(int index)
    {
        NKDebugTool.Log(index);
        // Returns the selection overlay image inside cell index+1; its CanvasGroup is what the
        // spin fades.
        return m_IconsRoot.Find(string.Format("Icon ({0})/select_Icon", index + 1)).GetComponent<Image>();
    }

    /// <summary>
    /// 设置按钮灰度
    /// </summary>
    /// <param name="btn"></param>
    /// <param name="isGray"></param>
    private void SetBtnGray(Button btn, bool isGray = true)
    {
        // Grays the image, and also disables the Button and its ButtonScale so that a gray button
        // neither clicks nor scales; both components must be on the button.
        LifeSkillManager.SetImageGray(btn.gameObject.GetComponent<Image>(), isGray);
        btn.enabled = !isGray;
        btn.GetComponent<ButtonScale>().enabled = !isGray;
    }
    #endregion
}
