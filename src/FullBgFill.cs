/*
 * Scales this object's Image at Awake so its native-size rect covers the whole screen while
 * keeping its aspect ratio.
 */
using UnityEngine;
using UnityEngine.UI;

public class FullBgFill : MonoBehaviour {
    private void Awake()
    {
        Image image = gameObject.GetComponent<Image>();
        if(null != image)
        {
            image.SetNativeSize();
            float imageW = 0;
            float imageH = 0;
            imageW = image.rectTransform.sizeDelta.x;
            imageH = image.rectTransform.sizeDelta.y;
            float x = MainGame.screenW / imageW;
            float y = MainGame.screenH / imageH;
            // Max picks the cover scale: 1280x720 on a 1920x1200 screen gives 1.5 and 1.67, so
            // 1.67 is used and the image overflows horizontally.
            float s = Mathf.Max(x, y);
            image.rectTransform.localScale = new Vector3(s, s, 0);
        }
    }
}
