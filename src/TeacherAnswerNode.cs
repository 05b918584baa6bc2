/*
 * Serializable row pairing three question texts with four answer texts under an integer ID.
 * CopyFrom fills every field from the same-named attribute of one XML element.
 */
using System;
using System.Xml.Linq;
using TeldeRia.Common;
using TeldeRia.Common.Data;

[Serializable]
public class TeacherAnswerNode 
{
   
	   public int ID;
		   /// <summary>
		   /// The row keeps three separate question columns and, unlike ExaminationsNode and
		   /// WorldAnswerNode, has no field for a right answer.
		   /// </summary>
		   public string YouQuestion;
		  public string MasterQuestion;
		  public string DiscipleQuestion;
		  public string AnswerA;
		  public string AnswerB;
		  public string AnswerC;
		  public string AnswerD;

	#region  拷贝函数
	public void CopyFrom(XElement xml)
	{                   ID = GameGlobal.GetXElementAttributeInt(xml, "ID");
			     YouQuestion = GameGlobal.GetXElementAttributeStr(xml,"YouQuestion");
			     MasterQuestion = GameGlobal.GetXElementAttributeStr(xml,"MasterQuestion");
			     DiscipleQuestion = GameGlobal.GetXElementAttributeStr(xml,"DiscipleQuestion");
			     AnswerA = GameGlobal.GetXElementAttributeStr(xml,"AnswerA");
			     AnswerB = GameGlobal.GetXElementAttributeStr(xml,"AnswerB");
			     AnswerC = GameGlobal.GetXElementAttributeStr(xml,"AnswerC");
			     AnswerD = GameGlobal.GetXElementAttributeStr(xml,"AnswerD");
	}
	#endregion
}
