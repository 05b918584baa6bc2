using UnityEngine;
using ScriptRuntime;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// 碰撞区类型
    /// </summary>
    public enum ColliderType
    {
        /// <summary>
        /// 场景碰撞盒
        /// </summary>
        kSceneCollider = 0,

        /// <summary>
        /// 角色碰撞盒
        /// </summary>
        kBoneCollider,

        /// <summary>
        /// 场景碰撞长方形区域
        /// </summary>
        kSceneBoxCollider,

        /// <summary>
        /// 角色碰撞长方形区域
        /// </summary>
        kBoneBoxCollider,
    }

    /// <summary>
    /// 受击状态
    /// </summary>
    public enum BeHitState
    {
        /// <summary>
        /// 起始状态 
        /// </summary>
        kDefault,
        /// <summary>
        /// 站立状态,这种状态就是角色原本的状态
        /// </summary>
        kStand,
        /// <summary>
        /// 硬直状态,受到这种状态角色会 播放 受击动作
        /// </summary>
        kStiffness,
        /// <summary>
        /// 击飞状态，受到这种状态角色会 播放 击飞
        /// </summary>
        kLauncher,
        /// <summary>
        /// 倒地状态，受到这种状态角色会 播放 倒地
        /// </summary>
        kKnockDown,
        /// <summary>
        /// 空中受击，让角色播放空中受击动画
        /// </summary>
        kJumpInAir,
    }
    /// <summary>
    /// 被击区域
    /// </summary>
    public enum CrossDirection
    {
        /// <summary>
        /// kUnknown is 0, so a default CrossDirection means no region was found; the four corners
        /// take the values 1 to 4.
        /// </summary>
        kUnknown = 0,
        /// <summary>
        /// The values are implicit, so inserting an entry shifts the number of every corner after
        /// it.
        /// </summary>
        kTopLeft,
        kTopRight,
        kBottomLeft,
        kBottomRight,
    }
}
