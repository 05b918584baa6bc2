/*
 * Drives one column of image objects that scroll downward and wrap around endlessly. Each frame,
 * Update runs the current LabaColStateNode: it moves every image by the roll speed and changes
 * that speed in the Accelerate or Decelerate states. Once a positive duration has passed, it moves
 * on to the linked next node. While m_MovingToTarget is set, each frame checks whether the
 * selected image is one of m_ListTargetIndex; if so, it snaps that image to y 0 and calls Stop.
 * SkipToTarget performs the same snap at once without rolling.
 */
using UnityEngine;
using System.Collections.Generic;

public class LabaCol
{
	//运行当前节点及进度
	public LabaColStateNode m_CurStateNode;

	//当前节点持续时间
	public float m_CurDuration;

	//滚动列表
	public List<GameObject> m_ListImgObj = new List<GameObject>();

	//滚动速率
	public float m_RollSpeed = 150;

	//各元素间距
	public int m_ItemDistance = 75;

	//每个元素的高度
	public int m_ItemHeight = 36;

	//当前选中的元素 从上往下递增
	public int m_CurSelectObjIndex = 0;
	//当前列第几个
	public int m_index = 0;
    public LabaCol(int itemHeight,int itemDistance)
	{
		m_ItemHeight = itemHeight;
		m_ItemDistance = itemDistance;
	}
	public bool m_MovingToTarget = false;
	/// <summary>
	/// Must be assigned before RollToTarget or SkipToTarget is used, because both paths call
	/// Contains on it.
	/// </summary>
	public List<int> m_ListTargetIndex;
	public void Update()
	{
		if (m_CurStateNode == null)
			return;
		if (m_CurStateNode.m_RollState == RollColState.Stop)
			return;

		//持续滚动
		Roll(Time.deltaTime);

		//速度变化		
		if (m_CurStateNode.m_RollState == RollColState.Accelerate)
			m_RollSpeed += m_CurStateNode.m_Acceleration * Time.deltaTime;
		// Decelerate reuses the same m_Acceleration value with the opposite sign.
		if (m_CurStateNode.m_RollState == RollColState.Decelerate)
			m_RollSpeed -= m_CurStateNode.m_Acceleration * Time.deltaTime;

		//更新定时器
		m_CurDuration += Time.deltaTime;

		//当前定时器到时时切换
		if (m_CurStateNode.m_Duration > 0 && m_CurDuration >= m_CurStateNode.m_Duration)
		{
			// A node with zero duration never ends here; only Stop, a reached target or
			// SkipToTarget ends it.
			SwitchToNextNode();
		}

		if (m_MovingToTarget)
		{
			//检测是否到达目标			
			if (ReachTarget())
				Stop();
		}
	}

	/// <summary>
	/// Fires the current node's OnEnd with this column's index, then clears the node so Update does
	/// nothing until a new node is assigned.
	/// </summary>
	public void Stop()
	{
		m_CurDuration = 0;
		if (m_CurStateNode == null)
			return;
		if (m_CurStateNode.OnEnd != null)
			m_CurStateNode.OnEnd(m_index);
		
		m_CurStateNode = null;
    }

	/// <summary>
	/// Ends the current node and starts its successor, resetting the timer and setting the speed to
	/// the successor's initial speed. With no successor, the column is left without a node and
	/// stops rolling. Expects m_CurStateNode to be non-null.
	/// </summary>
	public void SwitchToNextNode()
	{		
		if (m_CurStateNode.OnEnd != null)
			m_CurStateNode.OnEnd(m_index);
		if (m_CurStateNode.m_NextNode != null)
		{			
			m_CurStateNode = m_CurStateNode.m_NextNode;
			if (m_CurStateNode.OnStart != null)
				m_CurStateNode.OnStart();
			m_CurDuration = 0;
			m_RollSpeed = m_CurStateNode.m_InitSpeed;
		}			
		else
			m_CurStateNode = null;
	}

