using TeldeRia.Client.Scene;
using UnityEngine;

// A pack of goods dropped on the ground (GlobalMethod.dropPackOfDic, by the server's index).
public class DropPackage : MonoBehaviour
{
    private Transform flyTo;

    // The pack flies back to the player and is gone when it arrives.
    public void SetFullBackAnimation()
    {
        flyTo = WorldSystem.Instance.PlayerSelf == null || WorldSystem.Instance.PlayerSelf.GameObj == null ? null : WorldSystem.Instance.PlayerSelf.GameObj.transform;
        if (flyTo == null)
        {
            Destroy(gameObject);
        }
    }

    private void Update()
    {
        if (flyTo == null)
        {
            return;
        }
        transform.position = Vector3.MoveTowards(transform.position, flyTo.position, 10f * Time.deltaTime);
        if ((transform.position - flyTo.position).sqrMagnitude < 0.01f)
        {
            Destroy(gameObject);
        }
    }
}
