/*
 * Runs a picture puzzle. Config rows for a puzzle id choose the background, up to five piece
 * sprites and their start and end positions. Each piece's ptBlock gets this view, its target
 * position and, for the first two pieces, a looping hand hint. Update compares finishNums with the
 * piece count, alternates the two hints, and after five idle seconds finishes the first or second
 * piece itself. When the count is reached it notifies the server, and a timed coroutine plays the
 * effect and the music and then closes the view. A separate path shows a completion banner and
 * then dialogue lines one by one, and enables the close button after the last line.
 */
using System.Collections;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TeldeRia.Common.Resource;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;

public class PintuView : BaseView
{
    /// <summary>
    /// Prefix for the effect bundle path; PlayPinTuEffect adds the configured effect name and
    /// ".unity3d" after it.
    /// </summary>
    private string m_EffectRootPath = "specialeffect/";
    private Image background;
    private Image completedImage;
    private Transform m_TransDialogueContentRoot;
    private GameObject m_CellFadeCell;
    private GameObject m_UiBody;
    private UnityEngine.UI.Button btnClose;
    private Image imgClose;
    private GameObject m_RoleTittleRoot;
    private Text txtRoleName;
    private Transform m_RoleEffectRoot;
    private List<CommonFadeCell> m_DialogList;
    private string m_Pintumusic;

    public class Par
    {
        public int pintuID;
        public int taskID;
    }

    #region guild
    //引导
    private Transform _guildLeft;
    [HideInInspector]
    public Image handObjLeft;
    [HideInInspector]
    public Sequence handlseqLeft;
    [HideInInspector]
    public bool guildLeftShow
    {
        get { return _guildLeftShow; }
        set
        {
            _guildLeftShow = value;
            _guildLeft.gameObject.SetActive(value);
        }
    }
    private Transform _guildRight;
    [HideInInspector]
    public Image handObjRight;
    [HideInInspector]
    public Sequence handlseqRight;
    [HideInInspector]
    public bool guildRightShow
    {
        get { return _guildRightShow; }
        set
        {
            _guildRightShow = value;
            _guildRight.gameObject.SetActive(value);
        }
    }
    private float _duration = 0;
    private bool _guildLeftShow = true;
    private bool _guildRightShow = false;
    private bool _isSwitching = true;
    #endregion

    /// <summary>
    /// All three arrays have fixed length 5, matching the five blockNN children found in Awake;
    /// blockOffsetPos holds each piece's start position and blockOriginPos its finished position.
    /// </summary>
    private Vector3[] blockOriginPos = new Vector3[5];
    private Vector3[] blockOffsetPos = new Vector3[5];
    private Image[] blocks = new Image[5];
    private string[] m_ContentStrs;
    private string m_EffectName = "pintu01";
    [HideInInspector]
    public int finishNums;
    /// <summary>
    /// Idle timer in seconds that Update adds to every frame; OnEnter resets it to 0, and once it
    /// reaches 5 the view finishes a piece itself.
    /// </summary>
    public float LastOperationTime;
    private Par par;
    /// <summary>
    /// Starts at -1 so that Update, which compares it with finishNums, cannot report completion
    /// before InitPictuer has set a real piece count.
    /// </summary>
    private int targetFinishNums = -1;

    public static bool IsOpened()
    {
        return UISystem.IsUIOpen(UIType.PintuView);
    }

