/*
 * Clicking the icon opens a tips popup for the goods data set through SetEqupTipData, tagged with
 * the QuickEquip sender; if no data has been set, it logs an error and opens nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using TeldeRia.Common.Data;

/// <summary>
/// 点击icon弹出小提示
/// </summary>
public class QuickEquipIconClick : MonoBehaviour, IPointerClickHandler
{
    GoodsData _goodData;

    public GoodsData SetEqupTipData
    {
        set{ _goodData = value;}
        get{ return _goodData; }
    }

    public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (_goodData == null)
        {
            NKDebugTool.LogError("错误的商品数据！！！");
            return;
        }
        UISystem.Push(new TipsContext(new TipsData(_goodData, TipsSender.QuickEquip)));
    }
}
