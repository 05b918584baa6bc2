/*
 * Runs a 20-second countdown each time the object is enabled, showing the remaining seconds as
 * text and as a radial fill, and deactivates the object when the count reaches zero. It also
 * stores an end time so the count can be corrected when the app resumes.
 */
using UnityEngine;
using UnityEngine.UI;
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Util;

public class PetReviveColdDown : MonoBehaviour
{
    private Text _textCD;
    private Image _imgCD;
    private float countDown;
    private bool isCountDown;
    private float _endTimeTick; // 到时间点时，这个时间点的tick

    private float CountDown
    {
        get { return countDown; }
        set
        {
            countDown = value;
            _textCD.text = countDown.ToString("F0");
            // The fill is the fraction of 20 seconds left, e.g. 5 seconds gives 0.25.
            _imgCD.fillAmount = value / 20;
        }
    }

    void Awake()
    {
        _textCD = transform.Find("text").GetComponent<Text>();
        _imgCD = transform.Find("image").GetComponent<Image>();

        LanguagesManager.Instance.SetTextsInChildren(transform);
    }

    void Start()
    {
    }

    void Update()
    {
        if (isCountDown)
        {
            CountDown -= Time.deltaTime;
            if (CountDown <= 0)
            {
                gameObject.SetActive(false);
            }
        }
    }

    void OnEnable()
    {
        // The end time is kept in milliseconds: 20000 is the same 20 seconds that CountDown starts
        // from.
        _endTimeTick = TimeManager.GetCorrectLocalTime() + 20000;
        CountDown = 20;
        isCountDown = true;
        _imgCD.fillAmount = 1;
    }

    void OnDisable()
    {
        isCountDown = false;
        _imgCD.fillAmount = 1;
    }


    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            var diff = (_endTimeTick - TimeManager.GetCorrectLocalTime());
            if (diff <= 0)
            {
                CountDown = 0;
                gameObject.SetActive(false);
            }
            else
            {
                // Milliseconds left become seconds, e.g. 7500 gives 7.5, because Update does not
                // advance the count while the app is paused.
                CountDown = diff * 0.001f;
            }
        }
    }
}
