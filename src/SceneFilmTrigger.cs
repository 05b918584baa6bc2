/*
 * Fires once: when a Leader-tagged collider enters, it stops auto pathing, plays the drama named
 * filmName on the drama camera, then destroys itself.
 */
using UnityEngine;
using TeldeRia.Common;
using TeldeRia.Client.Scene;

public class SceneFilmTrigger : MonoBehaviour
{
    public string filmName;

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Leader"))
        {
            WorldSystem.Instance.StopAutoFindRoad(true);
            DramaManager.Share.StartPlay(new ClientDrama(), true, DramaManager.Share.dramaCamera, filmName);
            GameObject.Destroy(gameObject);
            return;
        }

       
    }
}
