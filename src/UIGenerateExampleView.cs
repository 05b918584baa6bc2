/*
 * View for the generated example screen; each lifecycle override only forwards to the base class,
 * and RegisterNetCallBack is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using UIFramework;

internal class UIGenerateExampleView : GenUIGenerateExampleView
{
    protected override void Awake()
    {
        base.Awake();
    }
	
    public override void OnPreEnter(BaseContext context)
	{
        base.OnPreEnter(context);
	}

    public override void StartEx()
	{
        base.StartEx();
	}

    private void RegisterNetCallBack()
    {

    }
}
