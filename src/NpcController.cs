/*
 * Per-object component that holds effect prefabs and info references. On each enable, it sets its
 * box colliders back to non-trigger and stops its coroutines. It enables or disables itself as its
 * renderer becomes visible or invisible. For pets, refreshPetPos syncs the pet's move to a point
 * one unit along negative x from the player's own object. Most event and lifecycle handlers have
 * empty bodies.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using TeldeRia.Client.Kernel;
using TeldeRia.Common;

public class NpcController : MonoBehaviour
{
    public GameObject m_MeetEnemyEffect;
    public string m_MeetEnemyEffectBone;
    public GameObject m_DeadEffect;
    public GameObject m_DeadEffectAsPartner;
    public GameObject m_OnHitGroundEffect;
    Dictionary<Renderer, Shader> m_dicObjShader;
    public SharedGameObjectInfo m_ObjectInfo;
    public NKCharacterInfo m_CharInfo;
    public NpcInfo m_NpcInfo;
    GameObject petObj;
    PetsInfo petData;
    public float inverseTime = 0.3f;

    // Use this for initialization
    void Start()
    {
    }

    void setPlayerPetsObj(GameObject obj,PetsInfo petdata)
    {
        petObj = obj;
        petData = petdata;
    }

    void refreshPetPos(bool move)
    {
        // Returns unless this object is a pet and setPlayerPetsObj has already supplied both the
        // pet data and its object.
        if (!m_CharInfo.IsPet || petData == null || petObj==null)
        {
            return;
        }

        var gameObject = this.gameObject;
        var roleInfo = WorldSystem.Instance.PlayerSelf;
        if (roleInfo == null)
        {
            return;
        }
        var self = GameSystem.Instance.GetGameObject(roleInfo.Id);
		// Uses local, not world, position; for example, a player at local (5, 0, 2) gives a pet
		// target of (4, 0, 2).
		var pos = new Vector3((self.transform).localPosition.x - 1.0f, (self.transform).localPosition.y, (self.transform).localPosition.z);
		WorldSystem.Instance.SyncOtherRoleMove(petData.Id, pos, 1.0f);
    }

    public void OnEnable()
    {
        try
        {
            foreach (var _boxCollider in this.gameObject.GetComponentsInChildren<BoxCollider>())
            {
                // GetComponentsInChildren covers this object and its active children, so every
                // active box collider is made solid again.
                _boxCollider.isTrigger = false;
            }

            // Coroutines left from an earlier activation are stopped; any exception is logged
            // through GameSystem.LogicLog instead of propagating.
            StopAllCoroutines();
        }
        catch (Exception _e)
        {
            GameSystem.LogicLog("[Error]:Exception:{0}\n{1}", _e.Message, _e.StackTrace);
        }
    }

    public void OnBornReset()
    {
    }

    void OnDisable()
    {

    }


    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerEnter(Collider col)
    {
        // Reacts only to colliders on the AirWall layer.
        if (col.gameObject.layer == (LayerMask.NameToLayer("AirWall")))
        {
            var gameObject = this.gameObject;
            var roleInfo = WorldSystem.Instance.GetCharInfoByObj(gameObject);
            var npcInfo = roleInfo.CastNpcInfo();
            var obj = GameSystem.Instance.GetSharedGameObjectInfo(gameObject);
        }
    }

    #region Event

    public void OnEventMeetEnemy()
    {
    }

    public void OnEventDead(int npcType)
    {
    }
    #endregion

    #region 特殊处理

    /// <summary> 空血 </summary>
    public void OnEventEmptyBlood()
    {
    }
    #endregion

    void OnBecameVisible()
    {
        // Re-enabling runs OnEnable again, which resets the colliders and stops coroutines each
        // time the renderer comes into view.
        this.enabled = true;
    }

    void OnBecameInvisible()
    {
        // While disabled off screen, Update is no longer called on this component.
        this.enabled = false;
    }
}
