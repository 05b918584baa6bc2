/*
 * Task goal kinds, each explicitly numbered from None = -1 and Talk = 0 up to TeacherSubmitGood =
 * 58 with no gaps, so reordering lines leaves every value unchanged.
 */
namespace TeldeRia.Common.Enum
{
	public enum TaskTypes
	{
		/// <summary>
		/// None is the only negative value in this enum.
		/// </summary>
		None = -1,
		Talk = 0,
		KillMonster = 1,
		MonsterSomething = 2,
		BuySomething = 3,
		UseSomething = 4,
		TransferSomething = 5,
		GetSomething = 6,
		NeedYuanBao = 7,
		CollectGoods = 8,
		ZhiLiao = 9,
		FangHuo = 10,
		KillMonsterForLevel = 11,
		SecretSocietyGather = 12,
		SecretSocietyUseGood = 13,
		SecretSocietyLucky = 14,
		SecretSocietySubmitGood = 15,
		FreightTaskAutoOpenUI = 16,
		Answer = 17,
		EnterCopy = 18,
		YTL = 19,
		Pintu = 20,
		eSubmitProp = 21,
		eMarry = 22,
		ePromiseToMarry = 23,
		eMasterApprient = 24,
		eDisciple = 25,
		eCopyMapTask = 26,
		eStrenghthen = 27,
		eJionSociety = 28,
		eShopOpen = 29,
		eKillFuBenMonster = 30,
		FinishTaskType = 31,
		KillSummonMonster = 32,
		VisitNpc = 33,
		UseAction = 34,
		ArenaView = 35,
		UseGoodSubGuildMoney = 36,
		UseGoodSummonMonster = 37,
		PlayDice = 38,
		KillMonsterAssignAimType = 39,
		UseActionGroup = 40,
		TakeInAnima = 41,
		RefiningSoul = 42,
		TalkNeedJinBi = 43,
		OnFubenTime = 44,
		ShowCallSoul = 45,
		Erase = 46,
		StroyTalk = 47,
		EightDiagrams = 48,
		PetDrama = 49,
		LimitTimeKillMonster = 50,
		EXTACTION_CutStone = 51,
		KillRobot = 52,
		PickUp = 53,
		EwmLoginPC = 54,
		DestinyTalk = 55,
		MapFinishCaiJi = 56,
		TeacherAnswer = 57,
		/// <summary>
		/// This is the highest value; a new member appended without its own value would get 59.
		/// </summary>
		TeacherSubmitGood = 58
	}
}
