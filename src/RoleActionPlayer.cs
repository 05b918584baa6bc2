using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Role preview: plays its show action (AttackName) and then stands (StandName), and keeps the
/// skill effects that appear under the model's "Skilleffect" node, by effect name, so the view
/// can fit them to the preview.
/// </summary>
public class RoleActionPlayer : MonoBehaviour
{
    public string AttackName;
    public string StandName;
    public int Occupation;
    public Dictionary<string, List<GameObject>> skillEffectDic = new Dictionary<string, List<GameObject>>();

    void Start()
    {
        Animation anim = GetComponent<Animation>();
        if (anim != null && anim[AttackName] != null)
        {
            anim.Play(AttackName);
            anim.PlayQueued(StandName, QueueMode.CompleteOthers);
        }
    }

    void LateUpdate()
    {
        Transform root = transform.Find("Skilleffect");
        if (root == null)
        {
            return;
        }
        for (int i = 0; i < root.childCount; i++)
        {
            GameObject effect = root.GetChild(i).gameObject;
            List<GameObject> list;
            if (!skillEffectDic.TryGetValue(effect.name, out list))
            {
                skillEffectDic[effect.name] = list = new List<GameObject>();
            }
            if (!list.Contains(effect))
            {
                list.Add(effect);
            }
        }
    }
}
