/*
 * Shows a list of equipment score entries passed in as view data, each string split into four
 * '|'-separated fields. Items are clones of a template child and are pooled across calls: missing
 * clones are created, surplus ones hidden. A coroutine then plays a staggered first animation on
 * the active items and a second animation on all of them together. Any mouse press or touch closes
 * the view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UIFramework;

public class EquipScoreUI : BaseView
{
    private List<string> scoreList;
    private int theSize;
    private GameObject obj_prefab;
    private float DalayTime = 2f;
    private int scoreCount;
    private List<EquipScoreItem> scoreItem = new List<EquipScoreItem>();

    // init
    void Awake()
    {
        obj_prefab = transform.Find("PageBg/EquipScoreitem").gameObject;
    }

    public override void StartEx()
    {
        base.StartEx();
    }

    public override void OnPreEnter(BaseContext context)
    {
        base.OnPreEnter(context);
        // The context's view data must be a List<string>, or the cast throws.
        List<string> scorelist = (List<string>)context.ViewType.Data;
        setEquipscores(scorelist);
    }

    public void setEquipscores (List<string> scoreList)
    {
        if (scoreList == null || scoreList.Count == 0)
        {
            NKDebugTool.LogError("空的装备分数列表");
            return;
        }
        // Kept in a field so the coroutine animates only the items filled by this call.
        scoreCount = scoreList.Count;
        for (int i = 0; i < scoreCount; i++)
        {
            EquipScoreItem item = null;
            // The pool grows only past its current size; with 3 clones and 5 scores, clones 0–2
            // are reused and 2 are created.
            if (i + 1 > this.scoreItem.Count)
            {
                // Added to the template so every clone carries EquipScoreItem.
                if (obj_prefab.GetComponent<EquipScoreItem>() == null)
                {
                    obj_prefab.AddComponent<EquipScoreItem>();
                }
                GameObject tempObj = Instantiate(obj_prefab);
                tempObj.transform.SetParent(obj_prefab.transform.parent, false);
                item = tempObj.GetComponent<EquipScoreItem>();
                this.scoreItem.Add(item);
            }
            else {
                item = this.scoreItem[i];
            }
            item.gameObject.SetActive(true);
            item.SetOrigin();
            // For "a|b|c|Up", the fourth field equals "Up", so the flag passed is true.
            string[] score = scoreList[i].Split('|');
            item.SetContent(score[0], score[1], score[2], score[3] == "Up" );
        }

        for (int i = scoreCount; i < this.scoreItem.Count; i++)
        {
            this.scoreItem[i].gameObject.SetActive(false);
        }

        // Stopping by name first keeps an earlier run from animating the items that were just
        // reset.
        StopCoroutine("MoveUpScoreItem");
        StartCoroutine("MoveUpScoreItem");
    }

    // close
    void Update()
    {
        // GetMouseButton is true on every frame the button is held.
        if (Input.GetMouseButton(0) || Input.touchCount > 0)
        {
            ClosethisPage();
        }
    }

    IEnumerator MoveUpScoreItem()
    {
        WaitForSeconds waitSec01 = new WaitForSeconds( 0.1f);
        // For 3 items, the first animations start at 0.2, 0.3 and 0.4 s, and the second phase
        // starts at 0.7 s.
        yield return new WaitForSeconds( 0.2f);
        for (int i = 0; i < scoreCount; i++)
        {
            scoreItem[i].PlayAnim();
            yield return waitSec01;
        }
        yield return new WaitForSeconds( 0.2f);
        for (int i = 0; i < scoreCount; i++)
        {
            // Started in the same frame for every item, with no stagger.
            scoreItem[i].PlayAnimSecond();
        }
    }

    private void ClosethisPage()
    {
        GlobalMethod.PlayUISound("ui_8", "ui");
        UISystem.Pop(UIFramework.UIType.EquipScoreUI, false); 
    }
	
}
