/*
 * Drives every HuDie_Brige object registered with SceneObjectManger together. It sends Stand1 when
 * a Leader-tagged collider enters and Stand when it leaves. Stay sends Stand1 once more, when the
 * registered count matches the count SceneObjDataMgr holds, so objects added to the list after
 * entry are included; isEnter blocks further repeats until exit.
 */
using UnityEngine;

public class HuDieBrigeTrigger : MonoBehaviour {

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
            PlayAni("Stand1");
        }
    }


    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.CompareTag("Leader") && !isEnter)
        {
            if (SceneObjectManger.Instance.allSceneObjects.ContainsKey(SceneObjectScriptType.HuDie_Brige) && SceneObjDataMgr.Instance.ObjDataList.ContainsKey(SceneObjectScriptType.HuDie_Brige) && SceneObjectManger.Instance.allSceneObjects[SceneObjectScriptType.HuDie_Brige].Count == SceneObjDataMgr.Instance.ObjDataList[SceneObjectScriptType.HuDie_Brige].Count)
            {
                isEnter = true;
                PlayAni("Stand1");
            }
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.CompareTag("Leader"))
        {
            isEnter = false;
            PlayAni("Stand");
        }
    }

    void PlayAni(string name)
    {
        if (SceneObjectManger.Instance.allSceneObjects.ContainsKey(SceneObjectScriptType.HuDie_Brige))
        {
            var hdList = SceneObjectManger.Instance.allSceneObjects[SceneObjectScriptType.HuDie_Brige];
            for (int i=0;i<hdList.Count;i++)
            {
                // Uses the default random start offset so the objects do not animate in step; a
                // list entry without HuDieBrige throws here.
                hdList[i].GetComponent<HuDieBrige>().PlayAnimation(name);
            }
        }
    }
}
