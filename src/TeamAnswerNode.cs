/*
 * Serializable row holding a leader question, a member question, four shared answers, LeaderTishi
 * and MemberTishi. CopyFrom reads every field from the same-named attribute of one XML element,
 * with only ID as an integer.
 */
using System;
using System.Xml.Linq;
using TeldeRia.Common;
using TeldeRia.Common.Data;


[Serializable]
public class TeamAnswerNode 
{
   public int ID;
    public string LeaderQuestion;
    public string MemberQuestion;
    public string AnswerA;
    public string AnswerB;
    public string AnswerC;
    public string AnswerD;
    public string LeaderTishi;
    public string MemberTishi;
	
	public void CopyFrom(XElement xml)
	{                   
		// The assignments follow a different order from the field declarations, but each read is
		// independent, so the order has no effect.
		ID = GameGlobal.GetXElementAttributeInt(xml, "ID");
        AnswerA = GameGlobal.GetXElementAttributeStr(xml, "AnswerA");
        AnswerB = GameGlobal.GetXElementAttributeStr(xml, "AnswerB");
        AnswerC = GameGlobal.GetXElementAttributeStr(xml, "AnswerC");
        AnswerD = GameGlobal.GetXElementAttributeStr(xml, "AnswerD");
		LeaderQuestion = GameGlobal.GetXElementAttributeStr(xml, "LeaderQuestion");
        MemberQuestion = GameGlobal.GetXElementAttributeStr(xml, "MemberQuestion");
        LeaderTishi = GameGlobal.GetXElementAttributeStr(xml, "LeaderTishi");
        MemberTishi = GameGlobal.GetXElementAttributeStr(xml, "MemberTishi");
	}
}
