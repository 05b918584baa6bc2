/*
 * Serializable quiz question row with four answer texts and an integer RightAnswer. CopyFrom fills
 * all eight fields from the same-named attributes of one XML element, with ID and RightAnswer as
 * integers and the rest as strings.
 */
using System;
using System.Xml.Linq;
using TeldeRia.Common;
using TeldeRia.Common.Data;


[Serializable]
public class ExaminationsNode 
{
   
	   public int ID;
		   public string Question;
		  public string AnswerA;
		  public string AnswerB;
		  public string AnswerC;
		  public string AnswerD;
		   /// <summary>
		   /// Stored exactly as read. Which of AnswerA to AnswerD it points to is decided outside
		   /// this class.
		   /// </summary>
		   public int RightAnswer;
		    public string wenxintishi;

	#region  拷贝函数
	public void CopyFrom(XElement xml)
	{                   ID = GameGlobal.GetXElementAttributeInt(xml, "ID");
			     Question = GameGlobal.GetXElementAttributeStr(xml,"Question");
			     AnswerA = GameGlobal.GetXElementAttributeStr(xml,"AnswerA");
			     AnswerB = GameGlobal.GetXElementAttributeStr(xml,"AnswerB");
			     AnswerC = GameGlobal.GetXElementAttributeStr(xml,"AnswerC");
			     AnswerD = GameGlobal.GetXElementAttributeStr(xml,"AnswerD");
			     RightAnswer = GameGlobal.GetXElementAttributeInt(xml, "RightAnswer");
			wenxintishi = GameGlobal.GetXElementAttributeStr(xml, "wenxintishi");;
	}
	#endregion
}
