/*
 * Turns this object each frame toward the UI camera when it is on the UI layer, or toward the main
 * camera otherwise, rotating only around the vertical axis.
 */
using UnityEngine;
public class LookAtMainCamera : MonoBehaviour
{
    private Camera targetCamera;
    private Transform _root;
    // Use this for initialization
    void Start()
    {
        Refresh();
    }
    public void Refresh()
    {
        // Without a parent, no camera is chosen and Update does nothing.
        if (transform.parent == null)
        {
            NKDebugTool.LogError("--------------------LookAtMainCamera：添加错误 === 可能添加到非强化特效上");
            return;
        }
        Transform rootTransform = transform.parent;
        _root = rootTransform.parent;
        if (gameObject.layer == LayerMask.NameToLayer("UI"))
        {
            this.targetCamera = MainGame.currentMainGame.UICamera;
        }
        else
        {
            this.targetCamera = MainGame.currentMainGame.m_MainCamera;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (this.targetCamera != null)//UI显示中可能出现没有有效的targetcamera
        {
            Vector3 pos = this.targetCamera.gameObject.transform.position;
            // Using the object's own height for the target keeps the rotation level.
            transform.transform.LookAt(new Vector3(pos.x, transform.transform.position.y, pos.z));
        }
    }
}
