/*
 * Plays a fly-out animation for each reward reported by the AddCaijiAwardAnimation event, one
 * batch at a time. Each event wraps its GoodNode in a one-item batch and appends it to
 * awardBuffer, and the batch at index 0 is the one playing. SetGetAwardAnimation resets the
 * children, clones the template until there are enough, and has SetAwardInfo fill icons and start
 * the tweens. When a child's horizontal tween ends, RefreshAwardBuffer waits until no child is
 * active, drops the finished batch, then starts the next batch or hides the container.
 */
using TeldeRia.Common.EvnetSystem;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GetGoodAnimation : MonoBehaviour
{
    private Transform goodPatent;

    private GameObject goodItem;

    /// <summary>
    /// Queue of pending batches; when it is empty nothing is playing, so the next event starts at
    /// once.
    /// </summary>
    private List<List<GoodNode>> awardBuffer = new List<List<GoodNode>>();

    private void Awake()
    {
        this.goodPatent = base.transform;
        // The "GoodItem" child is both the clone template and a child that can show a reward
        // itself, so one reward needs no clone.
        this.goodItem = base.transform.Find("GoodItem").gameObject;
        MonoEventManager.Subscribe(base.gameObject, LogicEventType.AddCaijiAwardAnimation, GetAwardAnimation);
    }

    private void GetAwardAnimation(LogicEventType e, object[] t)
    {
        if (e == LogicEventType.AddCaijiAwardAnimation)
        {
            if (t == null || t.Length < 1)
            {
                return;
            }
            GoodNode goodNode = t[0] as GoodNode;
            if (goodNode == null)
            {
                return;
            }
            List<GoodNode> list = new List<GoodNode>();
            list.Add(goodNode);
            // Playback starts only when idle; otherwise the batch waits until RefreshAwardBuffer
            // reaches it.
            if (this.awardBuffer.Count == 0)
            {
                this.awardBuffer = new List<List<GoodNode>>();
                this.awardBuffer.Add(list);
                this.SetGetAwardAnimation(list);
            }
            else
            {
                this.awardBuffer.Add(list);
            }
        }
    }

    private void RefreshAwardBuffer(Transform child, List<GoodNode> AwardInfos)
    {
        child.gameObject.SetActive(false);
        foreach (Transform transform in this.goodPatent)
        {
            // A child that is still active means the batch isn't done, so only the last child to
            // finish advances the queue.
            if (transform.gameObject.activeInHierarchy)
            {
                return;
            }
        }
        if (this.awardBuffer != null)
        {
            this.awardBuffer.Remove(AwardInfos);
            if (this.awardBuffer != null && this.awardBuffer.Count != 0)
            {
                this.SetGetAwardAnimation(this.awardBuffer[0]);
            }
            else if (this.awardBuffer.Count == 0)
            {
                this.goodPatent.gameObject.SetActive(false);
            }
        }
    }

    private void SetGetAwardAnimation(List<GoodNode> AwardInfos)
    {
        this.InitChildState();
        this.InitGoodAnimationCount(AwardInfos.Count);
        this.goodPatent.gameObject.SetActive(true);
        this.SetAwardInfo(AwardInfos);
    }

    private void InitChildState()
    {
        foreach (Transform transform in this.goodPatent)
        {
            // Cancelling stops the previous batch's looping vertical tween, which never ends by
            // itself.
            LeanTween.cancel(transform.gameObject);
            transform.localScale = Vector3.one;
            transform.localPosition = Vector3.zero;
            transform.gameObject.SetActive(false);
        }
    }

    private void InitGoodAnimationCount(int count)
    {
        // Example: with only the template as a child and 3 awards, 2 clones are made; with more
        // children than awards, none are made.
        int missingCount = count - this.goodPatent.childCount;
        if (missingCount > 0)
        {
            for (int i = 0; i < missingCount; i++)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.goodItem);
                gameObject.transform.SetParent(this.goodPatent);
                gameObject.transform.localPosition = Vector3.zero;
                gameObject.transform.localScale = Vector3.one;
            }
        }
    }

    private void SetAwardInfo(List<GoodNode> AwardInfos)
    {
        int count = AwardInfos.Count;
        for (int i = 0; i < this.goodPatent.childCount; i++)
        {
            // Children are filled from the last one: with 3 children and 1 award, award 0 goes to
            // child 2, and children 1 and 0 are hidden.
            int index = this.goodPatent.childCount - 1 - i;
            Transform child = this.goodPatent.GetChild(index);
            if (i < count)
            {
                child.gameObject.SetActive(true);
                Image image = child.Find("GoodIcon").GetComponent<Image>();
                GlobalMethod.AsynLoadSprite(image, "goods", AwardInfos[i].IconCode, false);
                Image qualityLine = child.transform.Find("iconBark").GetComponent<Image>();
                int qualityID = TeldeRia.Common.Manager.DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(AwardInfos[i].ID).QualityID;
                GlobalMethod.GetQualityLine(qualityID, qualityLine);
                // Only this 0.8 s horizontal tween reports completion, which hides the child and
                // advances the queue.
                LeanTween.moveLocalX(child.gameObject, 400f, 0.8f).setEase(LeanTweenType.easeInQuad).setOnComplete(delegate ()
                {
                    this.RefreshAwardBuffer(child, AwardInfos);
                });
                LeanTween.moveLocalY(child.gameObject, 100f, 0.4f).setEase(LeanTweenType.easeOutSine).setLoopPingPong();
                CanvasGroup canvasGroup = child.GetComponent<CanvasGroup>();
                canvasGroup.alpha = 1f;
                // The fade starts after 0.3 s and lasts 0.5 s, so it ends with the horizontal move
                // at 0.8 s.
                LeanTween.alphaCanvas(canvasGroup, 0f, 0.5f).setDelay(0.3f);
            }
            else
            {
                child.gameObject.SetActive(false);
            }
        }
    }
}
