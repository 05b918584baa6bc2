/*
 * Drives a character that follows another, using a state machine with a simple-follow state and an
 * end-position state and starting in simple-follow. Updates pause while the character is fighting.
 */
using UnityEngine;
using TeldeRia.Client.GameObjects;
public class AIFollowNPCStateMachine : AIStateMachine
{
	public int TargetId = 0;
	public float MoveSpeed = 0.5f;
	
	public AIFollowNPCStateMachine()
	{
		
	}
	
	override public void Init(NKCharacterInfo charinfo)
	{
		CreateState(AIState.SimpleFollow);
		
		CreateState(AIState.EndPostion);
		
		base.Init(charinfo);
		
		ChangeState(AIState.SimpleFollow);

	}

	public override void Update()
	{
		if(m_charInfo.IsFighting())
			return;

		base.Update();
	}
	
	public void SetFollowTarget(NKCharacterInfo targetInfo)
	{
		AIStateSimpleFollow followState = GetState(AIState.SimpleFollow) as AIStateSimpleFollow;
		followState.TargetInfo = targetInfo;
		// The follower takes the target's move speed, then re-enters SimpleFollow so the new
		// target applies.
		followState.m_fMoveSpeed = targetInfo.MoveSpeed;
		ChangeState(AIState.SimpleFollow);
	}

	public NKCharacterInfo GetFollowTarget()
	{
		AIStateSimpleFollow followState = GetState(AIState.SimpleFollow) as AIStateSimpleFollow;
		return followState.TargetInfo;
	}

}
