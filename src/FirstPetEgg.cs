/*
 * Shows a countdown on an egg button until the role's first pet can be claimed, then switches the
 * button into a claimable state. Refresh works out the remaining seconds from the role's
 * GainPetTicks, and Update counts them down each frame, replaying the spine animation on a timer.
 * Before the time is up, a click plays the animation and shows a random hint; after it, a click
 * sends the pet-gain command. The EVE_GainFirstPet event hides the whole object.
 */
using UnityEngine;
using UnityEngine.UI;

using Spine.Unity;

using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Common.EvnetSystem;

public class FirstPetEgg : MonoBehaviour
{
	private Text _textCountDown;
    private Button _btn;
    private Transform _selectEffect;
    private bool _isCounting;
    private float _countDown;
    private SkeletonGraphic _skeletonGraphic;

    private float _lastPlaySpineTime;
    private Transform _uiEffect;

    private GameObject kelingqu;

    /// <summary>
    /// Every write goes through SetCountDownText, so each per-frame decrement in Update also
    /// redraws the label.
    /// </summary>
    public float CountDown
    {
        get
        {
            return _countDown;
        }
        set
        {
            _countDown = value;
            SetCountDownText();
        }
    }

	void Awake()
	{
        _textCountDown = transform.Find("Text").GetComponent<Text>();
        _btn = transform.GetComponent<Button>();
        _selectEffect = transform.Find("SelectEffect");
        _skeletonGraphic = transform.GetComponent<SkeletonGraphic>();
        _uiEffect = transform.Find("ui_item_jidan");

        kelingqu = transform.Find("Image").gameObject;

        _btn.onClick.AddListener(OnClickEggBtn);

        // The handler only deactivates this object, so the egg disappears once the first pet is
        // granted.
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_GainFirstPet, OnGainFirstPet);

        LanguagesManager.Instance.SetTextsInChildren(transform);
	}

	void Start()
	{
        Refresh();
	}

    /// <summary>
    /// The countdown is recomputed from the stored ticks each time the object is re-enabled, so
    /// time spent disabled is accounted for.
    /// </summary>
    void OnEnable()
    {
        Refresh();
    }

	void Update()
	{
        // This timer keeps running in both states; it replays the animation every 5 seconds while
        // counting and every 2 seconds once the egg is ready.
        _lastPlaySpineTime += Time.deltaTime;

        if (_isCounting)
        {
            if (_lastPlaySpineTime >= 5 && _skeletonGraphic != null)
            {
                _skeletonGraphic.Play("animation", false, false);
                _lastPlaySpineTime = 0;
            }
            CountDown -= Time.deltaTime;
            // Clamping to 0 keeps the label at "00:00" before ShowSelectEffect(true) switches to
            // the ready state and stops counting.
            if (CountDown <= 0)
            {
                CountDown = 0;
                _isCounting = false;
                ShowSelectEffect(true);
            }
        }
        else if (_lastPlaySpineTime >= 2 && _skeletonGraphic != null)
        {
            _skeletonGraphic.Play("animation", false, false);
            _lastPlaySpineTime = 0;
        }
	}

    private void Refresh()
    {
        if (GameGlobal.Data.roleData == null)
        {
            return;
        }

        // The tick difference is scaled by 0.001, so it is treated as milliseconds; for example,
        // 90000 ticks ahead gives 90 seconds, shown as "01:30".
        CountDown = (GameGlobal.Data.roleData.GainPetTicks - TeldeRia.Util.TimeManager.GetCorrectLocalTimeTick()) * 0.001f;

        // A positive remainder starts counting, because ShowSelectEffect(false) sets _isCounting.
        if (CountDown > 0)
        {
            ShowSelectEffect(false);
        }
        else
        {
            ShowSelectEffect(true);

            // 引导
            UISystem.guideManager.CheckFirstPetGuide();
        }
    }

    private void SetCountDownText()
    {
        // Minutes are not capped at 59; for example, 125.7 gives "02:05", and 6000 gives "100:00".
        int min = (int)(CountDown / 60);
        int sec = (int)(CountDown % 60);

        string sMin = min.ToString();
        string sSec = sec.ToString();
        if (min < 10)
        {
            sMin = "0" + sMin;
        }
        if (sec < 10)
        {
            sSec = "0" + sSec;
        }

        _textCountDown.text = sMin + ":" + sSec;
    }

    /// <summary>
    /// True means the ready state: the text is hidden, counting stops, the ui_item_jidan effect is
    /// hidden, and SelectEffect and Image are shown. False means the reverse.
    /// </summary>
    private void ShowSelectEffect(bool isShow)
    {
        _textCountDown.gameObject.SetActive(!isShow);
        _isCounting = !isShow;
        _uiEffect.gameObject.SetActive(!isShow);
        _selectEffect.gameObject.SetActive(isShow);

        kelingqu.SetActive(isShow);
    }

    private void OnClickEggBtn()
    {
        if (CountDown > 0)
        {
            // A 1-second gap stops rapid clicks from restarting the animation.
            if (_skeletonGraphic != null && _lastPlaySpineTime >= 1)
            {
                 _skeletonGraphic.Play("animation", false, false);
                 _lastPlaySpineTime = 0;
            }

            HintMsgView.Hint(GameGlobal.GetLang(GetRandomHint()));
            
        }
        else
        {
            // The pet-gain command is sent with an empty string payload.
            string strPacket = string.Empty;

				GameNetworkManager.tcpClient.SendData(TeldeRia.Network.Core.TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, strPacket, (int)TCPServerCmds.CMD_SPR_PET_GAIN_PET)); 
        }
    }

    private void OnGainFirstPet(LogicEventType e, params object[] t)
    {
        transform.gameObject.SetActive(false);
    }

    private string[] _hintList;
    private string GetRandomHint()
    {
        // The PetEggTalk text is localized and split on '|' only once, then cached for later
        // clicks.
        if (_hintList == null)
        {
            string s = GameGlobal.GetLang(DataTableManager.Get<ConfigSystemParams>().GetValueByName("PetEggTalk"));
            _hintList = s.Split('|');
        }

        if (_hintList.Length > 0)
        {
            // Random.Range with ints excludes the upper bound, so r is always a valid index.
            int r = Random.Range(0, _hintList.Length);
            return _hintList[r];
        }

        return string.Empty;
    }
}
