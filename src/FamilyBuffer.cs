/*
 * Holds one row of family buffer settings, loaded either from a ConfigPublicItem via SetNode or
 * from an XElement via GetDataFromXelement. Both paths read the same thirteen attributes under the
 * same names. BufferId is read as an int array, while BufferLimit and LimitProfession stay as raw
 * strings.
 */
using System;
using System.Xml.Linq;
using TeldeRia.Common.Data;

[Serializable]
public struct FamilyBuffer
{
    public int ID;

    public int SkillID;

    public int Level;

    /// <summary>
    /// Filled from a single attribute: split by GetAttributeValueToArray in SetNode, and by
    /// GetXElementAttributeIntArray with "*" in GetDataFromXelement.
    /// </summary>
    public int[] BufferId;

    public int BufferType;

    public int BuildId;

    public int UnlockLevel;

    public int IsExceed;

    public int ExceedVal;

    public int UpperLimit;

    public string BufferLimit;

    public int AvatarLevel;

    public string LimitProfession;


		/// <summary>
		/// Assigns every field. The order differs from the declarations, with BufferType read late,
		/// but no field depends on another, so reordering is harmless.
		/// </summary>
		public void SetNode(ConfigPublicItem configPublicItem)
		{
		ID=configPublicItem.GetAttributeValue<int>("ID");
		SkillID=configPublicItem.GetAttributeValue<int>("SkillID");
		Level=configPublicItem.GetAttributeValue<int>("Level");
		BufferId=configPublicItem.GetAttributeValueToArray<int>("BufferId");
		BuildId=configPublicItem.GetAttributeValue<int>("BuildId");
		UnlockLevel=configPublicItem.GetAttributeValue<int>("UnlockLevel");
		IsExceed=configPublicItem.GetAttributeValue<int>("IsExceed");
		ExceedVal=configPublicItem.GetAttributeValue<int>("ExceedVal");
		UpperLimit=configPublicItem.GetAttributeValue<int>("UpperLimit");
		BufferLimit=configPublicItem["BufferLimit"];
		BufferType=configPublicItem.GetAttributeValue<int>("BufferType");
		AvatarLevel=configPublicItem.GetAttributeValue<int>("AvatarLevel");
		LimitProfession=configPublicItem["LimitProfession"];
		}

			/// <summary>
			/// 解析某个节点的数据
			/// </summary>
			/// <param name="x">目标XML节点</param>
			/// <returns></returns>
			public FamilyBuffer GetDataFromXelement(XElement x)
			{
			ID=GameGlobal.GetXElementAttributeInt(x,"ID", -1, false );
			SkillID=GameGlobal.GetXElementAttributeInt(x,"SkillID", -1, false );
			Level=GameGlobal.GetXElementAttributeInt(x,"Level", -1, false );
			BufferId=GameGlobal.GetXElementAttributeIntArray(x,"BufferId", "*");
			BuildId=GameGlobal.GetXElementAttributeInt(x,"BuildId", -1, false );
			UnlockLevel=GameGlobal.GetXElementAttributeInt(x,"UnlockLevel", -1, false );
			IsExceed=GameGlobal.GetXElementAttributeInt(x,"IsExceed", -1, false );
			ExceedVal=GameGlobal.GetXElementAttributeInt(x,"ExceedVal", -1, false );
			UpperLimit=GameGlobal.GetXElementAttributeInt(x,"UpperLimit", -1, false );
			BufferLimit=GameGlobal.GetXElementAttributeStr(x,"BufferLimit",string.Empty , false );
			BufferType=GameGlobal.GetXElementAttributeInt(x,"BufferType", -1, false );
			AvatarLevel=GameGlobal.GetXElementAttributeInt(x,"AvatarLevel", -1, false );
			LimitProfession=GameGlobal.GetXElementAttributeStr(x,"LimitProfession",string.Empty , false );
			// Returns a copy of the filled struct; the variable the method was called on is
			// changed as well.
			return this;
			}

}
