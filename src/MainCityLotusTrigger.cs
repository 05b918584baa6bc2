/*
 * When a collider tagged Leader enters, moves LotusObj to this trigger's world position.
 */
using UnityEngine;

public class MainCityLotusTrigger : MonoBehaviour
{
    public GameObject LotusObj;

	void Start () {
		
	}
	
	void Update () {
		
	}

    void OnTriggerEnter(Collider col)
    {
        if (!col.gameObject.CompareTag("Leader"))
        {
            return;
        }

        LotusObj.transform.position = this.transform.position;
    }
}
