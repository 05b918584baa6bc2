/*
 * Shows a popup list of usable pet items for one action type, and lets the player use an item once
 * per press or repeatedly while holding it. ShowCurrentItemList places the popup and rebuilds the
 * list, and pressing a row runs the checks and sends the first request. Each
 * EVE_PetItemClickActionDone event lowers the local count and schedules the next use after
 * RefreshTime. Releasing the row stops the chain. The dataUpdateDone flag gates each step, so a
 * new request goes out only after a done event or on a fresh press.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Common;

public class PetShowApplyItemManager : MonoBehaviour
{
    /// <summary>
    /// Popup positions are indexed by action types 0 to 5, as listed on ShowCurrentItemList; any
    /// other index throws from the list indexer.
    /// </summary>
    private List<Vector3> PopPosition = new List<Vector3>
    {
        new Vector3(-14f,88f,0f),
        new Vector3(-14f,42f,0f),
        new Vector3(-14f,0f,0f),
        new Vector3(330f,-10f,0f),// 激化(峰顶)
        new Vector3(-50f,-80f,0f),//激化(底部)
        new Vector3(-6f,3f,0f)//超激化（底部）
    };

    public Transform ItemTrans;

    public GameObject PopObj;

    public Button CloseBG;

    private GameObject PetPropertyItem;

    private bool isUp;
    private RolePetItemData applyCurrentItem;
    private Button closeBG;

    private int currentActionItemType;

    private bool dataUpdateDone;

    private PetPropertyItem currentClickItem;

    /// <summary>
    /// Seconds between repeated uses while an item is held; Start replaces this default with the
    /// configured value.
    /// </summary>
    private float RefreshTime = 0.5f;
    void Awake()
    {
        PetPropertyItem = transform.Find("PetPropertyItem").gameObject;

        LanguagesManager.Instance.SetTextsInChildren(transform);
    }
    // Use this for initialization
    void Start()
    {
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_PetItemClickActionDone, LogicEventName.GROUP_UI,
            setCurrentItemClickDataUpdateDone);

        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_ClosePetWindow, clickPushBtnCallback);

        CloseBG.onClick.AddListener(disactiveShowPanel);
        // The config value is in milliseconds, e.g. 500 becomes 0.5 seconds; float.Parse throws if
        // the value is not a number.
        RefreshTime = float.Parse(DataTableManager.Get<ConfigSystemParams>().Dict["UseItemMinIntervalTime"].Value) / 1000;

        EventTriggerListener.Get(CloseBG.gameObject).onDown = (o) =>
        {
            GlobalMethod.PlayUISound("ui_8","ui");

        };
    }

    private void clickPushBtnCallback(LogicEventType e, object[] t)
    {
        disactiveShowPanel();
    }
    private void disactiveShowPanel()
    {
        // -1 matches no type branch, so a later list build adds no rows and a later request sends
        // nothing.
        currentActionItemType = -1;

        PopObj.gameObject.SetActive(false);
        CloseBG.gameObject.SetActive(false);
    }


    private void setCurrentItemClickDataUpdateDone()
    {
        // Ignores the event when no press is in progress, e.g. after failed checks have cleared
        // both fields.
        if (applyCurrentItem == null || currentClickItem == null)
        {
            return;
        }

        dataUpdateDone = true;

        // Lowers the local count by one per confirmed use so the row updates without a fresh read,
        // then queues the next use; applyItemConstantly stops if the row was released in the
        // meantime.
        applyCurrentItem.ItemNum -= 1;
        currentClickItem.UpdateCurrentItemNum(applyCurrentItem.ItemNum);

        this.Invoke("applyItemConstantly", RefreshTime);
    }

    /// <summary>
    /// itemtype = 0 经验丹 
    /// itemtype = 1 恢复活力
    /// itemtype = 2 延长寿命
    /// itemtype = 3 激化
    /// itemtype = 4 激化底部
    /// itemtype = 5 超激化
    /// </summary>
    /// <param name="itemtype"></param>
    public void ShowCurrentItemList(int itemtype)
    {
        PopObj.gameObject.SetActive(true);
        CloseBG.gameObject.SetActive(true);
        PopObj.transform.localPosition = PopPosition[itemtype];

        currentActionItemType = itemtype;
        showItemListPanel();
    }

    private void showItemListPanel()
    {
        // Old rows are destroyed first, so each call replaces the list instead of appending to it.
        UIUtility.DestroyAllChild(ItemTrans);
        if (currentActionItemType == 0)
        {
            showTypeItemData(PetManager.GetExpItemData());
        }
        else if (currentActionItemType == 1)
        {

            showTypeItemData(PetManager.GetVitalityItemData());
        }
        else if (currentActionItemType == 2)
        {
            showTypeItemData(PetManager.GetLifeItemDate());
        }
        else if (currentActionItemType == 3 || currentActionItemType == 5 || currentActionItemType == 4)
        {
            showTypeItemData(PetManager.GetVitalityItemData());
        }
    }

    private void showTypeItemData(List<int> itemdata)
    {
        for (int i = 0; i < itemdata.Count; i++)
        {
            var itemId = itemdata[i];
            // Each row is a copy of the hidden PetPropertyItem template found in Awake.
            GameObject item = GameObject.Instantiate(PetPropertyItem);
            item.SetActive(true);
            item.transform.SetParent(ItemTrans);
            // SetParent keeps the world position, so z and scale are reset to keep the row flat
            // and unscaled inside the list.
            item.transform.localPosition = new Vector3(item.transform.localPosition.x, item.transform.localPosition.y, 0);
            item.transform.localScale = Vector3.one;
            {



                var Item = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(itemId);
                item.GetComponent<PetPropertyItem>().SetCurrentItemInfo(Item);
                // item is declared inside the loop, so each handler refers to its own row.
                EventTriggerListener.Get(item.gameObject).onDownExt += (o, e) =>
                {
                    OnClickDown(item.GetComponent<PetPropertyItem>());
                };
                EventTriggerListener.Get(item.gameObject).onUpExt += (o, e) =>
                {
                    OnClickUp();
                };
            }
        }
    }

    /// <summary>
    /// 条件判断
    /// </summary>
    /// <returns></returns>
    private bool takesomeJudge()
    {
        // Type 0 caps the pet level at its comprehend value plus the role level, e.g. 5 and 40
        // stop experience items at level 45.
        if (currentActionItemType == 0)
        {
            if (applyCurrentItem.ItemNum <= 0)
            {
                UISystem.Push(new GonglueGuideUIViewContent(applyCurrentItem.Itemid), false);
                return false;
            }

            if (PetManager.CurrentActionPet.ClientPetData.Level >=
                PetManager.CurrentActionPet.ClientPetData.comprehend + GameGlobal.Data.roleData.Level)
            {
                HintMsgView.Hint(GameGlobal.GetLang("宠物已到当前最高等级"));
                return false;
            }
        }
        else if (currentActionItemType == 1 ||
                 currentActionItemType == 3 ||
                 currentActionItemType == 4
                 || currentActionItemType == 5)
        {
            // When the stat is already full, the guide view opens if the player has none of the
            // item, otherwise a hint is shown; either way the use stops.
            if (PetManager.CurrentActionPet.ClientPetData.vitality >= PetManager.CurrentActionPet.PetMaxHuoli)
            {
                if (applyCurrentItem.ItemNum <= 0)
                {
                    UISystem.Push(new GonglueGuideUIViewContent(applyCurrentItem.Itemid), false);
                    return false;
                }
                HintMsgView.Hint(GameGlobal.GetLang("该宠物活力值已满，无需恢复"));
                return false;
            }
        }
        else if (currentActionItemType == 2)
        {
            if (PetManager.CurrentActionPet.ClientPetData.lifetime >= PetManager.CurrentActionPet.PetMaxLife)
            {
                if (applyCurrentItem.ItemNum <= 0)
                {
                    UISystem.Push(new GonglueGuideUIViewContent(applyCurrentItem.Itemid), false);
                    return false;
                }
                HintMsgView.Hint(GameGlobal.GetLang("该宠物寿命值已满，无需恢复"));
                return false;
            }
        }

        // Every type, including -1, fails with the guide view once the item count is zero.
        if (applyCurrentItem.ItemNum <= 0)
        {
            UISystem.Push(new GonglueGuideUIViewContent(applyCurrentItem.Itemid), false);
            return false;
        }

        return true;
    }

    /// <summary>
    /// 点击按下响应函数
    /// </summary>
    /// <param name="cuClickItem"></param>
    private void OnClickDown(PetPropertyItem cuClickItem)
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        // Set before the checks so the first applyItemConstantly call passes its dataUpdateDone
        // guard.
        dataUpdateDone = true;
        PetManager.PetItemClickAction = true;
        currentClickItem = cuClickItem;
        isUp = false;
        applyCurrentItem = currentClickItem.ItmeData;
        if (!takesomeJudge())
        {
            // Failed checks undo the press state, so a later done event is ignored.
            currentClickItem = null;
            applyCurrentItem = null;
            dataUpdateDone = false;
            PetManager.PetItemClickAction = false;
            return;
        }

        if (applyCurrentItem.ItemNum <= 0)
        {
            UISystem.Push(new GonglueGuideUIViewContent(applyCurrentItem.Itemid), false);
        }
        else
        {
            applyItemConstantly();
        }
    }

    /// <summary>
    /// 点击抬起响应函数
    /// </summary>
    private void OnClickUp()
    {
        // Clearing dataUpdateDone makes any already queued applyItemConstantly call return without
        // sending.
        PetManager.PetItemClickAction = false;
        dataUpdateDone = false;
        isUp = true;
    }

    /// <summary>
    /// 长按使用物品
    /// </summary>
    private void applyItemConstantly()
    {
        if (!dataUpdateDone)
        {
            return;
        }

        if (isUp || applyCurrentItem.ItemNum <= 0)
        {
            // Cancels every pending Invoke on this component.
            this.CancelInvoke();
            return;
        }
        if (!takesomeJudge())
        {
            return;
        }
        updateTargetDisplayData();
    }

    /// <summary>
    /// 请求数据
    /// </summary>
    private void updateTargetDisplayData()
    {
        GlobalMethod.PlayUISound("ui_6", "ui");
        PetManager.CurrentPetItemClickType = currentActionItemType;
        // Stays cleared until setCurrentItemClickDataUpdateDone or a new press sets it again.
        dataUpdateDone = false;

        // Action types map to request codes: type 0 sends 2, type 1 sends 3 and type 2 sends 4.
        if (currentActionItemType == 0)
        {
            GameNetworkManager.petActionRequest(2, PetManager.CurrentActionPet.ClientPetData.DbID,
                currentClickItem.ItmeData.Itemid);
        }
        else if (currentActionItemType == 1)
        {
            GameNetworkManager.petActionRequest(3, PetManager.CurrentActionPet.ClientPetData.DbID,
                currentClickItem.ItmeData.Itemid);
        }
        else if (currentActionItemType == 2)
        {
            GameNetworkManager.petActionRequest(4, PetManager.CurrentActionPet.ClientPetData.DbID,
                currentClickItem.ItmeData.Itemid);
        }
        else if (currentActionItemType == 3 || currentActionItemType == 4 || currentActionItemType == 5)
        {
            // Types 3, 4 and 5 are recorded and sent as the vitality action, type 1 with code 3.
            PetManager.CurrentPetItemClickType = 1;
            GameNetworkManager.petActionRequest(3, PetManager.CurrentActionPet.ClientPetData.DbID,
                currentClickItem.ItmeData.Itemid);
        }
    }
}
