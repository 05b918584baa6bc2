using System.Collections;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Kernel;
using UnityEngine;

// A boss's teleport: it plays its jump, and after the delay stands on the ground at the server's
// x, y (thousandths of a map unit, as the server sends positions) and plays its fall.
public class BossMoveToTelesport : MonoBehaviour
{
    public void StartRun(NpcInfo info, int x, int y, float delaytime, Yield yield, string jumpAnim, string fallAnim)
    {
        StopAllCoroutines();
        StartCoroutine(Run(info, x * 0.001f, y * 0.001f, delaytime, jumpAnim, fallAnim));
    }

    private IEnumerator Run(NpcInfo info, float x, float z, float delaytime, string jumpAnim, string fallAnim)
    {
        info.PlayAnimation(jumpAnim);
        yield return new WaitForSeconds(delaytime);
        float height = GameSystem.Instance.SampleTerrainHeight(x, z);
        info.MovementStateInfo.SetPosition(x, height, z);
        transform.position = new Vector3(x, height, z);
        info.PlayAnimation(fallAnim);
    }
}
