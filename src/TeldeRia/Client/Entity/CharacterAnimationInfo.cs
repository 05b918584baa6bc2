/*
 * Holds the animation flags for one character, which other client code reads and writes. Most
 * actions come as a pair of flags: a request flag that asks for the animation, and an "-ing" flag
 * that marks it as playing. Reset returns the common flags to their starting values, and IsIdle
 * folds many of them into one answer. The IsTransFigure setter also zeroes a duration value,
 * publishes an event, and runs a one-shot callback when the state turns off.
 */
using System;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.EvnetSystem;

namespace TeldeRia.Client.Entity
{
	public sealed class CharacterAnimationInfo
	{
		#region 动画播放控制属性

		internal bool IsPlayChangeWeapon = false; // 通知播放换武器动画
		internal bool IsPlayDead = false;         // 通知播放死亡动画
		internal bool IsPlayTaunt = false;        // 通知播放嘲讽动画

        public System.Action<TeldeRia.Client.GameObjects.NpcInfo> deadAction;

		public bool IsMoving = false;             // 通知播放移动动画
		internal bool IsJumping = false;          // 通知播放跳跃动画
		internal bool IsDroping = false;          // 通知播放跳跃动画
		internal bool IsDropingGround = false;          // 通知播放跳跃动画

		internal bool CanMove;                    // 通知播放移动动画
		internal TeldeRia.Client.GameObjects.MovementMode MoveMode;   // 移动方式
		internal bool IsCombat = false;           // 通知播放战斗姿势

        /// <summary>
        /// Setting true zeroes TransFigureDua and publishes the event. Setting false invokes
        /// m_isTraning if one is stored and then clears it, so each stored callback runs at most
        /// once. It runs on any false assignment, even when the value was already false.
        /// </summary>
        public bool IsTransFigure
        {
            get { return isTransFigue; }
            set
            {
                isTransFigue = value;
                if (isTransFigue)
                {
                    TransFigureDua = 0;
                }
                if (!isTransFigue)
                {
                    if (m_isTraning != null)
                    {
                        m_isTraning();
                        m_isTraning = null;
                    }
                }
                else
                {
                    LogicEvnetSystem.Publish("HideXunlu", "Showxunlu");
                }
            }
        }

		/// <summary>
		/// Both values start at 0.8. The IsTransFigure setter drops TransFigureDua to 0 each time
		/// the state is set true.
		/// </summary>
		public float m_fMaxTransFigureDua = 0.8f;
		public float TransFigureDua = 0.8f;

		internal float m_Speed = 0f;             // 移动速度百分比

        public Action m_isTraning;
        public bool IsTrans=false;                // 通知播放变身
        public bool IsWabao=false;                // 通知播放挖宝
        public bool IsCaiJi = false;
        public bool IsCaiJi_1 = false;            // 通知播放采集
        public bool IsJieBai_1 =false;            // 通知播放结拜(双方拉手)
        public bool IsJieBai_2 =false;            // 通知播放结拜（一方磕头）
        public bool IsFishing_1 =false;            // 通知播放钓鱼(拉杆)
        public bool IsFishing_2 =false;            // 通知播放钓鱼(甩杆)
        public bool IsTaskAnim =false;             // 通知播放任务动作
        public string AnimName;                     // 动作名称
        public bool IsUseGood =false;             // 通知播放使用道具

		internal bool IsTransing = false;         // 正在播放变身
		internal bool IsWabaoing = false;         // 正在播放挖宝
		internal bool IsCaiJiing = false;         // 正在播放采集
		internal bool IsCaiJiing_1 = false;       // 正在播放采集
		internal bool IsJieBai_1ing=false;       // 正在播放结拜(双方拉手)
		internal bool IsJieBai_2ing = false;      // 正在播放结拜（一方磕头）
        internal bool IsFishing_1ing =false;      // 正在播放钓鱼(拉杆)
        internal bool IsFishing_2ing = false;      // 正在播放钓鱼(甩杆)
		internal bool IsTaskAniming = false;      // 正在播放任务动作
        internal bool IsUseGooding = false;       // 正在播放使用道具
        //----------------动画 --------------------

        internal bool IsMount = false;                  // 通知播放坐骑
        public bool IsInductiveSoul = false;            // 出战状态
		internal bool IsMounting = false;                  // 正在播放坐骑
        internal bool IsInductiveing = false;              //出战状态播放默认动作

        private bool isTransFigue;

		#endregion

		/// <summary>
		/// 还原状态
		/// </summary>
		internal void Reset()
		{
			// Goes through the property rather than the field, so a stored m_isTraning callback
			// fires during Reset. CanMove is the only flag set to true. Flags not assigned here
			// keep their values, for example IsCaiJi, IsTaskAnim, IsMount, IsTransing, IsWabaoing
			// and IsCaiJiing.
			this.IsTransFigure = false;
			this.IsPlayChangeWeapon = false;
			this.IsPlayDead = false;
			this.IsPlayTaunt = false;
			this.IsMoving = false;
			this.CanMove = true;
			this.IsCombat = false;
			this.m_Speed = 0f;
            this.IsTrans = false;   
            this.IsWabao = false;
            this.IsJieBai_1 = false;
            this.IsJieBai_2 = false;
            this.IsFishing_1 = false;
            this.IsFishing_1ing = false;
            this.IsFishing_2 = false;
            this.IsFishing_2ing = false;
            this.IsUseGood = false;
            this.IsUseGooding = false;
            this.IsMounting = false;
		}
		/// <summary>
		/// Returns true only when every checked flag is false. Most checks use the playing flags,
		/// but the request flags IsTaskAnim and IsUseGood also count as busy. IsCombat, IsJumping,
		/// IsDroping and IsMount are not checked, so a character with only IsCombat set is still
		/// idle.
		/// </summary>
		internal bool IsIdle()
		{
			bool isIdle = !this.IsMoving && !this.IsPlayChangeWeapon && !this.IsPlayDead && !this.IsPlayTaunt;
            isIdle &= !this.IsWabaoing;
			isIdle &= !this.IsCaiJiing;
			isIdle &= !this.IsTransing;
			isIdle &= !this.IsJieBai_1ing;
			isIdle &= !this.IsJieBai_2ing;
			isIdle &= !this.IsCaiJiing_1;
			isIdle &= !this.IsFishing_1ing;
			isIdle &= !this.IsFishing_2ing;
			isIdle &= !this.IsTaskAniming;
            isIdle &= !this.IsTaskAnim;
            isIdle &= !this.IsUseGood;
            isIdle &= !this.IsUseGooding;
            isIdle &= !this.IsInductiveing;
			isIdle &= !this.IsMounting;
            
            return isIdle;
		}
	}
}
