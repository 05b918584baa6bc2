using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
	#region 科举系统
	/// <summary>
	/// 返回省试信息
	/// </summary>
	[ProtoContract]
	public class ExamProvincialData
	{
		/// <summary>
		/// 当前结果      0 无 1 还有, 2 全对, 3 对3道, 4对2道, 5 对1道, 6不够资格
		/// </summary>
		[ProtoMember(1)]
		public int Result;
		/// <summary>
		/// 题目列表
		/// </summary>
		[ProtoMember(2)]
		public List<int> QuestionList;
		/// <summary>
		/// 答题次数
		/// </summary>
		[ProtoMember(3)]
		public int CurIndex;
		/// <summary>
		/// 今日总答对数量
		/// </summary>
		[ProtoMember(4)]
		public int TotalRightCount;
		/// <summary>
		/// 剩余答题时间 (n秒)
		/// </summary>
		[ProtoMember(5)]
		public int LeftTime;
		/// <summary>
		/// 当前会试状态  0:第1次会试 1:第1次殿试 2:第2次会试 3:第2次殿试
		/// </summary>

		[ProtoMember(6)]
		public int CurrentNum;

		/// <summary>
		/// Tag 7 follows the documented fields; add new fields on higher tags so older messages
		/// still read.
		/// </summary>
		[ProtoMember(7)]
		public int GetReward;
	}
	/// <summary>
	/// 国试题目信息
	/// </summary>
	[ProtoContract]
	public class ExamNationalData
	{
		/// <summary>
		/// 考试结果  0: 成功 1:参加回馈国试 2：身上无回馈元神(回馈国试，已经进入会试状态下，没有回馈之魂)
		/// </summary>
		[ProtoMember(1)]
		public int Result;

		/// <summary>
		/// 种族  0: 破剑狂徒 1: 霸刀圣使 2：诸魂殿人
		/// </summary>
		[ProtoMember(2)]
		public int QuestionType;

		/// <summary>
		/// Left null when no questions are sent; an empty list also arrives as null.
		/// </summary>
		[ProtoMember(3)]
		public List<int> QuestionList;
		/// <summary>
		/// 总答题数
		/// </summary>
		[ProtoMember(4)]
		public int CurIndex;
		/// <summary>
		/// 玩家积分
		/// </summary>
		[ProtoMember(5)]
		public int Score;
		/// <summary>
		/// 剩余时间
		/// </summary>
		[ProtoMember(6)]
		public int LeftTime;
		/// <summary>
		/// 国试进度
		/// </summary>
		[ProtoMember(7)]
		public int AnswerTime;
		/// <summary>
		/// 玩家积分排行
		/// </summary>
		[ProtoMember(8)]
		public List<AnswerPlayerData> PlayerScoreList;
	}
	/// <summary>
	/// 国试答题返回
	/// </summary>
	[ProtoContract]
	public class ExamNationalAnswerData
	{
		/// <summary>
		/// 种族    0: 破剑狂徒 1: 霸刀圣使 2：诸魂殿人
		/// </summary>
		[ProtoMember(1)]
		public int QuestionType;

		[ProtoMember(2)]
		public int QuestionID;
		/// <summary>
		/// 正确答案
		/// </summary>
		[ProtoMember(3)]
		public int RightAnswer;
		[ProtoMember(4)]
		public int Score;
		/// <summary>
		/// 玩家积分
		/// </summary>
		[ProtoMember(5)]
		public List<AnswerPlayerData> PlayerScoreList;
	}
	#endregion
}
