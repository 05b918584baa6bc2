using TeldeRia.Common.EvnetSystem;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The boss's portrait and health bar on the main UI: the monster face for a boss target, which
/// also names whom the boss attacks and hides when the boss dies.
/// </summary>
public class BossFaceUI : MonsterFaceUI
{
    private Text txtAttackTarget;

    void Start()
    {
        txtAttackTarget = transform.Find("monsterInfo/txt_attackTarget").GetComponent<Text>();
        txtAttackTarget.text = string.Empty;
        MonoEventManager.Subscribe(gameObject, "SetBossBloodNotDispear", "BossFaceUI", () =>
        {
            // The boss died: its health bar goes.
            if (gameObject.activeSelf)
            {
                DisShow();
            }
        });
        MonoEventManager.Subscribe<int, int, string>(gameObject, "BossAttackTarget", "BossFaceUI", OnBossAttackTarget);
    }

    private void OnBossAttackTarget(int bossID, int targetID, string targetName)
    {
        if (TargetMonster != null && TargetMonster.Id == bossID)
        {
            txtAttackTarget.text = targetName;
        }
    }
}
