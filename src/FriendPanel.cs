using UnityEngine;
using UnityEngine.UI;

public class FriendPanel : MonoBehaviour {


    /// <summary>
    /// Awake, Start and Update are all empty, so this component adds no behaviour.
    /// </summary>
    void Awake () {
    }

    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
