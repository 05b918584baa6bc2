using UnityEngine;

/// <summary>
/// A skill as a skill list shows it; the popup reads its name, level and descriptions.
/// </summary>
public interface IskillItem
{
    Transform transform { get; }
    int SkillLevel { get; }
    string SkillName { get; }
    string SkillDescription { get; }
    string NextSkillDescription { get; }
}
