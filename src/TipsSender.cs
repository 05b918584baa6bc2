/// <summary>
/// 消息显示ID
/// </summary>
public enum TipsSender
{
    /// <summary>
    /// The values are implicit and start at Pack = 0, so inserting an entry renumbers every entry
    /// after it.
    /// </summary>
    Pack,
    GetMoreClothes,
    Body,
    RightWarehouse,//右侧（侠义大礼包）
    LeftWarehouse, //左侧（VIP仓库）
    SysGifts,
    TradeBank,//元宝交易托管
    ShouChong,//首充Toggle
    CommonNoBtn,//通用的没有确定取消按钮的界面。
    QuickEquip,
    ShowWelfare,
    Submit,
    ChatDisplay,
	OtherBody,//查看别人的信息
    SoloAward,
    GemValue,
    SmithyGemState,
    SmithyGemUp,
    Lucky,
    BaseDes,
    Pet,
    Recycle,
    SmallBookBox,
    SmallBookBoxRight,
    DealSelect,
    FabaoNoButton,		//用于没有确定和取消按钮时的窗口
    FabaoUpgradeCost,	//法宝升阶 显示所用时间
    Engaged,			//订婚系统
}
