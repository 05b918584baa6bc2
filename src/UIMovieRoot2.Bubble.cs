/*
 * Drives the movie's dialog bubble: two bars slide to set Y positions, then speaker names and
 * lines are written into up to four dialog labels. PlayUnitBubble stores the NKMovieUIData and
 * runs runTextCurtain, which clears the page and starts doCurtainAction after the optional delay.
 * Once the bottom bar is in place, DoShowWords splits the text and showAll fills every label at
 * once. The per-character coroutine path uses showSpeed and canShow, which the root's button
 * changes.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class UIMovieRoot2
{
    Transform haveText;
    Transform noHaveText;
    /// <summary>
    /// Data of the bubble now playing; set by PlayUnitBubble and read by the delayed curtain and
    /// text steps.
    /// </summary>
    NKMovieUIData m_NKMovieUIData;

    Transform upObj;
    Transform downObj;

    Text Text_Name;
    Text Text_Dialog;

    /// <summary>
    /// Running typewriter coroutine, stopped before the text is shown again.
    /// </summary>
    private Coroutine SelectWordsAni = null;

    private char[] showTXT;
    private Button showFasterBtn;
    /// <summary>
    /// Stays -1 until the first button click switches to the fast speed.
    /// </summary>
    int showSpeedIndex = -1;
    float showSpeed;
    int woldCount = 0;
    /// <summary>
    /// 1-based index into showWordsList of the entry being written, and also the suffix of its
    /// dialog label.
    /// </summary>
    int wantShowIndex;
    /// <summary>
    /// Cleared by a second button click; the running coroutine then writes everything at once.
    /// </summary>
    bool canShow = true;

    List<string> showWordsList = new List<string>();


    public void PlayUnitBubble(NKMovieUIData data)
    {
        if (data == null)
        {
            return;
        }

        gameObject.SetActive(true);
        haveText.gameObject.SetActive(true);
        noHaveText.gameObject.SetActive(true);

        m_NKMovieUIData = data;
        runTextCurtain();
    }

    /// <summary>
    /// Needs haveText from Awake. It clears the name label and Text_Dialog through Text_Dialog4,
    /// leaving Text_Dialog pointing at Text_Dialog4.
    /// </summary>
    void resetPage()
    {
        wantShowIndex = 1;
        showSpeed = 0.15f;
        canShow = true;
        showSpeedIndex = -1;

        upObj = haveText.Find("Up");
        downObj = haveText.Find("Bottom");

        Text_Name = downObj.Find("Text_Name").GetComponent<Text>();
        Text_Name.text = string.Empty;
        Text_Dialog = downObj.Find("Text_Dialog").GetComponent<Text>();
        Text_Dialog.text = string.Empty;

        for (int i = 2; i < 5; i++)
        {
            Text_Dialog = downObj.Find(string.Format("Text_Dialog{0}",i)).GetComponent<Text>();
            Text_Dialog.text = string.Empty;
        }
    }

    void runTextCurtain()
    {
        resetPage();

        if (m_NKMovieUIData.showDelayTime > 0)
        {
            // Invoke calls doCurtainAction by name after showDelayTime seconds; a delay of zero or
            // less runs it at once.
            Invoke("doCurtainAction", m_NKMovieUIData.showDelayTime);
        }
        else
        {
            doCurtainAction();
        }
    }

    void doCurtainAction()
    {
        // 已经PlayImmediately了 直接显示文字
        if (downObj.localPosition.y == m_NKMovieUIData.downActionY)
        {
            DoShowWords();
            return;
        }

        // The top bar tweens on its own while the bottom tween sits in a sequence, so DoShowWords
        // runs when the bottom bar arrives; both use actionTime, so they arrive together.
        if (m_NKMovieUIData.needShowWords)
        {
            Sequence seq = DOTween.Sequence();
            upObj.DOLocalMoveY(m_NKMovieUIData.upActionY, m_NKMovieUIData.actionTime);
            Tweener tweener = downObj.DOLocalMoveY(m_NKMovieUIData.downActionY, m_NKMovieUIData.actionTime);
            seq.Append(tweener);
            seq.AppendCallback(DoShowWords);
        }
        else
        {
            // Without text the bars just move and nothing is written.
            upObj.DOLocalMoveY(m_NKMovieUIData.upActionY, m_NKMovieUIData.actionTime);
            downObj.DOLocalMoveY(m_NKMovieUIData.downActionY, m_NKMovieUIData.actionTime);
        }
    }

    void DoShowWords()
    {
        if (!m_NKMovieUIData.needShowWords)
        {
            return;
        }

        // showWords holds one 'name/line' entry per label, separated by '|'.
        string showWordss = m_NKMovieUIData.showWords;
        string[] words = new string[4];
        words = showWordss.Split('|');
        woldCount = words.Length;

        showWordsList.Clear();
        for (int i = 0; i < woldCount; i++)
        {
            showWordsList.Add(words[i]);
        }

        if (SelectWordsAni != null)
        {
            StopCoroutine(SelectWordsAni);
            SelectWordsAni = null;
        }

        // Re-fetched because resetPage leaves Text_Dialog on the last numbered label.
        Text_Name = downObj.Find("Text_Name").GetComponent<Text>();
        Text_Dialog = downObj.Find("Text_Dialog").GetComponent<Text>();
        showAll();
    }

    /// <summary>
    /// Writes entry wantShowIndex: the part before '/' goes to Text_Name and the part after it to
    /// Text_Dialog, either at once or through the coroutine. An entry without '/' makes words[1]
    /// throw.
    /// </summary>
    void showWord(bool showAll = false)
    {
        // Indexes past the last entry do nothing, so labels without an entry keep their cleared
        // text.
        if (showWordsList.Count < wantShowIndex)
        {
            return;
        }

        string[] words = showWordsList[wantShowIndex - 1].Split('/');

        if (Text_Name.text != words[0].ToString())
        {
            Text_Name.text = words[0].ToString();
        }

        if (showAll)
        {
            Text_Dialog.text = words[1].ToString();
        }
        else
        {
            Text_Dialog.text = string.Empty;
            showTXT = words[1].ToString().ToCharArray();
            SelectWordsAni = StartCoroutine(initSHowWords(wantShowIndex));
        }
    }

    IEnumerator initSHowWords(int nowShowIndex)
    {
        // Adds one character every showSpeed seconds, 0.15 s or 0.05 s after one click. A cleared
        // canShow switches to showAll and ends the coroutine.
        for (int i = 0; i < showTXT.Length; i++)
        {
            if (canShow)
            {
                Text_Dialog.text += showTXT[i];
                yield return new WaitForSeconds(showSpeed);
            }
            else
            {
                showAll();
                yield break;
            }
        }
        NKDebugTool.Log("done");

        // Moves on to the next entry's numbered label while entries remain.
        if (nowShowIndex < woldCount)
        {
            showNext();
        }
        else
        {
            NKDebugTool.Log("showFinishAin");
        }
    }

    void showNext()
    {
        wantShowIndex += 1;
        Text_Dialog = downObj.Find(string.Format("Text_Dialog{0}", wantShowIndex)).GetComponent<Text>();
        showWord();
    }

    /// <summary>
    /// For 'A/Hi|B/Yo', Text_Dialog shows Hi, Text_Dialog2 shows Yo, Text_Name ends as B, and
    /// labels 3 and 4 stay empty. Entries past the fourth are not shown.
    /// </summary>
    void showAll()
    {
        Text_Dialog = downObj.Find("Text_Dialog").GetComponent<Text>();
        wantShowIndex = 1;
        showWord(true);

        for (int i = 2; i < 5; i++)
        {
            Text_Dialog = downObj.Find(string.Format("Text_Dialog{0}", i)).GetComponent<Text>();
            wantShowIndex += 1;
            showWord(true);
        }
    }

    /// <summary>
    /// 0全部结束，1气泡 2眼睛
    /// </summary>
    /// <param name="state"></param>
    public void CloseView(int state = 0)
    {
        // State 0 also hides the whole root; any value other than 0, 1 or 2 does nothing.
        if (state==0)
        {
            gameObject.SetActive(false);
            resetEye();
            resetPage();

            haveText.gameObject.SetActive(false);
            noHaveText.gameObject.SetActive(false);
        }
        else if (state == 1)
        {
            haveText.gameObject.SetActive(false);
            noHaveText.gameObject.SetActive(false);
            resetPage();
        }
        else if (state==2)
        {
            resetEye();
        }
    }
}
