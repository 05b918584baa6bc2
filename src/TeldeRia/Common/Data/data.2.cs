/*
 * Declares protobuf-net message contracts. Each class is a bag of public fields with a
 * parameterless constructor and holds no logic. Many come in request/response pairs: the request
 * carries a role id and sometimes a target id, and the response echoes those ids with a result
 * code and refreshed state. Several responses nest other contracts declared here, such as the
 * per-entry and per-player records inside the List responses. Wire compatibility depends on the
 * ProtoMember tag numbers, not on field names or declaration order.
 */
using System.Collections.Generic;
using ProtoBuf;
namespace TeldeRia.Common.Data
{
	/// <summary>
	/// All three fields are ints, which protobuf-net writes as varints by default. A small
	/// non-negative value takes one byte, but a negative value such as -1 takes ten.
	/// </summary>
	[ProtoContract]
	public class ChangCampSate
	{
		[ProtoMember(1)]
		public int roleID;
		[ProtoMember(2)]
		public int state;
		[ProtoMember(3)]
		public int nowbattle;
		public ChangCampSate()
		{
		}
	}
	/// <summary>
	/// EquipGoodsData is null on a new instance, and protobuf-net writes nothing for a null member.
	/// </summary>
	[ProtoContract]
	public class ChangeEquipData
	{
		[ProtoMember(1)]
		public int RoleID;
		[ProtoMember(2)]
		public GoodsData EquipGoodsData;
		public ChangeEquipData()
		{
		}
	}
	/// <summary>
	/// The strings start as string.Empty, so a newly built request never holds null text. Tags 8
	/// and 9 are a minLevel/maxLevel pair, and nothing here checks that minLevel is not above
	/// maxLevel.
	/// </summary>
	[ProtoContract]
	public class ChatReqData
	{
		[ProtoMember(1)]
		public int RoleID;
		[ProtoMember(2)]
		public string RoleName = string.Empty;
		[ProtoMember(3)]
		public int Status;
		[ProtoMember(4)]
		public string ToRoleName = string.Empty;
		[ProtoMember(5)]
		public int ChatIndex;
		[ProtoMember(6)]
		public string TextMsg = string.Empty;
		[ProtoMember(7)]
		public int ChatType;
		[ProtoMember(8)]
		public int minLevel;
		[ProtoMember(9)]
		public int maxLevel;
		public ChatReqData()
		{
		}
	}
	/// <summary>
	/// Tags 1 to 7 match ChatReqData in name and type. The sender details start at tag 8, so new
	/// fields must take numbers after 12, not reuse the shared ones.
	/// </summary>
	[ProtoContract]
	public class ChatResData
	{
		[ProtoMember(1)]
		public int RoleID;
		[ProtoMember(2)]
		public string RoleName = string.Empty;
		[ProtoMember(3)]
		public int Status;
		[ProtoMember(4)]
		public string ToRoleName = string.Empty;
		[ProtoMember(5)]
		public int ChatIndex;
		[ProtoMember(6)]
		public string TextMsg = string.Empty;
		[ProtoMember(7)]
		public int ChatType;
		[ProtoMember(8)]
		public int Occupation;
		[ProtoMember(9)]
		public int Level;
		/// <summary>
		/// Time is the only 64-bit field in this class, so narrowing it to int when copying would
		/// lose its high bits.
		/// </summary>
		[ProtoMember(10)]
		public long Time;
		[ProtoMember(11)]
		public int RoleSex;
		[ProtoMember(12)]
		public int ServerId;
		public ChatResData()
		{
		}
	}
	/// <summary>
	/// StartTime and EndTime are longs, and nothing in the contract enforces StartTime &lt;=
	/// EndTime.
	/// </summary>
	[ProtoContract]
	public class CheckGoldData
	{
		[ProtoMember(1)]
		public int CheckGold;
		[ProtoMember(2)]
		public long StartTime;
		[ProtoMember(3)]
		public long EndTime;
		[ProtoMember(4)]
		public int id;
		[ProtoMember(5)]
		public int getsign;
		public CheckGoldData()
		{
		}
	}
	/// <summary>
	/// GoldMarket has no initializer and is null on a new instance, so a response carrying only ret
	/// has no market data.
	/// </summary>
	[ProtoContract]
	public class ClientGoldMarket
	{
		[ProtoMember(1)]
		public int ret;
		[ProtoMember(2)]
		public GoldMarketData GoldMarket;
		public ClientGoldMarket()
		{
		}
	}
	[ProtoContract]
	public class ClientLineData
	{
		[ProtoMember(1)]
		public int LineId;
		[ProtoMember(2)]
		public int RoleNum;
		[ProtoMember(3)]
		public int State;
		public ClientLineData()
		{
		}
	}
	/// <summary>
	/// Neither member is initialized. A sender must allocate HotDJPointDataList before adding to
	/// it, and a reader must null-check it, because protobuf-net leaves an absent list at its
	/// constructed value.
	/// </summary>
	[ProtoContract]
	public class DJPointsData
	{
		[ProtoMember(1)]
		public DJPointData SelfDJPointData;
		[ProtoMember(2)]
		public List<DJPointData> HotDJPointDataList;
		public DJPointsData()
		{
		}
	}
	[ProtoContract]
	public class DJRoleInfoData
	{
		[ProtoMember(1)]
		public int RoleID;
		[ProtoMember(2)]
		public string RoleName = string.Empty;
		[ProtoMember(3)]
		public int Level;
		[ProtoMember(4)]
		public int Occupation;
		[ProtoMember(5)]
		public int OnlineState;
		public DJRoleInfoData()
		{
		}
	}
	/// <summary>
	/// Unlike DJRoleInfoData, RoleName here has no initializer and starts null.
	/// </summary>
	[ProtoContract]
	public class DJRoomRoleData
	{
		[ProtoMember(1)]
		public int RoleID;
		[ProtoMember(2)]
		public string RoleName;
		[ProtoMember(3)]
		public int Level;
		[ProtoMember(4)]
		public int DJPoint;
		[ProtoMember(5)]
		public int DJTotal;
		[ProtoMember(6)]
		public int DJWincnt;
		public DJRoomRoleData()
		{
		}
	}
	[ProtoContract]
	public class DJRoomRolePoint
	{
		[ProtoMember(1)]
		public int RoleID;
		/// <summary>
		/// RoleName starts null, as in DJRoomRoleData.
		/// </summary>
		[ProtoMember(2)]
		public string RoleName;
		[ProtoMember(3)]
		public int FightPoint;
		public DJRoomRolePoint()
		{
		}
	}
	/// <summary>
	/// RolePoints is not allocated, so an empty room list and a missing one look the same to a
	/// reader: both null.
	/// </summary>
	[ProtoContract]
	public class DJRoomRolesPoint
	{
		[ProtoMember(1)]
		public int RoomID;
		[ProtoMember(2)]
		public string RoomName = string.Empty;
		[ProtoMember(3)]
		public List<DJRoomRolePoint> RolePoints;
		public DJRoomRolesPoint()
		{
		}
	}
	[ProtoContract]
	public class DailyJingMaiData
	{
		/// <summary>
		/// JmTime is a string rather than a long, so any date or time comparison needs parsing
		/// outside this class.
		/// </summary>
		[ProtoMember(1)]
		public string JmTime = string.Empty;
		[ProtoMember(2)]
		public int JmNum;
		public DailyJingMaiData()
		{
		}
	}
	/// <summary>
	/// costReward is an opaque string, and this class never parses it. Tags 4 and 5 have no
	/// counterpart in DiamondConsumeData, which otherwise shares tags 1 to 3.
	/// </summary>
	[ProtoContract]
	public class DailyRechargeData
	{
		[ProtoMember(1)]
		public int id;
		[ProtoMember(2)]
		public int costNum;
		[ProtoMember(3)]
		public string costReward = string.Empty;
		[ProtoMember(4)]
		public int LanguageRechargeType;
		[ProtoMember(5)]
		public string CurrencySymbol = string.Empty;
		public DailyRechargeData()
		{
		}
	}
	[ProtoContract]
	public class DailyRechargeRewardData
	{
		[ProtoMember(1)]
		public int id;
		[ProtoMember(2)]
		public long ticks;
		public DailyRechargeRewardData()
		{
		}
	}
	[ProtoContract]
	public class PlayerDailyRechargeData
	{
		[ProtoMember(1)]
		public int diamondNum;
		[ProtoMember(2)]
		public long ticks;
		public PlayerDailyRechargeData()
		{
		}
	}
	[ProtoContract]
	public class DailyRechargeMainInfoReqData
	{
		[ProtoMember(1)]
		public int roleId;
		public DailyRechargeMainInfoReqData()
		{
		}
	}
	/// <summary>
	/// Tags 1 to 5 have the same numbers and types as the first five in DailyRechargeListResData,
	/// so both responses carry the same header fields.
	/// </summary>
	[ProtoContract]
	public class DailyRechargeMainInfoResData
	{
		[ProtoMember(1)]
		public int roleId;
		[ProtoMember(2)]
		public string title = string.Empty;
		[ProtoMember(3)]
		public string describe = string.Empty;
		[ProtoMember(4)]
		public string beginDate = string.Empty;
		[ProtoMember(5)]
		public string endDate = string.Empty;
		public DailyRechargeMainInfoResData()
		{
		}
	}
	[ProtoContract]
	public class DailyRechargeListReqData
	{
		[ProtoMember(1)]
		public int roleId;
		public DailyRechargeListReqData()
		{
		}
	}
	[ProtoContract]
	public class DailyRechargeListResData
	{
		[ProtoMember(1)]
		public int roleId;
		[ProtoMember(2)]
		public string title = string.Empty;
		[ProtoMember(3)]
		public string describe = string.Empty;
		[ProtoMember(4)]
		public string beginDate = string.Empty;
		[ProtoMember(5)]
		public string endDate = string.Empty;
		/// <summary>
		/// Both lists at tags 6 and 7 start null, unlike the player record at tag 8.
		/// </summary>
		[ProtoMember(6)]
		public List<DailyRechargeData> dailyRechargeList;
		[ProtoMember(7)]
		public List<DailyRechargeRewardData> playerRewardList;
		[ProtoMember(8)]
		public PlayerDailyRechargeData playerDailyRechargeInfo = new PlayerDailyRechargeData();
		[ProtoMember(9)]
		public int chargeRate;
		public DailyRechargeListResData()
		{
		}
	}
	[ProtoContract]
	public class DailyRechargeGetRewardReqData
	{
		[ProtoMember(1)]
		public int roleId;
		[ProtoMember(2)]
		public int id;
		public DailyRechargeGetRewardReqData()
		{
		}
	}
	/// <summary>
	/// Echoes roleId and id from DailyRechargeGetRewardReqData and adds result. It carries the
	/// updated reward list and player record at tags 4 and 5.
	/// </summary>
	[ProtoContract]
	public class DailyRechargeGetRewardResData
	{
		[ProtoMember(1)]
		public int roleId;
		[ProtoMember(2)]
		public int id;
		[ProtoMember(3)]
		public int result;
		[ProtoMember(4)]
		public List<DailyRechargeRewardData> playerRewardList;
		[ProtoMember(5)]
		public PlayerDailyRechargeData playerDailyRechargeInfo = new PlayerDailyRechargeData();
		public DailyRechargeGetRewardResData()
		{
		}
	}
	[ProtoContract]
	public class DailySignData
	{
		[ProtoMember(1)]
		public int CurMonth;
		[ProtoMember(2)]
		public int CurDay;
		[ProtoMember(3)]
		public string AwardInfo;
		[ProtoMember(4)]
		public int TwoCurDay;
		[ProtoMember(5)]
		public int SignInfo;
		/// <summary>
		/// Each assignment gives the same value as the field default except AwardInfo, which
		/// becomes string.Empty instead of null. Any new member must be set here or it falls back
		/// to its default.
		/// </summary>
		public DailySignData()
		{
			this.CurMonth = 0;
			this.CurDay = 0;
			this.AwardInfo = string.Empty;
			this.TwoCurDay = 0;
			this.SignInfo = 0;
		}
	}
	[ProtoContract]
	public class DailyTaskClientData
	{
		[ProtoMember(1)]
		public int Ret;
		/// <summary>
		/// data is null on a new instance, so a response sent with only Ret reaches the reader with
		/// data still null.
		/// </summary>
		[ProtoMember(2)]
		public List<DailyTaskViewData> data;
		public DailyTaskClientData()
		{
		}
	}
	/// <summary>
	/// RecNum, FinishNum, MaxNum and MaxHuanNum are independent ints. Nothing here caps FinishNum
	/// at MaxNum.
	/// </summary>
	[ProtoContract]
	public class DailyTaskViewData
	{
		[ProtoMember(1)]
		public int TaskType;
		[ProtoMember(2)]
		public int HuanID;
		[ProtoMember(3)]
		public int RecNum;
		[ProtoMember(4)]
		public int FinishNum;
		[ProtoMember(5)]
		public int MaxNum;
		[ProtoMember(6)]
		public int MaxHuanNum;
		public DailyTaskViewData()
		{
		}
	}
	[ProtoContract]
	public class DayGiftPackData
	{
		[ProtoMember(1)]
		public int Level;
		[ProtoMember(2)]
		public int CfgID;
		[ProtoMember(3)]
		public int DayID;
		[ProtoMember(4)]
		public int IsBuy;
		public DayGiftPackData()
		{
		}
	}
	/// <summary>
	/// Matches DailyRechargeData tags 1 to 3 in name and type, without the language and currency
	/// fields.
	/// </summary>
	[ProtoContract]
	public class DiamondConsumeData
	{
		[ProtoMember(1)]
		public int id;
		[ProtoMember(2)]
		public int costNum;
		[ProtoMember(3)]
		public string costReward = string.Empty;
		public DiamondConsumeData()
		{
		}
	}
	[ProtoContract]
	public class DiamondConsumeRewardData
	{
		[ProtoMember(1)]
		public int id;
		[ProtoMember(2)]
		public long ticks;
		public DiamondConsumeRewardData()
		{
		}
	}
	[ProtoContract]
	public class PlayerDiamondConsumeData
	{
		[ProtoMember(1)]
		public int diamondNum;
		[ProtoMember(2)]
		public long ticks;
		public PlayerDiamondConsumeData()
		{
		}
	}
	[ProtoContract]
	public class DiamondConsumeListReqData
	{
		[ProtoMember(1)]
		public int roleId;
		public DiamondConsumeListReqData()
		{
		}
	}
	/// <summary>
	/// Same layout as DailyRechargeListResData up to tag 8, with the diamond-consume records in
	/// place of the recharge ones. There is no chargeRate at tag 9.
	/// </summary>
	[ProtoContract]
	public class DiamondConsumeListResData
	{
		[ProtoMember(1)]
		public int roleId;
		[ProtoMember(2)]
		public string title = string.Empty;
		[ProtoMember(3)]
		public string describe = string.Empty;
		[ProtoMember(4)]
		public string beginDate = string.Empty;
		[ProtoMember(5)]
		public string endDate = string.Empty;
		[ProtoMember(6)]
		public List<DiamondConsumeData> diamondConsumeList;
		[ProtoMember(7)]
		public List<DiamondConsumeRewardData> playerRewardList;
		[ProtoMember(8)]
		public PlayerDiamondConsumeData playerDiamondConsumeInfo = new PlayerDiamondConsumeData();
		public DiamondConsumeListResData()
		{
		}
	}
	[ProtoContract]
	public class DiamondConsumeGetRewardReqData
	{
		[ProtoMember(1)]
		public int roleId;
		[ProtoMember(2)]
		public int id;
		public DiamondConsumeGetRewardReqData()
		{
		}
	}
	/// <summary>
	/// Mirrors DailyRechargeGetRewardResData tag for tag, with the diamond-consume reward and
	/// player types.
	/// </summary>
	[ProtoContract]
	public class DiamondConsumeGetRewardResData
	{
		[ProtoMember(1)]
		public int roleId;
		[ProtoMember(2)]
		public int id;
		[ProtoMember(3)]
		public int result;
		[ProtoMember(4)]
		public List<DiamondConsumeRewardData> playerRewardList;
		[ProtoMember(5)]
		public PlayerDiamondConsumeData playerDiamondConsumeInfo = new PlayerDiamondConsumeData();
		public DiamondConsumeGetRewardResData()
		{
		}
	}
	[ProtoContract]
	public class DiamondConsumeMainInfoReqData
	{
		[ProtoMember(1)]
		public int roleId;
		public DiamondConsumeMainInfoReqData()
		{
		}
	}
	[ProtoContract]
	public class DiamondConsumeMainInfoResData
	{
		[ProtoMember(1)]
		public int roleId;
		[ProtoMember(2)]
		public string title = string.Empty;
		[ProtoMember(3)]
		public string describe = string.Empty;
		[ProtoMember(4)]
		public string beginDate = string.Empty;
		[ProtoMember(5)]
		public string endDate = string.Empty;
		public DiamondConsumeMainInfoResData()
		{
		}
	}
	[ProtoContract]
	public class DiamondMarketData
	{
		[ProtoMember(1)]
		public int goodsID;
		[ProtoMember(2)]
		public int price;
		[ProtoMember(3)]
		public int buyNum;
		[ProtoMember(4)]
		public int surplus;
		/// <summary>
		/// floatingRate is a double, which protobuf encodes as a fixed eight-byte value rather than
		/// a varint.
		/// </summary>
		[ProtoMember(5)]
		public double floatingRate;
		[ProtoMember(6)]
		public int goodsType;
		public DiamondMarketData()
		{
		}
	}
	/// <summary>
	/// The list is allocated in its initializer, unlike the other lists in these contracts, so
	/// callers can add to it straight away.
	/// </summary>
	[ProtoContract]
	public class DiamondMarketSaveClientData
	{
		[ProtoMember(1)]
		public int ret;
		[ProtoMember(2)]
		public List<DiamondMarketData> diamondMarketData = new List<DiamondMarketData>();
		public DiamondMarketSaveClientData()
		{
		}
	}
	[ProtoContract]
	public class DiamondPrizeInfoReqData
	{
		[ProtoMember(1)]
		public int roleID;
		[ProtoMember(2)]
		public long goodsUid;
		public DiamondPrizeInfoReqData()
		{
		}
	}
	/// <summary>
	/// Has the same tags and types as DiamondPrizeObtainResData. Both lists at tags 3 and 7 start
	/// null.
	/// </summary>
	[ProtoContract]
	public class DiamondPrizeInfoResData
	{
		[ProtoMember(1)]
		public long goodsUid;
		[ProtoMember(2)]
		public int result;
		[ProtoMember(3)]
		public List<int> obtainPrizeList;
		[ProtoMember(4)]
		public int loginDayNum;
		[ProtoMember(5)]
		public int ActiveValue;
		[ProtoMember(6)]
		public int State;
		[ProtoMember(7)]
		public List<int> qualificationList;
		public DiamondPrizeInfoResData()
		{
		}
	}
	/// <summary>
	/// dayNumId picks the entry to claim, while roleID and goodsUid match the fields of
	/// DiamondPrizeInfoReqData.
	/// </summary>
	[ProtoContract]
	public class DiamondPrizeObtainReqData
	{
		[ProtoMember(1)]
		public int roleID;
		[ProtoMember(2)]
		public long goodsUid;
		[ProtoMember(3)]
		public int dayNumId;
		public DiamondPrizeObtainReqData()
		{
		}
	}
	/// <summary>
	/// Returns the same state block as DiamondPrizeInfoResData, so one handler can refresh the view
	/// from either response.
	/// </summary>
	[ProtoContract]
	public class DiamondPrizeObtainResData
	{
		[ProtoMember(1)]
		public long goodsUid;
		[ProtoMember(2)]
		public int result;
		[ProtoMember(3)]
		public List<int> obtainPrizeList;
		[ProtoMember(4)]
		public int loginDayNum;
		[ProtoMember(5)]
		public int ActiveValue;
		[ProtoMember(6)]
		public int State;
		[ProtoMember(7)]
		public List<int> qualificationList;
		public DiamondPrizeObtainResData()
		{
		}
	}
	/// <summary>
	/// goodsUid is a long, like the other goodsUid fields, so it must not be narrowed to the int
	/// used for roleID.
	/// </summary>
	[ProtoContract]
	public class DestoryItemReqData
	{
		[ProtoMember(1)]
		public int roleID;
		[ProtoMember(2)]
		public long goodsUid;
		public DestoryItemReqData()
		{
		}
	}
	/// <summary>
	/// Echoes both request fields back with the same tags and adds no result code.
	/// </summary>
	[ProtoContract]
	public class DestoryItemResData
	{
		[ProtoMember(1)]
		public int roleID;
		[ProtoMember(2)]
		public long goodsUid;
		public DestoryItemResData()
		{
		}
	}
}
