/*
 * Drives one item cell in a UI list. Awake builds a BaseItemCell over this transform and wires the
 * child button ButtonOpenItemInfo. Assigning either data property stores the item and redraws the
 * icon, localized name and count. ItemNeedData shows a need-versus-held count, while ShowItemData
 * shows the need count alone.
 */
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Data;
public class NeedAndHasCell : MonoBehaviour
{
    BaseItemCell m_CellLogic;

    Button btnOpenItemInfo;

    ItemNeedData m_ItemNeedData;

    /// <summary>
    /// Called with the current item's GoodsID on click; while it is null, a click does nothing, not
    /// even the sound.
    /// </summary>
    public NeedAndHasCellCallBack  OpenItemInfoCallBack;

    /// <summary>
    /// Passed as the visibility flags to SetName and SetCount, so set them before assigning data.
    /// </summary>
    public bool ShowName = true;

    public bool IsShowCount = true;

    public delegate void NeedAndHasCellCallBack(int goodsID);

    #region  属性
    /// <summary>
    /// 设置数据
    /// </summary>
    public ItemNeedData ItemNeedData
    {
        get 
        {
            return m_ItemNeedData;
        }
        set 
        {
            m_ItemNeedData = value;
            SetUpItemInfo();
        }
    }



    /// <summary>
    /// 显示NeedData数据
    /// </summary>
    public ItemNeedData ShowItemData
    {
        get 
        {
            return m_ItemNeedData;
        }
        set 
        {
            m_ItemNeedData = value;
            SetItemInfo();
        }
    }

    private void SetItemInfo()
    {
        // With no data or no GoodsNode, the cell keeps whatever it showed before.
        if (m_ItemNeedData!=null &&m_ItemNeedData.GoodsNode!=null)
        {
            m_CellLogic.SetIcon("goods", m_ItemNeedData.GoodsNode.IconCode);
            m_CellLogic.SetName(GameGlobal.GetLang(m_ItemNeedData.GoodsNode.Title), ShowName);
            string numInfo = string.Empty;
            numInfo += m_ItemNeedData.NeedNum;
            // NeedNum 5 gives "5/5"; 0 or less gives the bare number, for example "0".
            if (m_ItemNeedData.NeedNum>0)
            {
                numInfo += "/"+m_ItemNeedData.NeedNum;
            }
            m_CellLogic.SetCount(numInfo, IsShowCount);
        }

    }
    #endregion


    #region 事件
    private void Awake()
    {
        btnOpenItemInfo = this.transform.Find("ButtonOpenItemInfo").GetComponent<Button>();
        // The cell logic exists only from here on, so both data setters rely on Awake having run.
        m_CellLogic = new BaseItemCell();
        m_CellLogic.Init(transform);
       btnOpenItemInfo.onClick.AddListener(OpenItemInfo);
    }

    /// <summary>
    /// 尝试打开物品信息界面
    /// </summary>
    private void OpenItemInfo()
    {
        if (OpenItemInfoCallBack !=null)
        {
            GlobalMethod.PlayUISound("ui_3", "ui");
            OpenItemInfoCallBack(m_ItemNeedData.GoodsID);
        }
    } 
    #endregion


   

    #region 逻辑处理
    /// <summary>
    /// 赋值数据
    /// </summary>
    private void SetUpItemInfo()
    {
        if(m_ItemNeedData!=null && m_ItemNeedData.GoodsNode!=null)
        {
            m_CellLogic.SetIcon( "goods",m_ItemNeedData.GoodsNode.IconCode);
            m_CellLogic.SetName(GameGlobal.GetLang(m_ItemNeedData.GoodsNode.Title),ShowName);
            m_CellLogic.SetCount(NeedAndHasNumConcatenation(m_ItemNeedData.NeedNum,m_ItemNeedData.HasNum),IsShowCount);
        }
    }

    /// <summary>
    /// 数量拼接
    /// </summary>
    /// <param name="needNum"></param>
    /// <param name="hasNum"></param>
    /// <returns></returns>
    private string NeedAndHasNumConcatenation(int needNum, int hasNum)
    {
        // The two color tags go to the shared formatter, which decides how the counts and colors
        // are combined.
        return GameGlobal.GetItemNeedAndHasInfo(needNum, hasNum, "<color=white>", "<color=red>");
    }
    #endregion
}
