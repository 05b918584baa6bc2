/*
 * Drives the marker shown over an NPC's head for its task state. SetTaskAnim stores the state,
 * loads six sprites whose names are built from a colour prefix and a position suffix, then starts
 * seven looping DOTween sequences. The sequences are built on the first call and restarted on
 * later ones, and they are paused when the object is disabled or destroyed. A static callback
 * caches prefabs that finish loading asynchronously.
 */
using UnityEngine;
using TeldeRia.Common.Resource;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;

using UnityEngine.UI;
using DG.Tweening;

public class TaskHeadAnimation : MonoBehaviour
{
    #region 组件
    private Image imgdot;
    private Image state;
    private Image left;
    private Image leftSmall;
    private CanvasGroup leftSmallCanvas;
    private Image right;
    private Image rightSmall;
    private CanvasGroup rightSmallCanvas;
    #endregion
    #region 拼接需要的数据
    /// <summary>
    /// Indexed by the colour chosen in SetTaskHeadSprite: 0 for state 2 and any state not listed
    /// there, 1 for states 3 and 4.
    /// </summary>
    private readonly string[] spriteColor = new string[] 
    {
        "Yellow",
        "Green"
    };
    /// <summary>
    /// Indexed by sprite slot. The task state itself is also used as an index here, so states must
    /// stay within 0–7.
    /// </summary>
    private readonly string[] spritePosition = new string[]
    {
        "Dot",
        "Left",
        "Doing",
        "Complete",
        "CanGet",
        "LeftSmall",
        "Right",
        "RightSmall"
    };
    #endregion

    #region 动画
    private Sequence stateMove;
    private Sequence leftMove;
    private Sequence leftSmallMove;
    private Sequence leftFade;
    private Sequence rightMove;
    private Sequence rightSmallMove;
    private Sequence rightFade;
    #endregion

    /// <summary>
    /// Last state passed to SetTaskAnim. It chooses both the colour and the suffix of the State
    /// sprite.
    /// </summary>
    private int npcTaskState;

    void Awake()
    {
        imgdot = transform.Find("Dot").GetComponent<Image>();
        state = transform.Find("Dot/State").GetComponent<Image>();
        left = transform.Find("Left").GetComponent<Image>();
        leftSmall = transform.Find("LeftSmall").GetComponent<Image>();
        leftSmallCanvas = leftSmall.GetComponent<CanvasGroup>();
        right = transform.Find("Right").GetComponent<Image>();
        rightSmall = transform.Find("RightSmall").GetComponent<Image>();
        rightSmallCanvas = rightSmall.GetComponent<CanvasGroup>();
    }

    void OnDisable()
    {
        StopAnimation();
    }

    void OnDestroy()
    {
        StopAnimation();
    }

    /// <summary>
    /// Sprites are loaded before the animations start, so a state change swaps the artwork and
    /// restarts every loop from its beginning.
    /// </summary>
    public void SetTaskAnim(int npcTaskState)
    {
        this.npcTaskState = npcTaskState;

        SetTaskHeadSprite();

        StartAnimation();
    }

