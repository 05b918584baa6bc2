/*
 * Carries what a tips view needs about one item: either goods data or a grid node, plus the sender
 * screen, and with the third constructor another player's role data. Fields a constructor does not
 * set stay null, and m_IsSwallow and m_OverridePos keep false and Vector3.zero unless assigned
 * afterwards.
 */
using UnityEngine;
using TeldeRia.Common.Data;

public class TipsData
{
    /// <summary>
    /// 物品数据
    /// </summary>
    public GoodsData goodData;

    /// <summary>
    /// 物品来源界面
    /// </summary>
    public TipsSender sender;

    /// <summary>
    /// 小面板显示的物品格子
    /// </summary>
    public GoodNode GoodNode;

    /// <summary>
    /// 其它玩家的信息
    /// </summary>
    public RoleDataSelect otherRoleData;

    public bool m_IsSwallow = false;

    public Vector3 m_OverridePos = Vector3.zero;
    

    public TipsData(GoodsData senderGoodInfo, TipsSender pack)
    {
        this.goodData = senderGoodInfo;
        this.sender = pack;
    }

    public TipsData(GoodNode node, TipsSender type)
    {
        this.GoodNode = node;
        this.sender = type;
    }

    public TipsData(GoodsData senderGoodInfo, TipsSender type, RoleDataSelect otherRole)
    {
        this.goodData = senderGoodInfo;
        this.sender = type;
        this.otherRoleData = otherRole;
    }
}
