/*
 * Reveals a Text label's content a few characters at a time and fires myEvent when done. Start
 * captures the label's text into words and blanks the label. Update then calls OnStartWriter every
 * frame, which grows a time-based prefix, pauses after full-width punctuation, and hands off to
 * OnFinish once the prefix reaches or overruns the end. ShowAll and OnFinish both go through
 * ShowReset, which stops the writer and re-arms DouBleSpeed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Typewriter effect. Attaching this script to a label will make it appear letter by letter.
/// </summary>

[RequireComponent(typeof(Text))]
[AddComponentMenu("Typewriter Effect")]
public class TypewriterEffect : MonoBehaviour
{
    public UnityEvent myEvent;
    /// <summary>
    /// Maximum number of characters to be shown per second.
    /// </summary>

    public int charsPerSecond;
    bool isActive = false;
    /// <summary>
    /// Seconds of extra pause per counted punctuation mark; Start sets 0.25 and DouBleSpeed lowers
    /// it to 0.125.
    /// </summary>
    float markDelay;
    float timer = 0;
    /// <summary>
    /// Seconds of writing time left after the start delay and the punctuation pauses; it only
    /// grows, so the shown prefix never shrinks.
    /// </summary>
    float charTimer = 0;

    string words;
    Text mText;
    string curLastChar;
    int curLastIndex = 0;
    int oldIndex = 0;
    /// <summary>
    /// Number of full-width punctuation marks passed so far; each one takes markDelay off the
    /// writing time.
    /// </summary>
    int markCount = 0;

    const int originalSpeed = 10;
    const float originalMarkDelay = 0.25f;//标点符号停顿时间

    public bool isShowAll=false;
    public bool isDouble = false;
    float delayTime = 0.5f;
    /// <summary>
    /// Lets DouBleSpeed act once per reveal; ShowReset sets it back to true.
    /// </summary>
    bool canDouble = true;

    void Start()
    {
        if (null == myEvent)
        {
            myEvent = new UnityEvent();
        }
        // The label's authored text becomes the target string and the label starts empty, so the
        // reveal begins from nothing.
        words = GetComponent<Text>().text;
        GetComponent<Text>().text = string.Empty;

        timer = 0;
        charTimer = 0;
        markCount = 0;
        isActive = true;
        charsPerSecond = originalSpeed;
        markDelay = originalMarkDelay;

        charsPerSecond = Mathf.Max(1, charsPerSecond);

        mText = GetComponent<Text>();

        isShowAll = false;
        canDouble = true;
    }

    /// <summary>
    /// Manually reset the typewriter to write the label's current text.
    /// </summary>
    public void ReloadText()
    {
        words = GetComponent<Text>().text;
        mText = GetComponent<Text>();
        timer = 0;
        charTimer = 0;
        isActive = true;
        isShowAll = false;
    }


    public void ShowAll()
    {
        ShowReset();
        GetComponent<Text>().text = words;
    }

    /// <summary>
    /// When isDouble is false, it adds 15 chars/s (10 becomes 25) and cuts markDelay by 0.125 s.
    /// Otherwise it restores 10 chars/s and 0.25 s.
    /// </summary>
    public void DouBleSpeed()
    {
        if (!canDouble)
        {
            return;
        }
        if (!isDouble)
        {
            charsPerSecond += 15;
            markDelay -= 0.125f;
            isDouble = true;
        }
        else
        {
            charsPerSecond = originalSpeed;
            markDelay = originalMarkDelay;
            isDouble = false;
        }
        canDouble = false;
    }

    void OnStartWriter()
    {
        if (isActive)
        {
            try
            {
                // Shows the prefix from the previous frame's charTimer: at 10 chars/s and
                // charTimer 1.2 that is 12 characters. A length beyond words makes Substring
                // throw, which the catch below treats as finished.
                mText.text = words.Substring(0, (int)(charsPerSecond * charTimer));
                timer += Time.deltaTime;

                // The 0.5 s start delay and each mark's pause come off the elapsed time: timer 2.0
                // with one mark gives 2.0 - 0.5 - 0.25 = 1.25 s. If charTimer is already larger it
                // is kept, which holds the text still during a pause.
                charTimer = Mathf.Max((timer - delayTime - markDelay * markCount), charTimer);

                curLastIndex = (int)(charsPerSecond * charTimer);
                curLastChar = words.Substring(Mathf.Max(0, curLastIndex - 1), 1);
                // Only the last revealed character is checked, and only when the index moves, so a
                // mark skipped over in a large frame step adds no pause.
                if (curLastIndex != oldIndex)
                {
                    if (curLastChar == "，" || curLastChar == "。" || curLastChar == "！" || curLastChar == "？")
                    {
                        markCount++;
                    }
                }
                oldIndex = curLastIndex;

                if (mText.text == words)
                {
                    // When the text completes by itself, OnFinish runs just as on the
                    // exception path.
                    OnFinish();
                }
            }
            catch (Exception e)
            {
                // Reached when Substring runs past the end of words, which is how a reveal usually
                // ends on an overshooting length; any other exception here also finishes.
                OnFinish();
            }
        }
    }

    void ShowReset()
    {
        markCount = 0;
        isShowAll = true;
        timer = 0;
        charTimer = 0;
        isActive = false;
        canDouble = true;
    }

    void OnFinish()
    {
        ShowReset();
        GetComponent<Text>().text = words;
        try
        {
            // Listener exceptions are swallowed, so the label still ends fully shown and reset.
            myEvent.Invoke();
        }
        catch (Exception e)
        {

        }
    }

    void Update()
    {
        OnStartWriter();
    }
}