    /// <summary>
    /// Each sequence is created only when null and is otherwise restarted. Infinite loops never
    /// complete, so DOTween's auto-kill on completion never removes them and later Restart calls
    /// still find them alive.
    /// </summary>
    private void StartAnimation()
    {
        if (stateMove != null)
        {
            stateMove.Restart();
        }
        else
        {
            stateMove = DOTween.Sequence();
            // DOLocalMoveY moves to local y 18, not by 18. Yoyo then brings the dot back over
            // another 0.8 s, for a 1.6 s bob.
            stateMove.Append(imgdot.transform.DOLocalMoveY(18, .8f, false));
            stateMove.SetLoops(-1, LoopType.Yoyo);
        }

        if (leftMove != null)
        {
            leftMove.Restart();
        }
        else
        {
            leftMove = DOTween.Sequence();
            leftMove.Append(left.transform.DOLocalMoveX(-15f, .8f, false));
            leftMove.SetLoops(-1, LoopType.Yoyo);
        }

        if (leftSmallMove != null)
        {
            leftSmallMove.Restart();
        }
        else
        {
            leftSmallMove = DOTween.Sequence();
            // The small arrow slides to local x −32 over 1.6 s and then snaps back, because
            // Restart loops do not play in reverse.
            leftSmallMove.Append(leftSmall.transform.DOLocalMoveX(-32, 1.6f, false));
            leftSmallMove.SetLoops(-1, LoopType.Restart);
        }

        if (leftFade != null)
        {
            leftFade.Restart();
        }
        else
        {
            leftFade = DOTween.Sequence();
            // The fade lasts 0.3 + 0.5 + 0.8 = 1.6 s, the same as the slide. The small arrow is
            // therefore fully transparent for the last 0.8 s of each pass and jumps back while
            // hidden.
            leftFade.Append(leftSmallCanvas.DOFade(1, .3f));
            leftFade.Append(leftSmallCanvas.DOFade(0, .5f));
            leftFade.Append(leftSmallCanvas.DOFade(0, .8f));
            leftFade.SetLoops(-1, LoopType.Restart);
        }

        if (rightMove != null)
        {
            rightMove.Restart();
        }
        else
        {
            rightMove = DOTween.Sequence();
            rightMove.Append(right.transform.DOLocalMoveX(15, .8f, false));
            rightMove.SetLoops(-1, LoopType.Yoyo);
        }

        if (rightSmallMove != null)
        {
            rightSmallMove.Restart();
        }
        else
        {
            rightSmallMove = DOTween.Sequence();
            rightSmallMove.Append(rightSmall.transform.DOLocalMoveX(32, 1.6f, false));
            rightSmallMove.SetLoops(-1, LoopType.Restart);
        }

        if (rightFade != null)
        {
            rightFade.Restart();
        }
        else
        {
            rightFade = DOTween.Sequence();
            rightFade.Append(rightSmallCanvas.DOFade(1, .3f));
            rightFade.Append(rightSmallCanvas.DOFade(0, .5f));
            rightFade.Append(rightSmallCanvas.DOFade(0, .8f));
            rightFade.SetLoops(-1, LoopType.Restart);
        }
    }
    /// <summary>
    /// Pauses rather than kills, so StartAnimation can Restart the same sequences when the marker
    /// is shown again.
    /// </summary>
    private void StopAnimation()
    {
        stateMove.Pause();
        leftMove.Pause();
        leftSmallMove.Pause();
        leftFade.Pause();
        rightMove.Pause();
        rightSmallMove.Pause();
        rightFade.Pause();
    }

    #region 代码拼接设置Sprite
    private void SetTaskHeadSprite()
    {
        int spriteColorIndex = 0;
        // States 2, 3 and 4 are mapped here. For example, state 3 uses colour "Green", so the
        // State image loads "GreenComplete" and the dot loads "GreenDot".
        switch (npcTaskState)
        {
            case 2:
                spriteColorIndex = 0;
                break;
            case 3:
            case 4:
                spriteColorIndex = 1;
                break;
        }
        imgdot.LoadSprite("task", GetSpriteName(spriteColorIndex, 0));
        state.LoadSprite("task", GetSpriteName(spriteColorIndex, npcTaskState));
        left.LoadSprite("task", GetSpriteName(spriteColorIndex, 1));
        leftSmall.LoadSprite("task", GetSpriteName(spriteColorIndex, 5));
        right.LoadSprite("task", GetSpriteName(spriteColorIndex, 6));
        rightSmall.LoadSprite("task", GetSpriteName(spriteColorIndex, 7));
    }
    /// <summary>
    /// Joins the colour entry and the position entry. Either index outside its array throws
    /// IndexOutOfRangeException.
    /// </summary>
    private string GetSpriteName(int color, int position)
    {
        string spr_name = string.Empty;

        spr_name = spriteColor[color] + spritePosition[position];

        return spr_name;
    }
    #endregion

    public static void InitSprite()
    {
    }

    /// <summary>
    /// Completion handler for an async load. A loaded GameObject is logged with its path and
    /// registered with ResourceSystem under that path; any other result is ignored.
    /// </summary>
    public static void LoadNPCTaskStateCallBack(MeltaZoLoadAysnReq req)
    {
        GameObject obj = req.m_loadObj as GameObject;
        if (obj != null)
        {
            NKDebugTool.LogError("loadpath == " + req.m_path);
            ResourceSystem.AddLoadedPrefabs(req.m_path, obj);
        }
    }
}
