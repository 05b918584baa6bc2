using TeldeRia.Common.Resource;
using UnityEngine;

/// <summary>
/// On the cached leader model: while NeedClone is set, destroying the model (with the view that
/// showed it) hands a copy back to the cache, so the cached model outlives its holders.
/// </summary>
public class NOTDestroyScript : MonoBehaviour
{
    private bool needClone;

    public void SetNeedClone(bool need)
    {
        needClone = need;
    }

    void OnApplicationQuit()
    {
        needClone = false;
    }

    void OnDestroy()
    {
        if (needClone)
        {
            NKForeverCachMgr.Instance.CloneleaderAvatarModel(Instantiate(gameObject));
        }
    }
}
