/*
 * Sets off HuDie_Fly objects near a Leader-tagged collider. Stand3 goes only to objects within 5
 * units that are not already flying. It is sent on entry and on each Stay frame in which the
 * registered count matches SceneObjDataMgr's. On exit, every object gets Stand2, which returns it
 * to its start.
 */
using UnityEngine;

public class HuDie_Fly_Trigger : MonoBehaviour {

    private bool isEnter = false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Leader"))
        {
             PlayAni("Stand3", col.transform);
        }
    }


    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.CompareTag("Leader") && !isEnter)
        {
            if (SceneObjectManger.Instance.allSceneObjects.ContainsKey(SceneObjectScriptType.HuDie_Fly) && SceneObjDataMgr.Instance.ObjDataList.ContainsKey(SceneObjectScriptType.HuDie_Fly) && SceneObjectManger.Instance.allSceneObjects[SceneObjectScriptType.HuDie_Fly].Count == SceneObjDataMgr.Instance.ObjDataList[SceneObjectScriptType.HuDie_Fly].Count)
            {

               PlayAni("Stand3", col.transform);
            }
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.CompareTag("Leader"))
        {
            isEnter = false;
            PlayAni("Stand2", col.transform);
        }
    }

    void PlayAni(string name,Transform tran)
    {
        if (SceneObjectManger.Instance.allSceneObjects.ContainsKey(SceneObjectScriptType.HuDie_Fly))
        {
            var hdList = SceneObjectManger.Instance.allSceneObjects[SceneObjectScriptType.HuDie_Fly];
            for (int i=0;i<hdList.Count;i++)
            {
                var hudie = hdList[i].GetComponent<HuDie_Fly>();
                if (name == "Stand3")
                {
                    // Objects already in flight are skipped, so they are not restarted; distance
                    // is measured from the leader's position at this call.
                    if (!hudie.flying && Vector3.Distance(tran.position,hdList[i].transform.position)<5f)
                    {
                        hudie.PlayAnimation(name);
                    }
                }
                else
                {
                    // Stand2 has no distance test, so every object is reset, however far it has
                    // flown.
                    hudie.PlayAnimation(name);
                }

            }
        }
    }
}
