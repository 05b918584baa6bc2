/*
 * Renders one spending tier row. SetTransformMessage derives the tier's state from the spent total
 * and the claimed ids, then sets the progress bar, amount texts, button state and red dot. It also
 * splits the tier's reward string into two goods groups, which SetGoodsMsg fills. Goods cells are
 * pooled as children of PanelList1 and PanelList2, and the hidden PanelGoods template is cloned
 * when more are needed. The button sends cmdID as a claim request.
 */
using TeldeRia;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using System.Collections.Generic;
using ConfigManager = TeldeRia.Common.Manager.DataTableManager;
using UnityEngine;
using UnityEngine.UI;

public class ConsumePanelItem : MonoBehaviour
{
    Text TxtValue;
    Image Bar;
    Text TxtDiamond;
    Button BtnReward;
    Image ImgBtn;
    Text TxtBtn;
    Transform PaneGoodslList;
    Transform PanelGoods;
    /// <summary>
    /// Claimed flag of the current tier. It is set before InitConsumeList so that SetGoodsMsg
    /// passes it to every goods cell.
    /// </summary>
    bool is_bool;
    Transform ImgRedPoint;
    Transform PanelList1;
    Transform PanelList2;
    /// <summary>
    /// Tier id sent with the claim request; replaced on each SetTransformMessage call.
    /// </summary>
    int cmdID;
    private void Awake()
    {
        TxtValue = transform.Find("TxtValue").GetComponent<Text>();
        Bar = transform.Find("ImgBarBg/ImgBar").GetComponent<Image>();
        TxtDiamond = transform.transform.Find("ImgBarBg/TxtDiamond").GetComponent<Text>();
        BtnReward = transform.Find("BtnReward").GetComponent<Button>();
        ImgRedPoint = transform.Find("BtnReward/ImgRedPoint");
        ImgBtn = transform.Find("BtnReward").GetComponent<Image>();

        TxtBtn = BtnReward.transform.Find("TxtBtn").GetComponent<Text>();
        PaneGoodslList = transform.Find("PaneGoodslList");
        PanelGoods = transform.Find("PanelGoods");
        PanelList1 = transform.Find("PaneGoodslList/PanelList1");
        PanelList2 = transform.Find("PaneGoodslList/PanelList2");
        LanguagesManager.Instance.SetTextsInChildren(transform);
    }

    private void Start()
    {
        BtnReward.onClick.AddListener(
            () =>
            {
                Singleton<GameNetworkManager>.Instance.CMD_SendSprDiamondGetReward(cmdID);
            }
        );
    }

    public void SetTransformMessage(DiamondConsumeData itemData, List<int> rewardList, int newValue)
    {
        int currValue = newValue;
        PanelGoods.gameObject.SetActive(false);
        TxtValue.text = itemData.costNum.ToString();

        List<string> stringList = new List<string>();
        // costReward holds entries separated by '|', each read as goods id and count separated by
        // ','. Empty entries survive the split and are skipped later.
        string[] vec2 = itemData.costReward.Split('|');
        for (int i = 0; i < vec2.Length; i++)
        {
            stringList.Add(vec2[i]);
        }
        // State codes: 3 when spending is below costNum, 1 when reached but not claimed, 2 when
        // claimed. The claimed check runs last, so 2 applies regardless of spending.
        int currType = 3;
        if (currValue >= itemData.costNum)
        {
            currType = 1;
        }
        for (int i = 0; i < rewardList.Count; i++)
        {
            if (rewardList[i] == itemData.id)
            {
                currType = 2;
                break;
            }
        }
        is_bool = false;
        string btnValue = GameGlobal.GetLang("领取");
        if (currType == 2)
        {
            btnValue = GameGlobal.GetLang("已领取");
            is_bool = true;
        }
        // Only state 1 shows the red dot, enables the button and keeps it in color; states 2 and 3
        // are grayed and disabled.
        ImgRedPoint.gameObject.SetActive(currType == 1);
        InitConsumeList(stringList);
        // Progress as a fraction, e.g. 150 spent of 300 gives 0.5. Image.fillAmount clamps values
        // above 1.
        float fillValue = currValue / (float)itemData.costNum;
        Bar.fillAmount = fillValue;
        int diamondValue = newValue;
        // The displayed amount is capped at the threshold, so 450 spent on a 300 tier shows 300.
        if (newValue >= itemData.costNum)
        {
            diamondValue = itemData.costNum;
        }
        TxtDiamond.text = diamondValue.ToString();
        TxtBtn.text = btnValue;
        BtnReward.interactable = (currType == 1);
        SetImageGray(ImgBtn, !(currType == 1));
        cmdID = itemData.id;
    }

