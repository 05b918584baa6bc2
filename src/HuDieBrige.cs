/*
 * Controls one HuDie_Brige object by switching its child Animator between the Stand and Stand1
 * states and showing its child Effect while a Leader-tagged collider is inside. Its own trigger
 * callbacks and outside calls to PlayAnimation drive the same animator.
 */
using UnityEngine;

public class HuDieBrige : MonoBehaviour {

    private Animator animator;

    private bool isEnter = false;

    private GameObject effect;

	// Use this for initialization
	void Awake () {
        animator = GetComponentInChildren<Animator>();
        // Starting at a random normalized time keeps separate objects from looping in step.
        animator.Play("Stand", 0, Random.Range(0f, 1f));
        // Needs a child named Effect, because Find returns null without one and reading gameObject
        // from null throws.
        effect = transform.Find("Effect").gameObject;
	}
	
    void Start()
    {

    }

    void Update()
    {

    }


    public void PlayAnimation(string name,bool random=true)
    {
        if (random)
        {
            // The 0.2 is a normalized transition length, a fifth of the state's length, on layer
            // 0. The target state is entered at a random point between 0 and 1 of its length.
            animator.CrossFade(name, 0.2f, 0, Random.Range(0, 1f));
        }
        else
        {
            animator.CrossFade(name, 0.2f);
        }
   
     
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Leader"))
        {
            PlayAnimation("Stand1");
            effect.SetActive(true);
        }            
    }

    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.CompareTag("Leader") && !isEnter)
        {
            // Replays Stand1 once, when the registered count matches SceneObjDataMgr's, and
            // isEnter then blocks repeats until exit.
            if (SceneObjectManger.Instance.allSceneObjects.ContainsKey(SceneObjectScriptType.HuDie_Brige) && SceneObjDataMgr.Instance.ObjDataList.ContainsKey(SceneObjectScriptType.HuDie_Brige) && SceneObjectManger.Instance.allSceneObjects[SceneObjectScriptType.HuDie_Brige].Count == SceneObjDataMgr.Instance.ObjDataList[SceneObjectScriptType.HuDie_Brige].Count)
            {
                isEnter = true;
                PlayAnimation("Stand1");
                effect.SetActive(true);
            }
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.CompareTag("Leader"))
        {
            isEnter = false;
            PlayAnimation("Stand");
            effect.SetActive(false);
        }
    }

}
