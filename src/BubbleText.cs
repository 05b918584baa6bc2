/*
 * Text bubble that destroys itself once lifeTime seconds have passed, fading out linearly over its
 * last second.
 */
using UnityEngine;
using UnityEngine.UI;

public class BubbleText : MonoBehaviour
{
    public Text Content { get; private set; }

    public float lifeTime = 3f;

    float passTime = 0;

    void Awake()
    {
        Content = gameObject.GetComponent<Text>();
    }

    void Update()
    {
        if (passTime >= lifeTime)
        {
            Destroy(gameObject);
        }
        else
        {
            var leftTime = lifeTime - passTime;
            // With lifeTime 3, at passTime 2.5 the time left is 0.5, so alpha becomes 0.5.
            if(leftTime < 1)
            {
                var color = Content.color;
                color.a = leftTime;
                Content.color = color;
            }
            passTime += Time.deltaTime;
        }
    }
}
