/*
 * Switches a red-packet panel off and a list of replacement objects on, or the reverse; StartInit
 * must run before ShowOld, which uses the redPack transform StartInit looks up.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TeldeRia.Common.Data;

public class SendRedPacketNew : MonoBehaviour
{

    private Transform redPack;

    public List<GameObject> NewRedPackObjs = new List<GameObject>();


    public void StartInit()
    {
        redPack = transform.Find("NewPacketPanel/redPack");

    }

    public void ShowOld(bool show)
    {
        redPack.gameObject.SetActive(!show);
        this.gameObject.SetActive(!show);
        for (int i = 0; i < NewRedPackObjs.Count; i++)
        {
            NewRedPackObjs[i].SetActive(show);
        }
    }
}
