namespace TeldeRia.Common.Data
{
    /// <summary>
    /// kAttack to kSkillF take implicit values 1 to 8. Later values are fixed, which leaves 9, 11,
    /// 13 and 15 unused.
    /// </summary>
    public enum SkillCategory
    {
        kNone = 0,
        kAttack,        // 普通攻击
        kSkillA,        // 技能A
        kSkillB,        // 技能B
        kSkillC,        // 技能C
        kSkillD,        // 技能D
        kSkillE,        // 技能E
        kSprint,        // 冲刺
        kSkillF,        // 技能F
        kEx = 10,       // 释放性质的变身技能
        kCombat2Idle = 12, // 战斗脱离
        kJumpAttack = 14,  // 跳跃攻击技能
        kTouchTrap = 16,  // 触碰陷阱
        kGetUp = 17,      // 起身
        kThump = 18,       // 震攻
    }
}
