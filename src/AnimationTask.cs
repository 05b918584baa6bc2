/*
 * Plays a chain of animator states, each held for a fixed time. Start plays the first node from
 * time zero, and Update adds frame time; it is not a MonoBehaviour, so its owner must call Update
 * each frame. Once a node's duration has passed, GoToNext fires that node's end callback,
 * crossfades to the linked next node and fires the new node's start callback, passing m_Index to
 * both. Stop only pauses the timing; the animator keeps playing its current state.
 */
using UnityEngine;
using System.Collections.Generic;
using TeldeRia;

public class AnimationTask
{
    public Animator m_Animator;
    List<AnimationTaskNode> _taskNodeList = new List<AnimationTaskNode>();

    bool _isStart = false;
    public AnimationTaskNode m_DefaultFirstNode;
    public AnimationTaskNode m_CurAnimTaskNode;
    public int m_Index;

    public float m_CurDuration;
    public void Update()
    {
        if (m_Animator == null)
        {
            return;
        }

        if (m_CurAnimTaskNode == null)
        {
            return;
        }

        if (!_isStart)
        {
            return;
        }

        m_CurDuration += Time.deltaTime;
        if (m_CurDuration >= m_CurAnimTaskNode.m_AnimationDuration)
        {
            GoToNext();
        }
    }

    public void Start()
    {
        if (m_DefaultFirstNode != null)
        {
            m_CurAnimTaskNode = m_DefaultFirstNode;
        }
        
        _isStart = true;
        m_CurDuration = 0;
        // m_CurAnimTaskNode must already be set, here from m_DefaultFirstNode or earlier by the
        // caller. The first node's OnStart is not fired here; it fires only on later transitions.
        m_Animator.Play(m_CurAnimTaskNode.m_AnimationName, 0, 0f);
    }

    public void Stop()
    {
        _isStart = false;
    }

    public void GoToNext()
    {
        //播放结束事件
        if (m_CurAnimTaskNode.OnEnd != null)
        {
            m_CurAnimTaskNode.OnEnd(m_Index);
        }

        // On the last node there is no next node, so only the timer resets. While started, that
        // node's OnEnd then fires again after each further duration.
        if (m_CurAnimTaskNode.m_NextNode != null)
        {
            m_CurAnimTaskNode = m_CurAnimTaskNode.m_NextNode;
            m_Animator.CrossFade(m_CurAnimTaskNode.m_AnimationName, 0.1f);

            if (m_CurAnimTaskNode.OnStart != null)
            {
                m_CurAnimTaskNode.OnStart(m_Index);
            }

            
        }
        m_CurDuration = 0;
    }
}

public class AnimationTaskNode
{
    public string m_AnimationName;
    public float m_AnimationDuration;
    public AnimationTaskNode m_NextNode;

    public System.Action<int> OnStart;
    public System.Action<int> OnEnd;
    public AnimationTaskNode(string name, float duration)
    {
        m_AnimationName = name;
        m_AnimationDuration = duration;
    }

}
