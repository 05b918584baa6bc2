using ScriptRuntime;
using TeldeRia.Common.Data;

namespace TeldeRia.Client.Skill
{
    /// <summary>
    /// Ranges used by the press-up and aim input states.
    /// </summary>
    public class SkillInputData
    {
        public float castRange;//ActionPressUp-->SkillCoreDone castRange状态
        public float targetChooseRange;//ActionPressWait-->SkillAim targetChooseRange状态
        
    }

    /// <summary>
    /// One skill in a combo. NextSkillNode and NextSkillNode2 link the next and alternative
    /// attacks, and NextThumpNode links the next normal-attack stage. StartTime, TargetPos and the
    /// flags hold per-press state.
    /// </summary>
    public class SkillNode
    {
        /// <summary>
        /// 技能id
        /// </summary>
        public int SkillId;

        /// <summary>
        /// 对应技能最小范围
        /// </summary>
        public float RangeMin;

        /// <summary>
        /// 对应技能最大范围
        /// </summary>
        public float RangeMax;

        /// <summary>
        /// 是否需要目标点
        /// </summary>
        public bool NeedTargrt;

        /// <summary>
        /// 是否优先选择目标
        /// </summary>
        public bool PriorTarget;

        /// <summary>
        /// 目标类型
        /// </summary>
        public int TargetType;

        /// <summary>
        /// 技能效果类型：伤害、回复···
        /// </summary>
        public int EffectType;

        /// <summary>
        /// 处理种类 动态，静态，自动模式
        /// </summary>
        public SkillCategory Category;

        /// <summary>
        /// 下一段攻击
        /// </summary>
		public SkillNode NextSkillNode;

        /// <summary>
        /// 下一段攻击备选
        /// </summary>
        public SkillNode NextSkillNode2;

        /// <summary>
        /// 按住开始时间
        /// </summary>
        public float StartTime;

        /// <summary>
        /// 目标点
        /// </summary>
        public Vector3 TargetPos;

        /// <summary>
        /// 该技能的CD是否已经被检测过
        /// </summary>
        public bool IsCDChecked;

        /// <summary>
        /// 是否松开过。因为释放之后还有椭圆出现一下的，这段时间做连击也不合适，用该标志即锁住
        /// </summary>
        public bool IsAlreadyPressUp;

        /// <summary>
        /// 普通攻击的下一段
        /// </summary>
        public SkillNode NextThumpNode;

		/// <summary>
		/// 普通技能自由连击
		/// </summary>
		public int dir;
    }
}
