/*
 * Moves this UI element around a rectangle of size offset, centred on its start point, corner to
 * corner at 160 units per second. Start only prepares the scale, speed and origin. Nothing moves
 * until StartPlay builds the corners, places the element on the first one and activates it; Update
 * then loops through them.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuideEffectRoundTool : MonoBehaviour
{
	public float speed;
	public Vector2 offset;
	private float offsetX;
	private float offsetY;
	private float offsetXx;
	private float offsetYy;
	private Vector3 targetPos;
	private Vector3 InitPos;
	private List<Vector3> targets = new List<Vector3>();
	private int index = -1;

	private RectTransform RectTrans;

	void Start()
	{
		this.transform.localScale = new Vector3(5f, 5f, 5f);
		speed = 160;
		RectTrans = GetComponent<RectTransform>();
		RectTrans.anchoredPosition3D = Vector3.zero;
		InitPos = RectTrans.anchoredPosition3D;
	}

	public void StartPlay(Vector2 offsetValue)
	{
		// Corners are built on the first call and rebuilt only when offset changes, so an unchanged
		// offset reuses the earlier corner list.
		if (offset != offsetValue || targets.Count == 0)
		{
			targets.Clear ();
			offset = offsetValue;
			offsetX = InitPos.x + offset.x/2;
			offsetY = InitPos.y + offset.y/2;
			offsetXx = InitPos.x - offset.x/2;
			offsetYy = InitPos.y - offset.y/2;

			targets.Add (new Vector3 (offsetX, offsetY, InitPos.z));
			targets.Add (new Vector3 (offsetXx, offsetY, InitPos.z));
			targets.Add (new Vector3 (offsetXx, offsetYy, InitPos.z));
			targets.Add (new Vector3 (offsetX, offsetYy, InitPos.z));
		}
		if (null == RectTrans)
		{
			RectTrans = GetComponent<RectTransform>();
		}
		index = 0;
		index++;
		targetPos = targets[index];
		// The glide always restarts at corner 0 and heads for corner 1, even when the corners were
		// reused.
		RectTrans.anchoredPosition3D = new Vector3 (offsetX, offsetY, InitPos.z);
		gameObject.SetActive (true);
	}

	private void OnDisable()
	{
		// Disabling stops the loop until the next StartPlay.
		index = -1;
		gameObject.SetActive (false);
	}

	void Update()
	{
		if (index != -1)
		{
			if (RectTrans.anchoredPosition3D == targetPos) {
				index++;
				index = index % 4;
				// Wraps 3 back to 0, closing the loop.
				targetPos = targets[index];
			}
			RectTrans.anchoredPosition3D = Vector3.MoveTowards(RectTrans.anchoredPosition3D, targetPos, Time.deltaTime * speed);
		}
	}
}
