/*
 * Serializable quiz row with ID, a question, four answers, an integer RightAnswer and three
 * further text columns. CopyFrom fills all ten fields from the same-named attributes of one XML
 * element, reading ID and RightAnswer as integers.
 */
using System;
using System.Xml.Linq;
using TeldeRia.Common;
using TeldeRia.Common.Data;

[Serializable]
public class WorldAnswerNode 
{
   
	   public int ID;
		  public string Question;
		  public string AnswerA;
		  public string AnswerB;
		  public string AnswerC;
		  public string AnswerD;
		   /// <summary>
		   /// Stored as read. Mapping it to AnswerA through AnswerD happens outside this class.
		   /// </summary>
		   public int RightAnswer;
		  public string LeaderTishi;
		  public string Writers;
		  public string Respondent;

	#region  拷贝函数
	public void CopyFrom(XElement xml)
	{                   ID = GameGlobal.GetXElementAttributeInt(xml, "ID");
			     Question = GameGlobal.GetXElementAttributeStr(xml,"Question");
			     AnswerA = GameGlobal.GetXElementAttributeStr(xml,"AnswerA");
			     AnswerB = GameGlobal.GetXElementAttributeStr(xml,"AnswerB");
			     AnswerC = GameGlobal.GetXElementAttributeStr(xml,"AnswerC");
			     AnswerD = GameGlobal.GetXElementAttributeStr(xml,"AnswerD");
			     RightAnswer = GameGlobal.GetXElementAttributeInt(xml, "RightAnswer");;
			     LeaderTishi = GameGlobal.GetXElementAttributeStr(xml,"LeaderTishi");
			     Writers = GameGlobal.GetXElementAttributeStr(xml,"Writers");
			       Respondent= GameGlobal.GetXElementAttributeStr(xml,"Respondent");
	}
	#endregion
}
