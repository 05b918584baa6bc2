/*
 * Holds nine values of an activity row, three strings and six ints. SetNode fills them from a
 * ConfigPublicItem, and GetDataFromXelement fills them from an XElement.
 */
using System;
using System.Xml.Linq;
using TeldeRia.Common.Data;

[Serializable]
public struct GuidActivity
{
    public int id;

    public string iconid;

    public string activityname;

    public string activitydes;

    public int activityevent;

    public int activityeventnum;

    public int MapCode;

    public int buttontype;

    public int needLevel;


		/// <summary>
		/// Attribute names are spelled as in the XML ("Iconid", "Needlevel", "Buttontype"), not as
		/// the fields; XML names are case-sensitive, so they must match the file exactly.
		/// </summary>
		public void SetNode(ConfigPublicItem configPublicItem)
		{
		id=configPublicItem.GetAttributeValue<int>("ID");
		// String fields here use GetAttributeValue<string>, where the other row types use the
		// item's indexer.
		iconid=configPublicItem.GetAttributeValue<string>("Iconid");
		activityname=configPublicItem.GetAttributeValue<string>("Activityname");
		activitydes=configPublicItem.GetAttributeValue<string>("Activitydes");
		activityevent=configPublicItem.GetAttributeValue<int>("Activityevent");
		activityeventnum=configPublicItem.GetAttributeValue<int>("Activityeventnum");
		MapCode=configPublicItem.GetAttributeValue<int>("MapCode");
		buttontype=configPublicItem.GetAttributeValue<int>("Buttontype");
		needLevel=configPublicItem.GetAttributeValue<int>("Needlevel");
		}

			/// <summary>
			/// 解析某个节点的数据
			/// </summary>
			/// <param name="x">目标XML节点</param>
			/// <returns></returns>
			public GuidActivity GetDataFromXelement(XElement x)
			{
			id=GameGlobal.GetXElementAttributeInt(x,"ID", -1, false );
			iconid=GameGlobal.GetXElementAttributeStr(x,"Iconid",string.Empty , false );
			activityname=GameGlobal.GetXElementAttributeStr(x,"Activityname",string.Empty , false );
			activitydes=GameGlobal.GetXElementAttributeStr(x,"Activitydes",string.Empty , false );
			activityevent=GameGlobal.GetXElementAttributeInt(x,"Activityevent", -1, false );
			activityeventnum=GameGlobal.GetXElementAttributeInt(x,"Activityeventnum", -1, false );
			MapCode=GameGlobal.GetXElementAttributeInt(x,"MapCode", -1, false );
			buttontype=GameGlobal.GetXElementAttributeInt(x,"Buttontype", -1, false );
			needLevel=GameGlobal.GetXElementAttributeInt(x,"Needlevel", -1, false );
			// As a struct method, it sets the fields of the variable it was called on and returns
			// a copy.
			return this;
			}

}