    private void Awake()
    {
        m_UiBody = transform.Find("UIBody").gameObject;
        m_RoleEffectRoot = transform.Find("RoleEffectRoot");
        background = transform.Find("UIBody/Bg").GetComponent<Image>();
        completedImage = transform.Find("UIBody/completed").GetComponent<Image>();
        _guildLeft = transform.Find("UIBody/GuildLeft");
        _guildRight = transform.Find("UIBody/GuildRight");
        handObjLeft = _guildLeft.Find("hand").GetComponent<Image>();
        handObjRight = _guildRight.Find("hand").GetComponent<Image>();
        m_CellFadeCell = transform.Find("FadeContentCell").gameObject;
        m_TransDialogueContentRoot = transform.Find("UIBody/DialogueContentRoot");

        // The children must be named block00 to block04; Find returns null for a missing one, and
        // GetComponent on that throws.
        for (int i = 0; i < 5; i++)
        {
            blocks[i] = transform.Find("UIBody/block0" + i).GetComponent<Image>();
        }
        btnClose = transform.Find("ButtonClose").GetComponent<UnityEngine.UI.Button>();
        imgClose = transform.Find("ButtonClose").GetComponent<Image>();
        // The close image ignores clicks from the start, so the button cannot be pressed until
        // FadeInCallBack turns raycasts back on after the last dialogue line.
        imgClose.raycastTarget = false;
        m_RoleTittleRoot = transform.Find("UIBody/RoleTittleRoot").gameObject;
        m_RoleTittleRoot.SetActive(false);

        txtRoleName = transform.Find("UIBody/RoleTittleRoot/TextRoleName").GetComponent<Text>();
        
        completedImage.gameObject.SetActive(false);

        btnClose.onClick.AddListener(() =>
        {
            // Turning raycasts off first stops a second click while the view is closing.
            imgClose.raycastTarget = false;
            m_RoleTittleRoot.SetActive(false);
            UISystem.CloseView(UIType.PintuView);
            UISystem.SwitchRoot(true);
        });
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        // Casts the view type's Data to Par, so a value of any other type throws
        // InvalidCastException here.
        par = (Par)UItype.Data;
        m_UiBody.SetActive(true);
        m_RoleTittleRoot.SetActive(false);
        imgClose.raycastTarget = false;
        // InitPictuer has to run before initState, because initState places the pieces at the
        // start positions that InitPictuer parses.
        InitPictuer(par.pintuID);
        initState();
        LastOperationTime = 0;
    }

    private void InitPictuer(int id)
    {
        // With no puzzle rows loaded, the method returns without changing any sprite, position or
        // target count.
        if (DataTableManager.Get<ConfigPintu>().PintuXmlDic.Count == 0)
        {
            return;
        }
        var pintuName = DataTableManager.Get<ConfigPintu>().GetPintuValueById(id, PintuType.Pictuer);
        // Piece names and both position lists are split on '|', and each position is later split
        // on ','; for example "10,20|30,40" gives two pieces starting at (10,20) and (30,40).
        var pieceNames = DataTableManager.Get<ConfigPintu>().GetPintuValueById(id, PintuType.Piece).Split('|');
        var offsetStrs = DataTableManager.Get<ConfigPintu>().GetPintuValueById(id, PintuType.Start_Pos).Split('|');
        var originStrs = DataTableManager.Get<ConfigPintu>().GetPintuValueById(id, PintuType.End_Pos).Split('|');
        var finishStrs = DataTableManager.Get<ConfigPintu>().GetPintuValueById(id, PintuType.Finish);
        var flyString = DataTableManager.Get<ConfigPintu>().GetPintuValueById(id, PintuType.Fly);
        m_EffectName = DataTableManager.Get<ConfigPintu>().GetPintuValueById(id, PintuType.EffectName);
        m_Pintumusic = DataTableManager.Get<ConfigPintu>().GetPintuValueById(id, PintuType.Pintumusic);
        // Each piece needs its own start and end position. If the three counts differ, it logs an
        // error and returns, and targetFinishNums keeps its earlier value.
        if (pieceNames.Length != offsetStrs.Length || pieceNames.Length != originStrs.Length)
        {
            NKDebugTool.LogError("配置表有误: Pintu.xml");
            return;
        }

        background.LoadSprite("pintu", pintuName, true);

        // Slots at or beyond the number of configured pieces are hidden; with three pieces,
        // block03 and block04 are deactivated and keep their old positions.
        for (int i = 0; i < 5; i++)
        {
            if (i < pieceNames.Length)
            {
                blocks[i].gameObject.SetActive(true);
                blocks[i].LoadSprite("pintu", pieceNames[i], true);

                // Resizes the image to the sprite's own pixel size after loading, so pieces of
                // different sizes show unscaled.
                blocks[i].SetNativeSize();

                var offsetStr = offsetStrs[i].Split(',');
                blockOffsetPos[i] = new Vector3(float.Parse(offsetStr[0]), float.Parse(offsetStr[1]), 0);

                var originStr = originStrs[i].Split(',');
                blockOriginPos[i] = new Vector3(float.Parse(originStr[0]), float.Parse(originStr[1]), 0);
            }
            else
            {
                blocks[i].gameObject.SetActive(false);
            }
        }

        // Update treats the puzzle as done once finishNums equals this count.
        targetFinishNums = pieceNames.Length;
    }

