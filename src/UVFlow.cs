/*
 * Scrolls the main texture offset by u_speed and v_speed per second of Time.time, and stops
 * updating while the renderer is off-screen.
 */
using UnityEngine;

public class UVFlow : MonoBehaviour {
    public float u_speed;
    public float v_speed;


    void Start () {
	
	}
	
	void Update () {
        Vector2 v = new Vector2(Time.time * u_speed, Time.time * v_speed);
        this.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", v);
	}
    void OnBecameVisible()
    {
        enabled = true;
    }

    void OnBecameInvisible()
    {
        enabled = false;
    }
}
