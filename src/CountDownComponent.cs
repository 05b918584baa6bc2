/*
 * Relays Unity's frame loop and a one-second repeating timer to two assignable callbacks, so other
 * code can receive ticks.
 */
#region Using Directives

using UnityEngine;

#endregion


public class CountDownComponent : MonoBehaviour
{
    #region Delegates

    public delegate void CommonCallBack();
    #endregion

    #region Public Fields

    public CommonCallBack CallBackPerFrame;
    public CommonCallBack CallBackPerSec;

    #endregion

    #region Private Methods

    void Update()
    {
        if (CallBackPerFrame != null)
        {
            CallBackPerFrame.Invoke();
        }
    }

    private void Awake()
    {
        // Runs InvokePerSec by name, first after one second, then every second.
        InvokeRepeating("InvokePerSec", 1, 1);
    }

    private void InvokePerSec()
    {
        if (CallBackPerSec != null)
        {
            CallBackPerSec.Invoke();
        }
    }

    #endregion
}
