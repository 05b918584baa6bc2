/*
 * Moves a UI element along an ellipse whose size and center come from a shared
 * UICreateRoleMoveTool2.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICreateRoleCircle2 : MonoBehaviour
{
    public float curRadian = 0;
    public float tarRadian = 0;
    public string boneName;
    public int index = 0;
    public float yValue;
    public float radian;  // 弧度
    public RectTransform rect;
    public Vector3 oldP = Vector3.zero;
    public Vector3 newP = Vector3.zero;
    UICreateRoleMoveTool2 uicrm;

    void Awake()
    {
        rect = this.GetComponent<RectTransform>();
    }

    /// <summary>
    /// Must run before OnDrag, which reads speed, radii and center from this tool.
    /// </summary>
    public void InitData(UICreateRoleMoveTool2 uicrm)
    {
        this.uicrm = uicrm;
    }

    internal void OnDrag(float offset)
    {
        curRadian += uicrm.speed * offset;
        // Subtracting longRadius puts the ellipse's top at the center: curRadian π/2 gives offset
        // (0, 0), while 0 gives (shortRadius, -longRadius).
        Vector3 offsetNewP = new Vector3((uicrm.shortRadius * Mathf.Cos(curRadian)), uicrm.longRadius * Mathf.Sin(curRadian) - uicrm.longRadius, 0);
        Vector3 p = uicrm.CenterPosOffset + offsetNewP;
        rect.anchoredPosition3D = p;
    }
}
