/*
 * Protobuf contracts for fabao refine, decompose, compose and set-attribute replacement messages.
 * A refine request names the item and the items consumed, and the reply returns a result code with
 * the updated GoodsData. Set replacement sends the slot, set ID, effect and original attribute
 * IDs, and the reply lists original/result attribute ID pairs.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
	/// <summary>
	/// 法宝洗练
	/// </summary>
	[ProtoContract]
	public class FabaoRefineData
	{
		[ProtoMember(1)]
		public int RoleId = 0;

		[ProtoMember(2)]
		public long OriginItemId = 0;

		/// <summary>
		/// Defaults to null, so a request sent without cost items arrives with a null list rather
		/// than an empty one.
		/// </summary>
		[ProtoMember(3)]
		public List<long> CostItemList = null;
	}

	[ProtoContract]
	public class FabaoRefineDataRet
	{
		[ProtoMember(1)]
		public int RoleId = 0;

		[ProtoMember(2)]
		public int Result = 0;

		[ProtoMember(3)]
		public GoodsData goodsData = new GoodsData();
	}

	[ProtoContract]
	public class FabaoDecomposeData
	{
		[ProtoMember(1)]
		public int RoleId = 0;

		[ProtoMember(2)]
		public long OriginItemId = 0;
	}


	[ProtoContract]
	public class FabaoComposeData
	{
		[ProtoMember(1)]
		public int RoleId = 0;

		/// <summary>
		/// Compose uses int item IDs, whereas refine and decompose use long.
		/// </summary>
		[ProtoMember(2)]
		public int OriginItemId = 0;

		[ProtoMember(3)]
		public int TargetItemId = 0;
	}

	[ProtoContract]
	public class FabaoSetInfoData
	{
		[ProtoMember(1)]
		public int FabaoSetId = 0;

		[ProtoMember(2)]
		public int FabaoRefineLevel = 0;
	}

	[ProtoContract]
	public class FabaoSetReplaceListData
	{
		[ProtoMember(1)]
		public int RoleId = 0;

		/// <summary>
		/// Each entry pairs a set ID with its refine level.
		/// </summary>
		[ProtoMember(2)]
		public List<FabaoSetInfoData> SetInfoList = new List<FabaoSetInfoData>();
	}

	[ProtoContract]
	public class FabaoSetReplacePropData
	{
		[ProtoMember(1)]
		public int RoleId = 0;

		[ProtoMember(2)]
		public int fabaoEquipIndex = 0;

		[ProtoMember(3)]
		public int fabaoSetId = 0;

		[ProtoMember(4)]
		public int OriginEffectId = 0;

		[ProtoMember(5)]
		public List<int> OriginAttrIdList = null;

		/// <summary>
		/// Starts as an empty string, not null.
		/// </summary>
		[ProtoMember(6)]
		public string AllAttrIdString = string.Empty;

	}

	[ProtoContract]
	public class FabaoSetClearReplacePropData
	{
		[ProtoMember(1)]
		public int RoleId = 0;

		[ProtoMember(2)]
		public int fabaoEquipIndex = 0;

		[ProtoMember(3)]
		public int fabaoSetId = 0;
	}

	[ProtoContract]
	public class FabaoSetResultData
	{
		[ProtoMember(1)]
		public int OriginAttrId = 0;

		[ProtoMember(2)]
		public int ResultAttrId = 0;
	}

	[ProtoContract]
	public class FabaoSetReplacePropResultData
	{

		[ProtoMember(1)]
		public int RoleId = 0;

		[ProtoMember(2)]
		public int fabaoEquipIndex = 0;

		[ProtoMember(3)]
		public int fabaoSetId = 0;

		[ProtoMember(4)]
		public int OriginEffectId = 0;

		/// <summary>
		/// result uses tag 6 and the list below uses tag 5, so the tags, not the field order, fix
		/// the wire layout.
		/// </summary>
		[ProtoMember(6)]
		public int result = 0;

		[ProtoMember(5)]
		public List<FabaoSetResultData> FabaoResultList = new List<FabaoSetResultData>();

	}
}
