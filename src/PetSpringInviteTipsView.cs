/*
 * Shows a spring invite tip with a ten-second countdown. The context passes the tip text to the
 * view. Update counts down while randomAction is set, and reaching zero sends result 0 and pops
 * the view. The confirm button sends 1. Either choice clears randomAction so the countdown stops.
 */
using UIFramework;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;

public class PetSpringInviteContext : BaseContext
{
    public string tips;

    public PetSpringInviteContext(string tipStr) : base(UIFramework.UIType.PetSpringInviteTipsView)
    {
        tips = tipStr;
    }
}

public class PetSpringInviteTipsView : BaseView {
	public Text TipsText;
	public Button CloseBtn;
    public Button ConfirmBtn;
    public Text CountTime;

	private string tips = string.Empty;
	 
    // Use this for initialization
	public override void StartEx () {
		CloseBtn.onClick.AddListener(closeAction);
        ConfirmBtn.onClick.AddListener(acceptSpringInviteAction);

		EventTriggerListener.Get(CloseBtn.gameObject).onDown = (GameObject o) =>
		{
			GlobalMethod.PlayUISound("ui_8", "ui");
		};
	}


	private bool randomAction = true;
	private float countTimeValue = 10f;

	/// <summary>
	/// Clamps at zero and refreshes the label. Reaching zero triggers the automatic close.
	/// </summary>
	public float Count
	{
		get { return this.countTimeValue;}
		set
		{
			countTimeValue = value;
			if (countTimeValue < 0)
			{
				countTimeValue = 0;
			}
			SetCountTimer();
		}
	}

    void Update()
    {

        if(randomAction)
        {
            if(Count > 0) {
    			this.Count -= Time.deltaTime;
            }
        }
    }

	private void SetCountTimer()
	{
		// Truncates to whole seconds, so 9.7 shows as "(9)".
		this.CountTime.text = string.Format("({0})", (int)countTimeValue);

		// The randomAction check means that after a choice has been sent, a zero count does not
		// send a second result.
		if(countTimeValue <= 0 && randomAction) //自动关闭了
        {
            closeAction();
        }
	}

    public override void OnPreEnter(BaseContext context)
    {
        base.OnPreEnter(context);
    }

 	

	public override void OnEnter (BaseContext context)
	{
        base.OnEnter(context);
        randomAction = true;
		PetSpringInviteContext springContext = context as PetSpringInviteContext;
        tips = springContext.tips;
		// Assigns the field directly, bypassing the setter, then updates the label once.
		countTimeValue = 10;
		TipsText.text = tips;
        SetCountTimer();
	}

    //接受春蚕
    private void acceptSpringInviteAction() 
    {
        // Clears the flag first so Update stops counting while the view pops.
        this.randomAction = false;
        GameNetworkManager.SendCurrentSpringInviteResult(1);
        GlobalMethod.PlayUISound("ui_5", "ui");
        UISystem.Pop();
    }

	private void closeAction()
    {
        this.randomAction = false;
        GameNetworkManager.SendCurrentSpringInviteResult(0);
        UISystem.Pop();
	}
}
