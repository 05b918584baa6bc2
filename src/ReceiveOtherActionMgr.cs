/*
 * Lazily created singleton that applies another role's current action to its view. It first clears
 * the view's action flags and destroys any objects recorded for the role. It then sets the flag
 * for the action, hides or shows the weapon, switches the dissolve and transparency effects, and
 * may attach a prop or effect. Attached objects are kept in a dictionary by role ID, so the next
 * SetOtherAction call for that role removes them before adding new ones.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TeldeRia.Client.GameObjects;
using TeldeRia;
using TeldeRia.Util;
using TeldeRia.Common;

public class ReceiveOtherActionMgr
{
    private static ReceiveOtherActionMgr instance;
    //坐骑拿着的装备的挂点路径
    private readonly string mountEquipPointPath = "zuoqi/Dummy001/Bip01/Bip01 Pelvis/Bip01 Spine/MountPoint/Dummy001/Bip001/Bip001 Prop1";
    /// <summary>
    /// Hand point used when the role is not mounted; LoadEffect also uses it as the parent when a
    /// loaded equip has none.
    /// </summary>
    private readonly string roleEquipPointPath = "Dummy001/Bip001/Bip001 Prop1";
    //角色身上的特效
    private Dictionary<int, List<GameObject>> roleEffectDic = new Dictionary<int, List<GameObject>>();

    /// <summary>
    /// Created on first access and never replaced, so the effect dictionary lives as long as the
    /// process.
    /// </summary>
    public static ReceiveOtherActionMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ReceiveOtherActionMgr();
            }
            return instance;
        }
    }

    public void SetOtherAction(RoleInfo role)
    {
        // Returning here leaves the view's flags and the role's recorded effects unchanged.
        if (role.RoleData == null || role.RoleData.RoleAction == null || role.View == null) { return; }

        TeldeRia.Client.Entity.RoleView view = role.View;
        // All flags are cleared first, so only the flag for the current action ends up true.
        view.CharacterAnimationInfo.IsTrans = false;
        view.CharacterAnimationInfo.IsCaiJi = false;
        view.CharacterAnimationInfo.IsCaiJi_1 = false;
        view.CharacterAnimationInfo.IsWabao = false;
        view.CharacterAnimationInfo.IsFishing_2 = false;
        view.CharacterAnimationInfo.IsUseGood = false;
        view.CharacterAnimationInfo.IsMount = false;
        view.CharacterAnimationInfo.IsInductiveSoul = false;
        string effectPath = string.Empty;
        string pointPath = string.Empty;
        // Old effects go before the switch, so effects from an earlier action never pile up on a
        // new one.
        DelRoleEffect(role.RoleData.RoleID);
        GameObject effect = null;
        switch (role.RoleData.RoleAction.Action)
        {
            // Trans gives a point but no effect name, so the load step after the switch does
            // nothing for it; only dissolve and transparency are turned on here.
            case (int)EDoingSthActionType.Trans:      //变身
                view.CharacterAnimationInfo.IsTrans = true;
                effectPath = string.Empty;
                pointPath = "Effectroot";
                NKFxproMgr.Instance.OnSetTransferDissolve(role.Id, role.GameObj, 1, true, true);
                NKFxproMgr.Instance.OnSetTransparentLightting(role.Id, role.GameObj, 1, true, true);
                break;
            case (int)EDoingSthActionType.CaiJi:      //采集变身点
                long timeNow = TimeManager.GetCorrectLocalTimeTick();
                // This stays negative until StartTime plus ContinuedTime has passed. For example,
                // start 1000, duration 500 and now 1200 give -300, so the gather pose is shown and
                // the weapon hidden. Once the value reaches zero, only the flag is cleared.
                long timeLeft = timeNow - (role.RoleData.RoleAction.StartTime + role.RoleData.RoleAction.ContinuedTime);
                if (timeLeft < 0)
                {
                    view.CharacterAnimationInfo.IsCaiJi = true;
                    effectPath = string.Empty;
                    pointPath = string.Empty;
                    GlobalMethod.HideWuqi(role.GameObj);
                }
                else
                {
                    view.CharacterAnimationInfo.IsCaiJi = false;
                }
                break;
            case (int)EDoingSthActionType.CaiJi_1:      //采集变身点过长
                long timeNow_1 = TimeManager.GetCorrectLocalTimeTick();
                long timeLeft_1 = timeNow_1 - (role.RoleData.RoleAction.StartTime + role.RoleData.RoleAction.ContinuedTime);
                if (timeLeft_1 < 0)
                {
                    view.CharacterAnimationInfo.IsCaiJi_1 = true;
                    effectPath = string.Empty;
                    pointPath = string.Empty;
                    GlobalMethod.HideWuqi(role.GameObj);
                }
                else
                {
                    view.CharacterAnimationInfo.IsCaiJi_1 = false;
                }
                break;
            case (int)EDoingSthActionType.Wabao:     //挖宝变身点
            case (int)EDoingSthActionType.WabaoLoop:     //挖宝变身点
                view.CharacterAnimationInfo.IsWabao = true;
                effectPath = "chutou";
                // HorseDbID above zero means mounted, so the prop goes to the hand point under the
                // mount rig.
                pointPath = role.RoleData.HorseDbID > 0 ? mountEquipPointPath : roleEquipPointPath;
                // The wabao effect is attached under Effectroot and recorded right away; the prop
                // itself is loaded after the switch.
                Transform effectParent = role.GameObj.transform.Find("Effectroot");

                effect = null;
                effect = GlobalMethod.AddEffect(effectParent.gameObject, "wabao", null);
                AddRoleEffect(role.RoleData.RoleID, effect);
                GlobalMethod.HideWuqi(role.GameObj);
                break;
            case (int)EDoingSthActionType.InductiveSoul:     //引导灵魂变身点
                // This adds only an Effectroot effect: no effect name is set and the weapon's
                // visibility is left as it was.
                view.CharacterAnimationInfo.IsInductiveSoul = true;
                //挂点
                Transform effectParent1 = role.GameObj.transform.Find("Effectroot");
                //特效
                effect = GlobalMethod.AddEffect(effectParent1.gameObject, "soul_fly", null);
                AddRoleEffect(role.RoleData.RoleID, effect);
                break;
            case (int)EDoingSthActionType.Shuangshuangshouyuzhe:      //钓鱼
                view.CharacterAnimationInfo.IsFishing_2 = true;
                effectPath = "yugan";
                pointPath = role.RoleData.HorseDbID > 0 ? mountEquipPointPath : roleEquipPointPath;
                GlobalMethod.HideWuqi(role.GameObj);
                break;
            // This shows the weapon again without touching the dissolve or transparency state.
            case (int)EDoingSthActionType.PrepareInInductiveSoul://准备进入引导灵魂
                effectPath = string.Empty;
                pointPath = string.Empty;
                GlobalMethod.ShowWuqi(role.GameObj);
                break;
            default:
                effectPath = string.Empty;
                pointPath = string.Empty;
                // The weapon comes back only when the role is not mounted; dissolve and
                // transparency are switched off with -1 and false.
                if (role.RoleData.HorseDbID <= 0)
                {
                    GlobalMethod.ShowWuqi(role.GameObj);
                }
                if (role.GameObj != null)
                {
                    NKFxproMgr.Instance.OnSetTransferDissolve(role.Id, role.GameObj, -1, false, true);
                    NKFxproMgr.Instance.OnSetTransparentLightting(role.Id, role.GameObj, -1, false, true);
                }
                break;
        }

        // Of the shown cases, only Wabao, WabaoLoop and fishing set both strings.
        if (effectPath != string.Empty && pointPath != string.Empty)
        {
            bool isTrans = NKFxproMgr.Instance.useFxPro && role.RoleData.RoleAction.Action == (int)EDoingSthActionType.Trans;
            if (isTrans)
            {
                GlobalMethod.DelayAct(2.0f, () =>
                {
                    if (role == null || role.GameObj == null) return;
                    LoadEffect(role.GameObj, role.RoleData.RoleID, pointPath, effectPath);
                });
            }
            else
            {
                LoadEffect(role.GameObj, role.RoleData.RoleID, pointPath, effectPath);
            }
        }
    }

    /// <summary>
    /// Attaches effectPath under pointPath, using the mount hand point if pointPath is not found.
    /// Effectroot goes through AddEffect; any other point is treated as equipment and goes through
    /// AddEquip, whose callback places the loaded object.
    /// </summary>
    public void LoadEffect(GameObject roleObj, int roleId, string pointPath, string effectPath)
    {
        if (roleObj == null) return;
        //挂点
        Transform effectParent = roleObj.transform.Find(pointPath);
        if (effectParent == null)
        {
            effectParent = roleObj.transform.Find(mountEquipPointPath);
        }
        //特效
        GameObject effect = null;
        if (pointPath == "Effectroot")
        {
            effect = GlobalMethod.AddEffect(effectParent.gameObject, effectPath, null);
        }
        else
        {
            effect = GlobalMethod.AddEquip(effectParent, effectPath, (ABLoaderData a, GameObject b) =>
            {
                // A loaded object with no parent is put under the unmounted hand point, or the
                // mount point if that is absent, at zero local position; its rotation is reset
                // either way.
                if (b.transform.parent == null)
                {
                    effectParent = roleObj.transform.Find(roleEquipPointPath);
                    if (effectParent == null)
                    {
                        effectParent = roleObj.transform.Find(mountEquipPointPath);
                    }
                    b.transform.SetParent(effectParent);
                    b.transform.localPosition = Vector3.zero;
                }
                b.transform.localRotation = Quaternion.identity;
            });
        }

        // Only non-null results are recorded here for DelRoleEffect to destroy later.
        if (effect != null)
        {
            AddRoleEffect(roleId, effect);//将特效添加進字典保存
        }
    }

    /// <summary>
    /// 记录角色身上使用的动作特效
    /// </summary>
    /// <param name="roleId"></param>
    /// <param name="effect"></param>
    public void AddRoleEffect(int roleId, GameObject effect)
    {
        // The list is created on first use. Entries are not checked for duplicates, and the direct
        // calls in SetOtherAction record their effects without a null check.
        if (!roleEffectDic.ContainsKey(roleId))
        {
            roleEffectDic[roleId] = new List<GameObject>();
        }
        roleEffectDic[roleId].Add(effect);
    }

    /// <summary>
    /// 清除角色身上动作特效
    /// </summary>
    /// <param name="role"></param>
    public void DelRoleEffect(int role)
    {
        // Null entries, such as objects Unity has already destroyed, are skipped.
        if (roleEffectDic.ContainsKey(role))
        {
            List<GameObject> effectList = roleEffectDic[role];
            for (int i = 0; i < effectList.Count; i++)
            {
                if (effectList.Count != 0)
                {
                    if (effectList[i] != null)
                    {
                        UnityEngine.GameObject.Destroy(effectList[i]);
                    }
                }
            }
            // The whole key is removed, so the role's next AddRoleEffect starts a fresh list.
            roleEffectDic.Remove(role);
        }
    }
}
