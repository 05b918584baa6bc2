using UnityEngine;

/// <summary>
/// Movie camera of an episode. What plays on the camera at run time (a colour fade) hangs under its
/// run root, which a runtime replay destroys so the episode starts clean.
/// </summary>
public class NKCameraBasic : MonoBehaviour
{
    public bool m_bOnEdit = false;
    private Transform _runRoot;

    public Transform RunRoot
    {
        get
        {
            if (_runRoot == null)
            {
                _runRoot = new GameObject("RunRoot").transform;
                _runRoot.SetParent(transform, false);
            }
            return _runRoot;
        }
    }

    public void DestroyRunRoot()
    {
        if (_runRoot != null)
        {
            Destroy(_runRoot.gameObject);
            _runRoot = null;
        }
    }
}
