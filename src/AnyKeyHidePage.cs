/*
 * Hides its own GameObject in the first frame after being enabled in which the left mouse button
 * is held or any touch exists; enabling it again re-arms it.
 */
using UnityEngine;

//任意地方点击隐藏面板
public class AnyKeyHidePage : MonoBehaviour
{
    private bool isalive = false;

    void OnEnable()
    {
        isalive = true;
    }

    private void Update()
    {
        if (isalive)
        {
            if (Input.GetMouseButton(0) || Input.touchCount>0)
            {
                this.gameObject.SetActive(false);
                isalive = false;
            }
        }
    }
}
