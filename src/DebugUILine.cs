/*
 * Draws blue editor gizmo outlines around every UI graphic that is a raycast target, marking the
 * areas that receive pointer hits.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugUILine : MonoBehaviour {
	static Vector3[] fourCorners = new Vector3[4];
    //用来画出UI Image范围 辅助开发
	void OnDrawGizmos()
	{
		// 获取所有打开了射线检测的UI
		var unityGraphics = FindObjectsOfType<MaskableGraphic>();
		foreach(MaskableGraphic thisUIRenderer in unityGraphics)
		{
            if (!thisUIRenderer.raycastTarget) continue;

			RectTransform thisRectTransform = thisUIRenderer.transform as RectTransform;
			thisRectTransform.GetWorldCorners(fourCorners);

			// 设定为蓝色，申明绘制线条
			Gizmos.color = Color.blue;
			for (int i=0;i<4;i++)
			{
                // (i+1)%4 joins corner 3 back to corner 0, closing the rectangle.
                Gizmos.DrawLine(fourCorners[i], fourCorners[(i+1)%4]);
			}
		}
	}
}
