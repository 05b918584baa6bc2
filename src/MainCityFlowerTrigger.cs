/*
 * Shows the main UI's detail-view button while a collider tagged Leader is inside this trigger,
 * and hides it on exit. If the main UI is not ready when the leader enters, a pending flag is set,
 * and OnTriggerStay shows the button on the first physics step once the UI is initialized.
 */
using UnityEngine;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Data;
using TeldeRia.Common;
using UnityEngine.Events;
using TeldeRia.Common.EvnetSystem;

public class MainCityFlowerTrigger : MonoBehaviour
{
    /// <summary>
    /// Set when the leader entered before MainUIView was ready; cleared once the button has been
    /// shown.
    /// </summary>
    private bool _waitingMainUI;

    private float curBGVolume = 0f;
    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerEnter(Collider col)
    {
        if (!col.gameObject.CompareTag("Leader"))
        {
            return;
        }

        if (MainUIView.Instance != null && MainUIView.IsInit)
        {
            MainUIView.Instance.ShowDetailViewBtn(true);
        }
        else
        {
            _waitingMainUI = true;
        }
    }

    void OnTriggerStay(Collider col)
    {
        // No tag check is made here, so any collider staying inside can complete a pending show.
        if (_waitingMainUI && MainUIView.Instance != null && MainUIView.IsInit)
        {
            MainUIView.Instance.ShowDetailViewBtn(true);
            _waitingMainUI = false;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (!col.gameObject.CompareTag("Leader"))
        {
            return;
        }


        // Hiding needs only an existing instance, not IsInit.
        if (MainUIView.Instance != null)
        {
            MainUIView.Instance.ShowDetailViewBtn(false);
        }
    }

    void OnFlowerOpen(LogicEventType e,params object[] t)
    {
    }

    void TryChangeAudioSoundScale(bool isDown)
    {
    }
}
