/*
 * Declares protobuf-net message contracts for a question-and-answer flow: answer choices, question
 * info, finish results with a list of award entries, per-question settlement, and an exchange
 * record. Each field's ProtoMember number is its wire tag, and that number, not the declaration
 * order, identifies the field on the wire. In several classes the tags appear out of declaration
 * order.
 */
namespace TeldeRia.Common.Data
{
    using ProtoBuf;
    using System.Collections.Generic;

    [ProtoContract]
    public class AnswerInfo
    {
        /// <summary>
        /// Renumbering a tag, or giving two members the same tag, changes how data written under
        /// the old numbers is read.
        /// </summary>
        [ProtoMember(3)]
        public string AnswerTitle = string.Empty;
        [ProtoMember(1)]
        public int SelectNum = 0;
        [ProtoMember(2)]
        public int IsTrue = 0;
    }

    [ProtoContract]
    public class AnswerQuestInfo
    {
        [ProtoMember(5)]
        public string QuestTitle = string.Empty;
        [ProtoMember(2)]
        public int SurpTime = 0;
        /// <summary>
        /// IsMath has the highest tag, 10, even though it is declared third; reordering the
        /// declarations leaves the wire format unchanged.
        /// </summary>
        [ProtoMember(10)]
        public int IsMath = 0;
        [ProtoMember(1)]
        public int QuestionNum = 0;
        [ProtoMember(3)]
        public int TotalTime = 0;
        [ProtoMember(4)]
        public int QuestType = 0;
        [ProtoMember(6)]
        public string Answer1 = string.Empty;
        [ProtoMember(7)]
        public string Answer2 = string.Empty;
        [ProtoMember(8)]
        public string Answer3 = string.Empty;
        [ProtoMember(9)]
        public string Answer4 = string.Empty;
    }

    [ProtoContract]
    public class FinishRedAnswer
    {
        [ProtoMember(3)]
        public int RedPackMoney = 0;
        [ProtoMember(1)]
        public int Clearance = 0;
        [ProtoMember(2)]
        public int QuestTrueNum = 0;
        [ProtoMember(4)]
        public int ClearanceNum = 0;
        /// <summary>
        /// MemberList has no initializer, so it is null unless it is assigned or filled during
        /// deserialization; readers should check it before iterating.
        /// </summary>
        [ProtoMember(5)]
        public List<RedAwardInfo> MemberList;
    }

    [ProtoContract]
    public class QuestionMoneyData
    {
        [ProtoMember(2)]
        public int itemId = 0;
        [ProtoMember(5)]
        public string contactWay = string.Empty;
        /// <summary>
        /// ExchangeTicks is the only 64-bit field in these contracts, and its tag 12 sits between
        /// 11 and 13 in the sequence.
        /// </summary>
        [ProtoMember(12)]
        public long ExchangeTicks = 0L;
        [ProtoMember(1)]
        public int roleId = 0;
        [ProtoMember(3)]
        public string realName = string.Empty;
        [ProtoMember(8)]
        public int maxExchangeNum = 0;
        [ProtoMember(9)]
        public int ExchangeState = 0;
        [ProtoMember(10)]
        public int Delaydays = 0;
        [ProtoMember(11)]
        public int ExchangeMoney = 0;
        [ProtoMember(4)]
        public string idCard = string.Empty;
        [ProtoMember(13)]
        public int ExchangeDiamond = 0;
        [ProtoMember(7)]
        public string address = string.Empty;
        [ProtoMember(6)]
        public string alipayId = string.Empty;
    }

    [ProtoContract]
    public class RedAwardInfo
    {
        [ProtoMember(5)]
        public int RedPackMoney = 0;
        [ProtoMember(2)]
        public int RoleSex = 0;
        [ProtoMember(4)]
        public int Level = 0;
        [ProtoMember(3)]
        public int Occupation = 0;
        [ProtoMember(1)]
        public string RoleName = string.Empty;
    }

    [ProtoContract]
    public class SettleRedAnswer
    {
        [ProtoMember(2)]
        public int Time = 0;
        [ProtoMember(9)]
        public int ReleveNum = 0;
        [ProtoMember(1)]
        public string QuestTitle = string.Empty;
        [ProtoMember(4)]
        public int TotalPeople = 0;
        [ProtoMember(3)]
        public int TotalTime = 0;
        [ProtoMember(5)]
        public int QuestType = 0;
        /// <summary>
        /// AnswerList, like MemberList, starts out null and holds AnswerInfo entries once they are
        /// filled in.
        /// </summary>
        [ProtoMember(6)]
        public List<AnswerInfo> AnswerList;
        [ProtoMember(7)]
        public int QuestNum = 0;
        [ProtoMember(8)]
        public int IsAnswerTrue = 0;
    }
}
