using UnityEngine;

/// <summary>
/// Declares no behaviour; its Start and Update methods are empty.
/// </summary>
public class LaBaLine : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
