/*
 * Shows and launches every FeiYu_Brige object registered with SceneObjectManger while a
 * Leader-tagged collider is inside this trigger, and resets and hides them when it leaves.
 * Entering starts them at once. Staying starts them a second time, once, when the registered list
 * has reached the count SceneObjDataMgr holds for that type. Exiting clears that latch.
 */
using UnityEngine;

public class FeiyuBrigeTrigger : MonoBehaviour {

	/// <summary>
	/// Latch so the Stay check calls Play at most once per visit; only OnTriggerExit clears it.
	/// </summary>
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
            Play();
        }
    }

    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.CompareTag("Leader") && !isEnter)
        {
            // Play runs again only once the manager holds as many FeiYu_Brige objects as the data
            // list expects, so objects added to the list after entry are started too.
            if (SceneObjectManger.Instance.allSceneObjects.ContainsKey(SceneObjectScriptType.FeiYu_Brige) && SceneObjDataMgr.Instance.ObjDataList.ContainsKey(SceneObjectScriptType.FeiYu_Brige) && SceneObjectManger.Instance.allSceneObjects[SceneObjectScriptType.FeiYu_Brige].Count == SceneObjDataMgr.Instance.ObjDataList[SceneObjectScriptType.FeiYu_Brige].Count)
            {
                isEnter = true;
                Play();
            }         
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.CompareTag("Leader"))
        {
            isEnter = false;

            if (SceneObjectManger.Instance.allSceneObjects.ContainsKey(SceneObjectScriptType.FeiYu_Brige))
            {
                var fyList = SceneObjectManger.Instance.allSceneObjects[SceneObjectScriptType.FeiYu_Brige];
                for (int i=0;i<fyList.Count;i++)
                {
                    fyList[i].GetComponent<FeiyuBrige>().Reset();
                    fyList[i].SetActive(false);
                }
            }
        }
    }

    void Play()
    {
        if (SceneObjectManger.Instance.allSceneObjects.ContainsKey(SceneObjectScriptType.FeiYu_Brige))
        {
            var fyList = SceneObjectManger.Instance.allSceneObjects[SceneObjectScriptType.FeiYu_Brige];
            for (int i = 0; i < fyList.Count; i++)
            {
                fyList[i].SetActive(true);
                // Each object receives its list index, so the order in allSceneObjects decides the
                // value StartFly gets.
                fyList[i].GetComponent<FeiyuBrige>().StartFly(i);
            }
        }
    }
}