    private void InitConsumeList(List<string> itemList)
    {
        List<string> goodList1 = new List<string>();
        List<string> goodList2 = new List<string>();
        // The layout depends on the raw entry count, empty entries included. Exactly 4 entries put
        // the first non-empty one in PanelList1 and the rest in PanelList2. Any other count puts
        // up to three in PanelList1 and the remainder in PanelList2, so five entries split 3 and
        // 2.
        if (itemList.Count == 4)
        {
            int j = 1;
            foreach (string item in itemList)
            {
                if (string.IsNullOrEmpty(item))
                    continue;
                if (j == 1)
                {
                    goodList1.Add(item);
                }
                else
                {
                    goodList2.Add(item);
                }
                j++;
            }
        }
        else
        {
            int j = 1;
            foreach (string item in itemList)
            {
                if (string.IsNullOrEmpty(item)) 
                    continue;
                    if (j <= 3)
                {
                    goodList1.Add(item);
                }
                else
                {
                    goodList2.Add(item);
                }
                j++;
            }
        }
        SetGoodsMsg(goodList1, PanelList1);
        SetGoodsMsg(goodList2, PanelList2);
    }

    private void SetGoodsMsg(List<string> goodsList, Transform parentTransform)
    {
        // An empty group hides its whole panel. Existing children are hidden first so leftovers
        // from a longer previous list don't stay visible.
        parentTransform.gameObject.SetActive(goodsList.Count > 0);
        for (int i = 0; i < parentTransform.childCount; i++)
        {
            parentTransform.GetChild(i).gameObject.SetActive(false);
        }
        int showCount = 0;
        foreach (string item in goodsList)
        {
            Transform itemTransform = null;
            // Children are reused by index, and PanelGoods is cloned once they run out.
            if (showCount < parentTransform.childCount)
            {
                itemTransform = parentTransform.GetChild(showCount);
            }
            else
            {
                itemTransform = Instantiate(PanelGoods, parentTransform);
            }
            if (itemTransform == null)
                return;
            showCount++;
            itemTransform.gameObject.SetActive(true);
            string[] attr = item.Split(',');
            // An entry with fewer than two fields, or an id that fails to parse or resolve to a
            // goods node, leaves its cell active but unfilled, and the loop continues.
            if (attr.Length < 2)
                continue;
            GoodNode goodNode = null;
            try
            {
                goodNode = ConfigManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(int.Parse(attr[0]));
            }
            catch
            {
                
            }

            if (goodNode == null)
                continue;

            var change = itemTransform.GetComponent<ConsumeGoodsItem>();
            if (change == null)
            {
                change = itemTransform.gameObject.AddComponent<ConsumeGoodsItem>();
            }
            change.SetGoodsItemMsg(goodNode, is_bool, attr[1]);
        }
    }

    void SetImageGray(Image img, bool isSetGray=false)
    {
        // Each gray call builds a new material on the gray UI shader, carrying the image's
        // texture. Passing false restores the default material by clearing it.
        if (isSetGray)
        {
            Material materialTemp = new Material(Shader.Find("NiKGame/UI/Default-Gray"));
            materialTemp.mainTexture = img.mainTexture;
            img.material = materialTemp;
        }
        else
        {
            img.material = null;
        }
    }
}
