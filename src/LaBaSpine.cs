using UnityEngine;

public class LaBaSpine : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Returns straight away without doing anything.
	/// </summary>
	public void Play()
	{
		
	}
}
