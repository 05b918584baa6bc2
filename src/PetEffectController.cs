/*
 * Shows or hides the child effect pet_efx_shengsou01 whenever EVE_ShowPetEffect is published,
 * taking the flag from the event's first argument.
 */
using TeldeRia.Common.EvnetSystem;
using UnityEngine;

public class PetEffectController : MonoBehaviour
{
    Transform _effectTrans;

    void Awake()
    {
        _effectTrans = transform.Find("pet_efx_shengsou01");
        if (_effectTrans != null)
        {
            _effectTrans.gameObject.AddComponent<UIEffectOrder>();
        }
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_ShowPetEffect, ShowEffect);
    }

    void Start()
    {

    }

    void Update()
    {

    }
    void ShowEffect(LogicEventType e, params object[] t)
    {
        // Does nothing if the child was not found in Awake.
        if (_effectTrans == null) return;
        bool param = (bool)t[0];
        _effectTrans.gameObject.SetActive(param);
    }
}
