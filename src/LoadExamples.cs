/*
 * Loads a scene by name when LoadExample is called, replacing the current scene.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class LoadExamples : MonoBehaviour {

    public void LoadExample(string level) {

        Application.LoadLevel(level);
    }
}
