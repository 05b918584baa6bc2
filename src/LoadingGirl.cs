/*
 * Animates this object's Image by loading all sprites under "Image/xunludonghua" and stepping to
 * the next one, wrapping at the end, whenever the accumulated time exceeds 1/FPS.
 */
using UnityEngine;
using UnityEngine.UI;



public class LoadingGirl : MonoBehaviour
{

    Image anim;

    Sprite[] sprites;

    public int FPS = 15;//动画帧数

    void Awake()
    {
        sprites = Resources.LoadAll<Sprite>("Image/xunludonghua");
        anim = transform.GetComponent<Image>();
    }


    float mDelta = 0f;//累计时间    
    int mIndex = 0;//当前索引

    void Update()
    {
        mDelta += Time.deltaTime;
        float secondPerFrame = 1f / FPS;
        if (mDelta > secondPerFrame)
        {
            // The leftover time after one frame period is kept, so at FPS 15, 0.07 s steps once
            // and leaves about 0.0033 s; at most one frame advances per Update.
            mDelta = (secondPerFrame > 0f) ? mDelta - secondPerFrame : 0f;
            if (++mIndex >= sprites.Length)
            {
                mIndex = 0;
            }
            if (mIndex < sprites.Length)
            {
                anim.sprite = sprites[mIndex];
            }
        }
    }





}
