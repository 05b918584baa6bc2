/*
 * Steps a sprite array through one Image: Play, called directly or through the Image extension,
 * resets the counters, and Update shows the next sprite every rate frames until the array runs
 * out.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 序列帧动画播放（帧片都在一张图内)
/// </summary>
public class SequenceFrameAnimation : MonoBehaviour {

    public Sprite[] sprites;
    private bool playing;
    /// <summary>
    /// With rate 3, sprite 0 shows on the third Update after Play and sprite 1 on the sixth.
    /// </summary>
    private int rate = 3;/* 多少帧换一次*/
    private int currentRateCounter;
    private int currrntIndex;

    private Image image;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if(playing)
        {
            currentRateCounter++;
            if(currentRateCounter >= rate)
            {
                currentRateCounter = 0;
                // A null array or passing the last index ends playback, leaving the last sprite
                // shown.
                if(sprites != null && currrntIndex < sprites.Length)
                {
                    image.sprite = sprites[currrntIndex];
                    currrntIndex++;
                }else
                {
                    playing = false;/* 动画回放完了*/
                }
            }
        }

        // Holding N restarts playback on this object's own Image.
        if(Input.GetKey(KeyCode.N)) {
            Play(transform.GetComponent<Image>());
        }
    }

    public void Play(Image image)
    {
        playing = true;
        currentRateCounter = 0;
        currrntIndex = 0;
        this.image = image;
    }
}

public static class ImagePlaySequenceFrameAnimation{
    /// <summary>
    /// 播放序列帧动画
    /// </summary>
    /// <param name="image"></param>
    public static void PlaySequenceFrameAnimation(this Image image)
    {
        // Images without the component are left untouched.
        SequenceFrameAnimation _pf = image.GetComponent<SequenceFrameAnimation>();
        if(_pf != null)
        {
            _pf.Play(image);
        }
    }
}
