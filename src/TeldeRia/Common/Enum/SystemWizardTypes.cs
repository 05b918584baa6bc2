/*
 * Wizard and hint kinds. After None = 0, every member before HintZuoJiLianHuaZhiFull takes
 * consecutive values 1 to 49 by position.
 */
namespace TeldeRia.Common.Enum
{
	public enum SystemWizardTypes
	{
		None = 0,
		NewTask,
		CompleteTask,
		BuyLifeDrugs,
		BuyMagicDrugs,
		NewEquip,
		HintBiGuan,
		SkillUpLevel,
		SkillLearn,
		GiftUpLevel,
		GiftLogin,
		GiftOnline,
		LingLiFull,
		GetHorseCard,
		GetPetCard,
		FirstTask,
		NewLingLiDan,
		LingLi2000,
		EnterAutoFight,
		HintNewRoleGift,
		NewLifeReserve,
		NewMagicReserve,
		NewDblExpCard,
		NewDblLingLiCard,
		NewDblTongQianCard,
		CleanUpBag,
		GetCopyMapAward,
		NewMainTask,
		HintEnterCopy,
		NextPaoHuanTask,
		HintLeaveLaoFang,
		HintYaBiaoFailed,
		HintYaBiaoSuccess,
		HintYaBiaoLost,
		HintYaBiaoOtherLine,
		HintNoChongXueNum,
		HintNoLingLi,
		HintNoLingFu,
		HintYaBiaoStart,
		HintCangBaoGeStart,
		HintNoYuanBao,
		HintNoYaBiaoLing,
		HintNoXiaoLaBa,
		HintSecondTask,
		HintWuXingStart,
		HintDblExpAndLingLiStart,
		HintSkillUpLevel,
		HintLingDiZhanStart,
		HintHuangChengZhanStart,
		HintReloadXml,
		/// <summary>
		/// Members after this line run from 50 up to BangHuPropUse at 60; inserting a member above
		/// this line shifts every implicit value between that member and this line.
		/// </summary>
		HintZuoJiLianHuaZhiFull = 49,
		HintNoGoodsToBuy,
		NewTongQianBao,
		HintSuiTangBattleAward,
		HintUseKunLunJingAward,
		HintNoChuanSongJuan,
		HintNoTongQian,
		HintMUTiShiGoods,
		HintMUNewChengJiu,
		HintMUNewHuoYue,
		HintYueKaUsed,
		BangHuPropUse
	}
}
