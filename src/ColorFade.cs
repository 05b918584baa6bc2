/*
 * Fades a UI graphic's alpha up or down within a fixed two-second window. FadeIn or FadeOut
 * records the start time and direction, and Update steps alpha each frame until the window ends,
 * then clears the direction. A finished fade-out also moves the object to first sibling.
 */
using UnityEngine;

public class ColorFade : MonoBehaviour
{
    private UnityEngine.UI.MaskableGraphic graphic;

    private ColorFade.FadeType fadetype;

    private float fadeTime;

    /// <summary>
    /// At speed 1, alpha moves 0.5 per second, so a full 0→1 fade just fits this window. At speed
    /// 0.5, alpha moves only 0.5 before the window ends.
    /// </summary>
    private float fadeLast = 2f;

    private float speed = 1f;

    // Use this for initialization
    private void Start()
    {
        this.graphic = this.transform.GetComponent<UnityEngine.UI.MaskableGraphic>();
    }

    // Update is called once per frame
    private void Update()
    {
        // fadeTime starts at 0, so before any call this branch runs only during the first two
        // seconds, and with type none it does nothing.
        if (this.fadeTime + this.fadeLast > Time.time)
        {
            switch (this.fadetype)
            {
                case ColorFade.FadeType.fadein:
                {
                    float a = this.graphic.color.a + this.speed * Time.deltaTime / 2f;
                    if (a > 1f)
                    {
                        a = 1f;
                    }
                    // RGB is forced to white each frame, so any tint is lost once a fade runs.
                    this.graphic.color = new Color(1f, 1f, 1f, a);
                    break;
                }
                case ColorFade.FadeType.fadeout:
                {
                    float a2 = this.graphic.color.a - this.speed * Time.deltaTime / 2f;
                    if (a2 < 0f)
                    {
                        a2 = 0f;
                    }
                    this.graphic.color = new Color(1f, 1f, 1f, a2);
                    break;
                }
            }
        }
        else
        {
            switch (this.fadetype)
            {
                case ColorFade.FadeType.fadein:
                    break;
                case ColorFade.FadeType.fadeout:
                    // The first sibling draws first under a UI parent, which puts the faded-out
                    // object behind its siblings.
                    this.transform.SetAsFirstSibling();
                    break;
            }
            // Reset on every frame after the window, so Update does nothing until the next FadeIn
            // or FadeOut.
            this.fadetype = ColorFade.FadeType.none;
        }
    }

    public void FadeIn(float speed)
    {
        // The speed is kept, so later calls without one reuse it.
        this.speed = speed;
        this.FadeIn();
    }

    public void FadeIn()
    {
        this.fadetype = ColorFade.FadeType.fadein;
        this.fadeTime = Time.time;
    }

    public void FadeOut()
    {
        this.fadetype = ColorFade.FadeType.fadeout;
        this.fadeTime = Time.time;
    }

    private enum FadeType
    {
        none,

        fadein,

        fadeout
    }
}
