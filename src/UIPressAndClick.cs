using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A release before pressTime counts as a click; holding longer fires Press once, and the later
/// release fires nothing.
/// </summary>
public class UIPressAndClick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    bool isStart = false;
    float timeNum = 0;

    public float pressTime = 1f; //1秒
    public Action Click;
    public Action Press;
    public void OnPointerDown(PointerEventData eventData)
    {
        timeNum = 0f;
        isStart = true;
       
    }


    public void OnPointerUp(PointerEventData eventData)
    {
        isStart = false;

        // timeNum is left at pressTime after Press, so the release that follows a press
        // fails this check and fires no Click.
        if (timeNum<pressTime)
        {
            if (Click != null)
            {
                Click();
            }
        }
        timeNum = 0;
    }


    void Update()
    {
        if (isStart)
        {
            timeNum += Time.deltaTime;
            if (timeNum > pressTime)
            {
                if (Press != null)
                {
                    Press();
                }
                // Stops the timer so Press fires only once per hold.
                isStart = false;
                timeNum = pressTime;
            }
        }
    }
}
