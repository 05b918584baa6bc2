/// <summary>
/// 翅膀系统 属性加成数据类
/// </summary>
public class WingProperData
    {
        /// <summary>
        /// Flat values a wing adds to each stat.
        /// </summary>
        public int MaxLifeV;        //生命值上限
        public int MinAttackV;      //最小物攻
        public int MaxAttackV;      //最大物攻
        public int MinMAttackV;     //最小魔攻
        public int MaxMAttackV;     //最大魔攻
        public int MinDefenseV;     //最小物防
        public int MinMDefenseV;    //最小魔防
        public int HitV;            //命中
        public int Dodge;           //防闪
        public int MGHitV;          //魔法命中
        public int MGDodgeV;        //魔防闪
        /// <summary>
        /// Percent bonuses, applied on base values.
        /// </summary>
        public double intBasMaxLifeVPercent; //基础生命上限加成
        public double intBasAddAttackInjurePercent; //基础物攻加成
    }
