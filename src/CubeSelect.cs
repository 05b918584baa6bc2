/*
 * Highlights the last tapped object named Cube in red through EasyTouch's simple-tap event,
 * returning the previously highlighted one to a fixed blue.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class CubeSelect : MonoBehaviour {

	GameObject cube;

    void OnEnable() {
        EasyTouch.On_SimpleTap += On_SimpleTap;
    }

    void OnDisable() {
        EasyTouch.On_SimpleTap -= On_SimpleTap;
    }

    void OnDestroy() {
        EasyTouch.On_SimpleTap -= On_SimpleTap;
    }
	
	void Start () {
		cube = null;
	}


    void On_SimpleTap(Gesture gesture) {

        if (gesture.pickedObject != null && gesture.pickedObject.name == "Cube") {

			// Resets the previous cube first, so at most one stays red; retapping the same cube
			// leaves it red.
			ResteColor();

			cube = gesture.pickedObject;

			// Change the color
			cube.GetComponent<Renderer>().material.color = Color.red;
        }
	}

    void ResteColor() {

		if (cube!=null){
			cube.GetComponent<Renderer>().material.color = new Color(60/255f,143/255f,201/255f);
		}
    }
}