    void initState()
    {
        if (handObjLeft != null)
        {
            // Each hint hand moves 200 units along local x over one second, left to the right and
            // right to the left, and SetLoops(-1) repeats it without end.
            Tweener leftTweener = handObjLeft.transform.DOLocalMoveX(200, 1);
            handlseqLeft = DOTween.Sequence();
            handlseqLeft.Append(leftTweener);
            handlseqLeft.SetLoops(-1);
        }
        if (handObjRight != null)
        {
            Tweener rigTweener = handObjRight.transform.DOLocalMoveX(-200, 1);
            handlseqRight = DOTween.Sequence();
            handlseqRight.Append(rigTweener);
            handlseqRight.SetLoops(-1);
        }
        // Only the left hint is visible at first; Update later swaps the two every two seconds.
        guildLeftShow = true;
        guildRightShow = false;

        for (int i = 0; i < blocks.Length; i++)
        {
            // Every piece starts at its start position, and its ptBlock is given this view and its
            // finished position.
            blocks[i].gameObject.transform.localPosition = blockOffsetPos[i];
            ptBlock blocki = blocks[i].gameObject.GetComponent<ptBlock>();
            blocki.parentView = this;
            blocki.finishPos = blockOriginPos[i];
            // The two hint holders are moved onto the first and second piece, and those pieces get
            // the matching hint sequence and hand image.
            if (i == 0)
            {
                handObjLeft.transform.parent.localPosition = blockOffsetPos[i];
                blocki.Init(handlseqLeft, handObjLeft);
            }
            if (i == 1)
            {
                handObjRight.transform.parent.localPosition = blockOffsetPos[i];
                blocki.Init(handlseqRight, handObjRight);
            }
        }
    }

    private bool end = false;
    void Update()
    {
        // The end flag makes completion fire once. Resetting finishNums to 0 also keeps the count
        // from matching again this session.
        if (!end && finishNums == targetFinishNums) //任务完成了，播放特效动画
        {
            end = true;
            finishNums = 0;
            StartCoroutine(PlayPinTuEffect(m_EffectName));
            GameNetworkManager.S_NotifycServerCompletePintuTask(par.taskID);
        }
        LastOperationTime += Time.deltaTime;
        // After five idle seconds the first unfinished of the first two pieces is finished
        // automatically.
        if (LastOperationTime >= 5)
        {
            if (!blocks[0].gameObject.GetComponent<ptBlock>().IsFinish)
            {
                blocks[0].gameObject.GetComponent<ptBlock>().OnFinish();
                // Setting the timer to 4.5 instead of 0 makes the next check come 0.5 s later; the
                // second-piece branch leaves the timer unchanged.
                LastOperationTime = 4.5f;
            }
            else if (!blocks[1].gameObject.GetComponent<ptBlock>().IsFinish)
            {
                blocks[1].gameObject.GetComponent<ptBlock>().OnFinish();
            }
        }
        // Once one hint has been shown for good, the switching logic below is skipped for the rest
        // of the session.
        if (!_isSwitching)
        {
            return;
        }
        // While both hint sequences are active, the visible hint flips every 2 s; for example,
        // left shows for 0 to 2 s and right for 2 to 4 s.
        if (handlseqLeft.IsActive() && handlseqRight.IsActive())
        {
            _duration += Time.deltaTime;
            if (_duration >= 2)
            {
                guildLeftShow = !guildLeftShow;
                guildRightShow = !guildRightShow;
                _duration = 0;
            }
        }
        else
        {
            // When only one sequence is still active, its hint stays visible and switching stops.
            // If neither is active, nothing changes and the check runs again next frame.
            if (handlseqLeft.IsActive())
            {
                guildLeftShow = true;
                _isSwitching = false;
            }
            if (handlseqRight.IsActive())
            {
                guildRightShow = true;
                _isSwitching = false;
            }
        }
    }

    /// <summary>
    /// Timeline after completion: the effect spawns at 0.5 s, the puzzle body hides at 1.5 s, the
    /// music plays at 3.5 s, and the view closes at 4.5 s.
    /// </summary>
    IEnumerator PlayPinTuEffect(string path)
    {
        yield return new WaitForSeconds(0.5f);
        path = path + ".unity3d";
        // The path becomes specialeffect/<effect name>.unity3d under the role effect root, and
        // PingTuEffectLoadComplete records the loaded path.
        NKEffectLoadMgr.Instance.OnCreateSingleEffectOnce(m_EffectRootPath + path, m_RoleEffectRoot.gameObject, null, 20f, 0, 0, 13, PingTuEffectLoadComplete, true);
        yield return new WaitForSeconds(1);
        m_UiBody.SetActive(false);

        yield return new WaitForSeconds(2);

        GlobalMethod.PlayNPCSound(m_Pintumusic, false, "guide");

        yield return new WaitForSeconds(1);

        UISystem.CloseView(UIType.PintuView);
        UISystem.SwitchRoot(true);
        // The guide music is unloaded by the same name played above, under gamemusic/guide/.
        string keyPath = "gamemusic/guide/" + m_Pintumusic;
        TeldeRia.Common.AudioResManager.Instance.UnloadAudio(keyPath);
        yield break;
    }

