using UIFramework;
using UnityEngine.UI;
using TeldeRia.Common.EvnetSystem;

/// <summary>
/// The talking overlay over a CG (CGBase opens and closes it): it shows what the CG has the role say, published as
/// "CGTalkingData", and hides the words while nobody talks.
/// </summary>
public class CGTalkingView : BaseView
{
    private Text _roleTalking;

    void Awake()
    {
        _roleTalking = transform.Find("txt_roleTalking").GetComponent<Text>();
        _roleTalking.gameObject.SetActive(false);
        MonoEventManager.Subscribe<CGTalkingData>(gameObject, "CGTalkingData", LogicEventName.GROUP_UI, OnTalking);
    }

    void OnTalking(CGTalkingData data)
    {
        _roleTalking.text = data.roleTalking;
        _roleTalking.gameObject.SetActive(!string.IsNullOrEmpty(data.roleTalking));
    }
}
