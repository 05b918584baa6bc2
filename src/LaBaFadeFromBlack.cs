/*
 * Covers the screen with a one-pixel GUITexture, fades it from opaque black to transparent over
 * one second, and then deactivates its own object.
 */
using UnityEngine;

public class LaBaFadeFromBlack : MonoBehaviour {

	GUITexture m_guiTexture;
	Color From = Color.black;
	Color To = Color.clear;
	float DurationTime = 1.0f;
	public float StartTime;

	// Use this for initialization
	void Awake () {

		m_guiTexture = this.gameObject.GetComponent<GUITexture> ();

		if (m_guiTexture == null) {
			m_guiTexture = this.gameObject.AddComponent<GUITexture> ();
		}
			
		this.gameObject.transform.position = Vector3.zero;
		this.gameObject.transform.localScale = new Vector3 (100.0f, 100.0f, 100.0f);
		m_guiTexture.texture = new Texture2D (1, 1);
		m_guiTexture.enabled = true;
		// The inset uses the screen size read in Awake.
		m_guiTexture.pixelInset = new Rect (0f, 0f, Screen.width,Screen.height);
		m_guiTexture.color = From;
	}

	void Start () {
		StartTime = 0f;
	}

	void Update () {
		// At StartTime 0.5 the lerp factor is 0.5, giving black at alpha 0.5.
		StartTime += Time.deltaTime;
		if (StartTime <= DurationTime) {
			m_guiTexture.color = Color.Lerp (From, To, StartTime/DurationTime);
		} else if (StartTime > DurationTime) {
			// Start runs once per component, so reactivating the object does not reset StartTime.
			this.gameObject.SetActive (false);
		}
	}
}