    public string ABPatch;
    /// <summary>
    /// Stores the loaded effect's path so that OnDestroy can drop its bundle request.
    /// </summary>
    private void PingTuEffectLoadComplete(NKEffectLoadRequest loader, GameObject go, int id)
    {
        ABPatch = loader.m_path;
    }

    protected override void OnDestroy()
    {
        // The bundle request is removed only in low-memory mode and only after an effect has
        // loaded.
        if (GameGlobal.ISLowMemory && !string.IsNullOrEmpty(ABPatch))
            NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic(ABPatch);
        base.OnDestroy();
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        // The root is switched back on every exit as well as in the close paths, so it is restored
        // however the view is left.
        UISystem.SwitchRoot(true);
    }

    /// <summary>
    /// After a 2 s wait, the hint hand, background and pieces fade out over one second while the
    /// completion banner plays.
    /// </summary>
    IEnumerator delayCloseView()
    {
        yield return new WaitForSeconds(2);

        handObjLeft.DOFade(0, 1);//拼图 手缓动
        background.DOFade(0, 1);//拼图 bg缓动
        for (int i = 0; i < blocks.Length; i++)
        {
            blocks[i].DOFade(0, 1);//拼图阴影缓动
        }

        // The banner sequence starts only while the banner is hidden, so a second run does not
        // replay it.
        if (completedImage != null && !completedImage.gameObject.activeInHierarchy)
        {
            completedImage.gameObject.SetActive(true);

            // The banner shakes for 1 s, grows to 1.2 in 0.2 s, returns to 1 in 0.5 s and slides
            // to x = -330 in 0.8 s; the dialogue then starts about 2.5 s after the banner appears.
            Sequence seq = DOTween.Sequence();
            Tweener tw = completedImage.transform.DOShakePosition(1, 15, 10, 90, false, true);
            Tweener tw1 = completedImage.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f);
            Tweener tw2 = completedImage.transform.DOScale(new Vector3(1f, 1f, 1f), 0.5f);
            Tweener tw3 = completedImage.transform.DOLocalMoveX(-330, 0.8f);//  拼图完成字 动画
            seq.Append(tw);
            seq.Append(tw1);
            seq.Append(tw2);
            seq.Append(tw3);
            seq.AppendCallback(() =>
            {
                StartShowContent();
            });//显示对话内容
        }
    }

    void StartShowContent()
    {
        m_RoleTittleRoot.SetActive(true);
        InitDialogContent();
        // Only the first line is started here; each line's fade-in callback starts the next one.
        // With no content lines, index 0 throws.
        m_DialogList[0].FadeIn();
    }

    void InitDialogContent()
    {
        // Removes the cells from any earlier run, so repeated calls do not stack dialogue lines.
        UIUtility.DestroyAllChild(m_TransDialogueContentRoot);
        m_DialogList = new List<CommonFadeCell>();
        int index = 0;
        foreach (var item in m_ContentStrs)
        {
            var cell = UIUtility.AddCell<CommonFadeCell>(m_CellFadeCell, m_TransDialogueContentRoot);
            m_DialogList.Add(cell);
            cell.Content = item;
            // Indices are 1-based: the first cell gets 1, so its callback fades in
            // m_DialogList[1], which is the second cell.
            index++;
            cell.Index = index;
            cell.FadeInEndCallBack = FadeInCallBack;
        }
    }

    /// <summary>
    /// With three lines, the callbacks arrive with 1, 2 and 3. The first two fade in list entries 1
    /// and 2, and 3 enables the close button.
    /// </summary>
    void FadeInCallBack(int index)
    {
        if (index < m_DialogList.Count)
        {
            m_DialogList[index].FadeIn();
        }
        else
        {
            imgClose.raycastTarget = true;
        }
    }

    void FadeOutCallBack(int index)
    {
        // Like FadeInCallBack, the 1-based index of the cell that finished points at the next cell
        // in the list.
        if (index < m_DialogList.Count)
        {
            m_DialogList[index].FadeOut();
        }
    }

    void StarShowNext(CommonFadeCell.FadeCellCallBack endCallBack)
    {
    }

    void EndShowContent(CommonFadeCell.FadeCellCallBack endCallBack)
    {
        m_DialogList[0].FadeOut();
    }

    void EndShowNext(CommonFadeCell.FadeCellCallBack endCallBack)
    {
    }
}
