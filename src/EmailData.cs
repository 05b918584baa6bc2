/*
 * Plain mail record with public fields only; its strings start empty rather than null.
 */
using System.Collections.Generic;

public class EmailData
{
	public int EmailID;
	public string Title = string.Empty;
	public string Time = string.Empty;
	public int Type;
	public string From = string.Empty;
	public string NeiRong = string.Empty;
	public bool State;
	/// <summary>
	/// Starts null until assigned, unlike the string fields, so check it before reading.
	/// </summary>
	public List<TeldeRia.Common.Data.MailGoodsData> GoodsIDList;
	//是否领取附件
	public int Hasfetchattachment;
	public int TongQianNum;
	public int YinLiangNum;
	public int YuanBaoNum;
}
