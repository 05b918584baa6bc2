/*
 * Each frame, turns light1 to one of three fixed Euler rotations picked by the main camera's yaw;
 * light2 must also be assigned or nothing happens.
 */
using UnityEngine;

public class CameraLight : MonoBehaviour
{
    public GameObject light1;
    public GameObject light2;

    public Color color1;
    public Color color2;

	void Start()
	{

	}

	void Update()
	{
		if (Camera.main == null || light1 == null || light2 == null)
		{
			return;
		}

		// A yaw of exactly 160 fits neither band and falls to the else branch, as does anything at
		// or below 60 or at or above 300.
		if (Camera.main.transform.eulerAngles.y < 160 &&
				Camera.main.transform.eulerAngles.y > 60)
		{
			light1.transform.eulerAngles = new Vector3(20, -50);
		}
		else if (Camera.main.transform.eulerAngles.y > 160 &&
				Camera.main.transform.eulerAngles.y < 300)
		{
			light1.transform.eulerAngles = new Vector3(20, 5);
		}
		else
		{
			light1.transform.eulerAngles = new Vector3(150, -30);
		}
	}
}