	/// <summary>
	/// Wrap example: with 6 images at spacing 75, the wrap line is -(6/2+1)*75 = -300. An image
	/// that reaches it jumps up by 75*6 = 450 to y 150. Integer division applies, so 5 images give
	/// -(2+1)*75 = -225.
	/// </summary>
	public void Roll(float deltaTime)
	{
		//至少两个元素才能滚起来
		if (m_ListImgObj.Count <= 1)
			return;

		int c = m_ListImgObj.Count;
		for (int i = 0; i < c; i++)
		{
			Transform t = m_ListImgObj[i].transform;
			t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y - m_RollSpeed * deltaTime, t.localPosition.z);

			if (t.localPosition.y <= -1 * (c / 2 + 1) * m_ItemDistance)
			{
				t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y + m_ItemDistance * c, t.localPosition.z);
			}

			// m_CurSelectObjIndex becomes the last image in list order whose y lies in (0,
			// m_ItemHeight]. If no image does, it keeps its previous value.
			if (t.localPosition.y > 0)
			{
				//启动阶段需要判断边界
				if (t.localPosition.y <= m_ItemHeight)
					m_CurSelectObjIndex = i;
			}
		}
	}
    //滚动到指定目标
    public void RollToTarget(int index)
	{
		// Only sets the flag. The targets come from m_ListTargetIndex, and Update stops the column
		// once ReachTarget succeeds.
		m_MovingToTarget = true;
	}
	//立刻跳到指定目标		
	public void SkipToTarget()
	{
		// Finds the first image in list order whose index is a target and takes its height above y
		// 0. If no index matches, the offset stays 0 and only the blur reset and Stop take effect.
		float selectDy = 0;

		int c = m_ListImgObj.Count;

		if (_isBlur)
		{			
			SwitchToNormal();
		}

		for (int i = 0; i < c; i++)
		{				
			if (m_ListTargetIndex.Contains(i))
			{
				selectDy = m_ListImgObj[i].transform.localPosition.y;

				// A negative y becomes the equivalent positive offset by adding the full strip
				// length; e.g. y -150 with 6 images at spacing 75 gives 450 - 150 = 300.
				if (selectDy < 0)				
					selectDy = m_ItemDistance * c + m_ListImgObj[i].transform.localPosition.y;
				
				break;
			}
		}
		// Shifts every image down by that offset and rewraps the ones that pass the bottom line,
		// so the target lands at y 0.
		for (int i = 0; i < c; i++)
		{
			Transform t = m_ListImgObj[i].transform;
			t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y - selectDy, t.localPosition.z);

			if (t.localPosition.y <= -1 * (c / 2 + 1) * m_ItemDistance)
			{
				t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y + m_ItemDistance * c, t.localPosition.z);
			}
		}

		// Stop fires OnEnd exactly as a finished roll would.
		Stop();
	}
	//检测当前选中的对象是否是准备设置的目标
	public bool ReachTarget()
	{
		// On success, every image is shifted so the selected one sits at y 0. The x and z
		// positions are reset to 0, and no wrap check is applied.
		if (m_ListTargetIndex.Contains(m_CurSelectObjIndex))
		{			
			float selectDy = m_ListImgObj[m_CurSelectObjIndex].transform.localPosition.y;
			for (int i = 0; i < m_ListImgObj.Count; i++)
			{
				m_ListImgObj[i].transform.localPosition = new Vector3(0, m_ListImgObj[i].transform.localPosition.y - selectDy, 0);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Set by SwitchToBlur and cleared by SwitchToNormal; SkipToTarget reads it to restore sharp
	/// icons first.
	/// </summary>
	bool _isBlur = false;
	//切换所有图标到模糊状态
	public void SwitchToBlur()
	{
		// Images without a LabaColImg component are skipped.
		for(int i=0;i<m_ListImgObj.Count;i++)
		{
            LabaColImg img = m_ListImgObj[i].GetComponent<LabaColImg>();
			if(img != null)
			{
				img.SwitchToBlur();
			}
		}

		_isBlur = true;
    }
	//切换所有图标到非模糊状态
	public void SwitchToNormal(int index = 0)
	{
        for (int i = 0; i < m_ListImgObj.Count; i++)
        {
            LabaColImg img = m_ListImgObj[i].GetComponent<LabaColImg>();
            if (img != null)
            {
                img.SwitchToNormal();
            }
        }

		_isBlur = false;
    }
}
