/*
 * Operation ids grouped by number range per feature. An implicit member takes the previous value
 * plus one, so ShouChong is 4001 and Master_ApplyMaster through Master_SubmitTask are 6001 to
 * 6006.
 */
namespace TeldeRia.Common.Enum
{
	public enum SystemOperations
	{
		OpenWarehouse = 60,
		SetLifeCaiFuBoss = 900,
		GoldBoss = 901,
		ExpBoss = 902,
		FindTeamYTL = 997,
		EnterFubenYTL = 998,
		YILTask = 999,
		ZhuanZhiPart = 1000,
		ZhuanShengPart = 1010,
		RiChangTaskPart = 1020,
		ResetFabaoSet1 = 1501,
		ResetFabaoSet2 = 1502,
		BloodCastle = 2000,
		Daimon = 2010,
		ReceiveBaotuTask = 2500,
		BaotuEnterCopy = 2501,
		BaotuSpeechEnd = 2502,
		MoJingDuiHuan = 3000,
		FuLi = 4000,
		ShouChong,
		Master_Recruit = 6000,
		Master_ApplyMaster,
		Master_FindMaster,
		Master_RelieveMaster,
		Master_RelieveStudent,
		Master_TakeTask,
		Master_SubmitTask,
		ReceiveFreightTask = 8001,
		FreighNextOrder,
		SubmitFreightTask,
		NPCRecoverHPOrMP = 9000,
		/// <summary>
		/// Although declared after 9000, the Engaged and Marray groups use the 5000 range, and each
		/// implicit member follows its explicit head; no value here repeats another.
		/// </summary>
		Engaged_Wante = 5000,
		Engaged_Start,
		Engaged_Receive,
		Engaged_Canel = 5010,
		Engaged_Canel_Apply,
		Engaged_Canel_Protocol,
		Engaged_Canel_Side,
		Marray_Start = 5020,
		Marray_Start_Scene,
		Marray_Enter_Scene,
		Marray_Skill = 5030,
		Marray_Skill_Trans,
		Marray_Skill_Relive,
		Engaged_MarrayReward = 5040,
		Marray_Divorce = 5050,
		Marray_Divorce_Protocol,
		Marray_Divorce_Side,
		Wedding_Declaration = 5060,
		Wedding_Start = 5070,
		Wedding_Send_Friend = 5080,
		Wedding_Send_Channel = 5090,
		Task_EnterTaskFuben = 10000,
		Task_EnterFuben,
		/// <summary>
		/// Sworn_Join through Sworn_Dissolve take 3002 to 3006, so the explicit 3007 of
		/// ShenShouFangSheng follows directly.
		/// </summary>
		Sworn_Start = 3001,
		Sworn_Join,
		Sworn_FixCommonTittle,
		Sworn_FixRoleTittle,
		Sworn_GetTitleLevelUP,
		Sworn_Dissolve,
		Ancient_TurnOver = 8100,
		Ancient_Leave = 8101,
		/// <summary>
		/// Luck_RedCrystal, Luck_PurpleCrystal and NPCLaba become 8202 to 8204.
		/// </summary>
		Luck_Equip = 8201,
		Luck_RedCrystal,
		Luck_PurpleCrystal,
		NPCLaba,
		AliveDijing = 9100,
		AliveDijingLeader,
		FightTheDragon = 9201,
		CheckFightDragonTask,
		SpyOtherGuild,
		ShenShouFangSheng = 3007,
		/// <summary>
		/// GoToCallSoul, BuyIn and Thunder become 1112, 1113 and 1114.
		/// </summary>
		PutAnima = 1111,
		GoToCallSoul,
		BuyIn,
		Thunder,
		TransJail = 2100,
		GuildRobber = 9300,
		GuildQuestion,
		EnterMiniBoss = 700001
	}
}
