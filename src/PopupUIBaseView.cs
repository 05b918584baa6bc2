using TeldeRia.Common;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Resource;
using UnityEngine;

/// <summary>
/// Base of the queued pop-ups that show an NPC beside their message. The derived view reads npcId,
/// the two animation names and the placement of rolePoint from its config, then calls CreatModel
/// once and sets currentTime on each entry. The model stands in ani1 and plays ani2 every
/// ActionInterval seconds from currentTime.
/// </summary>
public class PopupUIBaseView : UIFramework.BaseView
{
    private const float ActionInterval = 5f;

    protected int npcId;
    protected string ani1;
    protected string ani2;
    protected Vector3 pos;
    protected Vector3 rota;
    protected Vector3 scale;
    protected Transform rolePoint;
    /// <summary>The loaded model, null until its bundle has loaded.</summary>
    protected Transform roleTran;
    protected float currentTime;
    private Animator roleAnimator;

    protected void CreatModel(Transform parent, int npcID)
    {
        NPCInfoNode npcNode = DataTableManager.Get<ConfigNPCs>().GetNPCVOByID(npcID);
        if (npcNode == null)
        {
            NKDebugTool.LogErrorFormat("npc {0} is null", npcID);
            return;
        }
        NKAssetBundleLoadMgr.Instance.OnRegistCallBack(string.Format("NPC/{0}", npcNode.ResName), (req) =>
        {
            // The view may have gone while the bundle loaded.
            if (req.m_loadObj == null || parent == null)
            {
                return;
            }
            GameObject model = (GameObject)Instantiate(req.m_loadObj);
            GameUtility.ReplaceLayerInChildren(model, LayerMask.NameToLayer("UI"));
            model.transform.SetParent(parent, false);
            roleTran = model.transform;
            roleAnimator = model.GetComponentInChildren<Animator>();
            if (roleAnimator != null)
            {
                roleAnimator.Play(ani1);
            }
        });
    }

    private void Update()
    {
        if (roleAnimator != null && Time.time - currentTime >= ActionInterval)
        {
            currentTime = Time.time;
            roleAnimator.Play(ani2);
        }
    }
}
