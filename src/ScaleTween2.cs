/*
 * Once OnStart is called, makes the object pulse in Update. It jumps to a large uniform scale and
 * shrinks quickly, then swings between just above 1.2 and just below 1 at a slower rate.
 * OnCloseBtn, or disabling the object, stops the pulse and puts back the large starting scale.
 * Before the first OnStart, OriScale is still Vector3.zero.
 */
using UnityEngine;

public class ScaleTween2 : MonoBehaviour {
    private Vector3 OriScale;
    private bool isStart = false;
    public float m_BigScale = 15;
    private bool isUp = true;
    private float speed = 0.5f;
    
	public void OnStart()
    {
        isStart = true;
        isUp = false;
        OriScale = new Vector3(m_BigScale,
            m_BigScale, m_BigScale);
        // The fast rate of 5 is used only for the first shrink from the big scale. Both turning
        // points reset it to 0.5.
        speed = 5;
        transform.localScale = OriScale;
    }
	void Update () {
	    if (isStart)
        {
            if (isUp)
            {
                // The growth is proportional to the current x scale, so the change compounds. At
                // scale 1 and speed 0.5, the step is 0.5 × deltaTime.
                this.transform.localScale += Mathf.Abs(this.transform.localScale.x) * Vector3.one * speed * Time.deltaTime;
                if (this.transform.localScale.x > 1.2f)
                {
                    isUp = false;
                    speed = 0.5f;
                }
            }
            else
            {
                // Starting from 15 at speed 5, the step is 15 × 5 × deltaTime, so a frame longer
                // than 0.2 s would take the scale below zero.
                this.transform.localScale -= Mathf.Abs(this.transform.localScale.x) * Vector3.one * speed * Time.deltaTime;
                // A negative result is replaced by 0.9. The check below then switches the pulse
                // back to growing.
                if (this.transform.localScale.x < 0)
                    this.transform.localScale = Vector3.one * 0.9f;
                if (this.transform.localScale.x < 1)
                {
                    isUp = true;
                    speed = 0.5f;
                }
            }
        }
	}
    public void OnCloseBtn()
    {
        isStart = false;
        transform.localScale = OriScale;
    }
    void OnDisable()
    {
        OnCloseBtn();
    }
}
