/*
 * On start, widens the RectTransform 56 units past its anchors on each side, 112 in all, with no
 * vertical offset.
 */
using UnityEngine;

public class LoginVedioIponeComfort : MonoBehaviour {

	// Use this for initialization
	void Start () {
        this.GetComponent<RectTransform>().offsetMax = new Vector2(56f, 0);
        this.GetComponent<RectTransform>().offsetMin = new Vector2(-56f, 0);
    }
}
