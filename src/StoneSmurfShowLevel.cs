/*
 * Shows the gem-set levels available for a key list and category, and a detail panel for the
 * chosen level. SetShowLevelInfo looks up the per-level nodes in ConfigGemCombination and makes
 * sure there are enough level toggles. It fills each visible toggle through SetBtnLevelInfo, which
 * turns on the requested or first level. A selected toggle calls ClickLevelCell, which rebuilds
 * stoneSr.content from the text, title, gem-image and gem-cell templates. The level rows are
 * pooled and reused across calls, while the detail rows are destroyed and rebuilt on each
 * selection.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using DG.Tweening;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;

public class StoneSmurfShowLevel : MonoBehaviour
{
    //选中的宝石ID

    int mstoneId;
    //选择宝石等级预制体
    GameObject cellLevel;
    //选择宝石等级的容器
    ScrollRect levels;
    //选中宝石名称
    Text txt_name;
    //选中宝石等级
    Text txt_level;
    //关闭按钮
    Button btn_Close;
    //说明ScrollRect
    ScrollRect stoneSr;
    //选中的宝石keys
    int[] levelKeys;
    //选择宝石子对象
    Transform[] allChild;

    //文本框
    GameObject txtBox;
    //标题框容器
    GameObject titleBox;
    //宝石图片容器
    GameObject GemImgBox;
    //右下滑块
    GameObject downArrow;
    //宝石格子
    GameObject objGemCell;


    /// <summary>
    /// Caches the children by fixed paths; SetShowLevelInfo does nothing while cellLevel is null.
    /// </summary>
    void Awake()
    {
        cellLevel = transform.Find("Cell").gameObject;
        levels = transform.Find("StoneLevel").GetComponent<ScrollRect>();
        txt_name = transform.Find("RightBg/Name").GetComponent<Text>();
        txt_level = transform.Find("RightBg/Level").GetComponent<Text>();
        btn_Close = transform.Find("CloseBg").GetComponent<Button>();
        stoneSr = transform.Find("RightBg/ShowDesc").GetComponent<ScrollRect>();
        txtBox = transform.Find("RightBg/TextBox").gameObject;
        titleBox = transform.Find("RightBg/TitleBox").gameObject;
        GemImgBox = transform.Find("RightBg/GemImageBox").gameObject;
        downArrow = transform.Find("RightBg/DownArrow").gameObject;
        objGemCell = transform.Find("RightBg/GemCell").gameObject;
    }

    void Start()
    {
        btn_Close.onClick.AddListener(() =>
        {
            this.gameObject.SetActive(false);
        });

        // After a drag ends, the down arrow hides once the description is scrolled to 0.2 or lower
        // (near the bottom) and shows again otherwise.
        EventTriggerListener.Get(stoneSr.gameObject).onEndDrag += (obj, eventData) =>
        {
            if (stoneSr.verticalNormalizedPosition <= 0.2f)
            {
                downArrow.gameObject.SetActive(false);
            }
            else
            {
                downArrow.gameObject.SetActive(true);
            }
        };
    }


    /// <summary>
    /// 设置宝石等级pko
    /// </summary>
    /// <param name="keys">宝石KEYS</param>
    public void SetShowLevelInfo(int[] keys, int categoriy, int stoneId = 0)
    {
        levelKeys = keys;
        if (cellLevel == null)
        {
            return;
        }

        // Resets the level list's content to y = 0 each time new data arrives, so the list does
        // not keep the previous scroll offset.
        levels.content.localPosition = new Vector3(levels.content.localPosition.x, 0, levels.content.localPosition.z);
        int key = DataTableManager.Get<ConfigGemCombination>().GetSubTypeKey(keys, categoriy);
        Dictionary<int, GemCombinationNode> dic = null;
        if (DataTableManager.Get<ConfigGemCombination>().gemComBinationDic.TryGetValue(key, out dic))
        {
            // The requested stoneId is kept only if it exists in GemCombinationXmlDic and the node
            // at its level in this set has that same ID; otherwise mstoneId becomes 0, meaning
            // "select the first level".
            mstoneId = (!DataTableManager.Get<ConfigGemCombination>().GemCombinationXmlDic.ContainsKey(stoneId)
                    || dic[DataTableManager.Get<ConfigGemCombination>().GemCombinationXmlDic[stoneId].Level].ID != stoneId)
                    ? 0
                    : stoneId;
            // Level cells are only ever added, never destroyed: with 5 cells and a 3-level set, no
            // cells are added, cells 0–2 are filled and cells 3–4 are hidden.
            if (levels.content.childCount < dic.Count)
            {
                AddCell(dic.Count - levels.content.childCount);
            }


            for (int i = 0; i < levels.content.childCount; i++)
            {
                Transform comCell = levels.content.GetChild(i);
                if (i < dic.Count)
                {
                    SetBtnLevelInfo(dic, comCell, levels.content, i);
                }

                comCell.gameObject.SetActive(i < dic.Count);
            }
        }
    }

    /// <summary>
    /// 设置选择宝石等级按钮信息
    /// </summary>
    void SetBtnLevelInfo(Dictionary<int, GemCombinationNode> dic, Transform child, Transform parent, int index)
    {
        GemCombinationNode node = null;
        // The dictionary is keyed by level starting at 1, so row index 0 shows level 1.
        dic.TryGetValue(index + 1, out node);
        child.Find("Level").GetComponent<Text>().text = string.Format(GameGlobal.GetLang("{0}级"), node.Level);

        Toggle toggle = child.GetComponent<Toggle>();
        // Cells are reused across calls, so old listeners are removed first; otherwise one click
        // would also fire handlers bound to earlier nodes.
        toggle.onValueChanged.RemoveAllListeners();
        toggle.onValueChanged.AddListener((b) => OnToggleValueChange(b, child, node));
        // ClickLevelCell is also called directly because setting isOn raises no change event when
        // the toggle is already on; ClickLevelCell clears the content first, so building the panel
        // twice leaves one copy.
        if (mstoneId == 0 && index == 0 || node.ID == mstoneId)
        {
            toggle.isOn = true;
            ClickLevelCell(node);
        }
    }
 

    /// <summary>
    /// 宝石选择物状态变化
    /// </summary>
    void OnToggleValueChange(bool isOn, Transform child, GemCombinationNode node)
    {
        GlobalMethod.PlayUISound("ui_4", "ui");
        // Recolors the label on both selection and deselection, but only a selection rebuilds the
        // detail panel.
        child.Find("Level").GetComponent<Text>().color = isOn == false ? new Color(0.733f, 0.859f, 0.953f) : new Color(0.062f, 0.203f, 0.365f);

        if (isOn)
        {
            ClickLevelCell(node);           
        }
    }

    /// <summary>
    /// 等级格子被点击时
    /// </summary>
    void ClickLevelCell(GemCombinationNode node)
    {
        // Clears the previous level's rows before anything is added; a null node only blanks the
        // name and level texts.
        UIUtility.DestroyAllChild(stoneSr.content);
        if (node != null)
        {
            string[] descArr = GameGlobal.GetLang(node.Description).Split(';');
            string color = GetColorByCategoriy(node.QualityID);
            // The required level is wrapped in a colour tag when the player's role level is below
            // NeedLevel, and shown plain otherwise.
            string lvStr = GameGlobal.Data.roleData.Level < node.NeedLevel ?
                    string.Format(GameGlobal.GetLang("需求<color=#ed4343>{0}</color>级"), node.NeedLevel) :
                    string.Format(GameGlobal.GetLang("需求{0}级"), node.NeedLevel);
            txt_level.text = lvStr;
            txt_name.text = SetTextColor(string.Format(GameGlobal.GetLang("{0}级{1}介绍"), node.Level, GameGlobal.GetLang(node.Name)), color);

            // The panel is built top-down in this order: one text row per ';'-separated
            // description part, then the title row, then the gem-image rows, then a closing note.
            for (int i = 0; i < descArr.Length; i++)
            {
                SetTextBox(descArr[i], color);
            }

            SetTitleBox();

            SetGemImageBox(node);

            SetTextBox(string.Format("\n{0}", SetTextColor(GameGlobal.GetLang("卸下所有无关的宝石后源中韵才能生效哦！"), "ffb744")));
        }
        else
        {
            txt_name.text = string.Empty;
            txt_level.text = string.Empty;
        }

    }



    /// <summary>
    /// 添加选择宝石等级格子
    /// </summary>
    void AddCell(int count)
    {

        // Each new cell joins the content's ToggleGroup if it has none, so only one level can be
        // on at a time.
        for (int i = 0; i < count; i++)
        {
            GameObject obj = GameObject.Instantiate(cellLevel);
            obj.transform.SetParent(levels.content);
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            //添加toggle组
            Toggle t = obj.GetComponent<Toggle>();
            if (t.group == null)
            {
                t.group = levels.content.GetComponent<ToggleGroup>();
            }
        }
    }

    static Dictionary<int, string> colorDic;
    /// <summary>
    /// 通过等级获取显示颜色
    /// </summary>
    public static string GetColorByCategoriy(int cate)
    {
        // Builds the colour table once per process from the "GemCombinationColour" parameter, in
        // the form "key,colour|key,colour"; a repeated key keeps the last colour.
        if (colorDic == null)
        {
            colorDic = new Dictionary<int, string>();
            string str = DataTableManager.Get<ConfigSystemParams>().GetValueByName("GemCombinationColour");
            string[] arr = str.Split('|');
            for (int i = 0; i < arr.Length; i++)
            {
                string[] arr2 = arr[i].Split(',');
                int key = int.Parse(arr2[0]);
                colorDic[key] = arr2[1];
            }
        }

        string colorStr = string.Empty;
        colorDic.TryGetValue(cate, out colorStr);

        return colorStr;
    }

    /// <summary>
    /// 添加文本格子内容
    /// </summary>
    void SetTextBox(string baseValue, string color = "")
    {
        GameObject g = UIUtility.AddCell(txtBox, stoneSr.content);
        baseValue = color == string.Empty ? baseValue : SetTextColor(baseValue, color);
        g.GetComponent<Text>().text = baseValue;
    }

    /// <summary>
    /// 添加标题格子
    /// </summary>
    void SetTitleBox()
    {
        UIUtility.AddCell(titleBox, stoneSr.content);
    }

    /// <summary>
    /// 设置图片宝石
    /// </summary>
    void SetGemImageBox(GemCombinationNode node)
    {
        // Gives three gems per row, rounding up: 4 gems give 4/3 + 0.9 = 2.23, so 2 rows; 3 gives
        // 1.9, so 1 row; 0 gives 0.9, so no row.
        int rowNum = (int)(node.SubTypeneed.Length / 3f + 0.9f);

        for (int i = 0; i < rowNum; i++)
        {
            GameObject obj = UIUtility.AddCell(GemImgBox, stoneSr.content);

            // Row i covers indices from begin up to begin + 3, capped at the array length: with 4
            // gems, row 0 holds 0–2 and row 1 holds 3.
            int begin = node.SubTypeneed.Length < 3 ? 0 : i * 3;
            int end = node.SubTypeneed.Length <= (3 + begin) ? node.SubTypeneed.Length : 3 + begin;

            for (int j = begin; j < end; j++)
            {
                Transform cell;
                int subType = node.SubTypeneed[j];
                int level = node.Level;
                string goodsName = string.Empty;
                string iconCode = string.Empty;
                cell = UIUtility.AddCell(objGemCell, obj.transform).transform;
                int gid = DataTableManager.Get<ConfigGemattribute>().GetGoodIdBySubType(subType, level);
                // If no goods ID matches this subtype and level, the cell is still added, with an
                // empty icon code and an empty name.
                if (gid != 0)
                {
                    GoodNode goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(gid);
                    goodsName = string.Format("<color=#{0}>{1}</color>", goodNode.GoodsColor, GameGlobal.GetLang(goodNode.Title));
                    iconCode = goodNode.IconCode;
                }
                cell.Find("Icon").GetComponent<Image>().LoadSprite("goods", iconCode);
                cell.Find("Text").GetComponent<Text>().text = goodsName;
            }
        }
    }

    string SetTextColor(string value, string color)
    {
        return GlobalMethod.ChangeStrColor(value, color);
    }
}
