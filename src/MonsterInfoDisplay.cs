/*
 * Shows a monster's name and health bar on a pooled UI object that follows a target transform.
 * Awake takes that object from DisplayPool and finds its label and slider, which the setters below
 * use. SetDisplayInfo fills them from an NpcInfo and tweens the bar; with isSubBlood it also
 * starts a timer that makes Update hide them after ten seconds. The hide event and ResetUI hide
 * them, and OnDestroy returns the object to the pool.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TeldeRia.Client.GameObjects;
using TeldeRia.Common.EvnetSystem;

public class MonsterInfoDisplay : MonoBehaviour
{
	NpcInfo _npcinfo;

	public Color _MonsterNameColor=Color.white;
	public float height;
	public Transform Target;

	private Text txt_monsterName;

	private string MonsterNameText;

	private Slider sld_blood;
	private float _slideValue;
	private Tweener tw;
	private int monsterId;
	public float ModelHeight;
	private float pixcelOffset_;
	public bool isSubBlood;
	public float changeHp;

	public string MonsterName
	{
		get
		{
			return MonsterNameText;
		}
		set
		{
			if (MonsterNameText != value)
			{
				MonsterNameText = value;
				txt_monsterName.text = value;
			}
		}
	}

	public float SliderValue
	{
		get
		{
			return _slideValue;
		}
		set
		{
			// A zero or negative ratio hides the name and bar and sets the bar to full with no
			// tween; _slideValue keeps its old value.
			if (value <= 0)
			{
				ResetUI();
				sld_blood.value = 1;
				return;
			}

			// An equal value starts no new tween.
			if (_slideValue == value)
			{
				return;
			}
			_slideValue = value;
			sld_blood.DOValue(value, 0.2f).SetEase(Ease.Linear);
		}
	}

	public Color MonsterNameColor
	{
		set
		{
			_MonsterNameColor = value;
			txt_monsterName.color = _MonsterNameColor;
		}
	}

	public int MonsterId
	{
		set
		{
			monsterId = value;
		}
	}

	public float pixcelOffset
	{
		get{return pixcelOffset_;}
		set{
			pixcelOffset_=value;
			if(displayObject!=null)
			{
				displayObject.GetComponent<UIFollowTarget>().pixelOffetPercentage = pixcelOffset;
			}
		}
	}
	void Awake()
	{
		checkAddMonsterUI();
	}
	// Use this for initialization
	void Start ()
	{
		MonoEventManager.Subscribe(gameObject, LogicEventType.Eve_HideHurtMonsterBlood, HideHurtMonsterBlood);
	}

	float countDown;
	bool isStart;
	void Update()
	{
		// countDown restarts at each SetDisplayInfo call with isSubBlood; once it passes 10
		// seconds, ResetUI clears isStart, which stops the count.
		if (!isStart)
			return;
			if (countDown > 10)
			{
				ResetUI();
			}
		countDown += Time.deltaTime;
	}

	void HideHurtMonsterBlood(LogicEventType e, object[] T)
	{
		NpcInfo npc = T[0] as NpcInfo;
		// T[1] must hold a bool or this cast throws; true hides this display whatever NPC T[0]
		// names.
		bool isShow = (bool)T[1];
		if (npc != null && _npcinfo != null && npc.Id == _npcinfo.Id)
		{
			ResetUI();
		}
		//如果全部隐藏
		if (isShow)
		{
			ResetUI();
		}
	}

	GameObject displayObject;

	public void SetDisplayInfo(NpcInfo info)
	{
		if (info != null)
		{
			if(isSubBlood)
			{
				countDown=0;
				isStart=true;
				if (!sld_blood.gameObject.activeInHierarchy)
				{
					// For example, Hp 40, changeHp 10 and HpMAX 100 give 0.5 before the tween
					// moves the bar to 0.4.
					sld_blood.value = (info.Hp + changeHp) / info.HpMAX;
					changeHp = 0;
				}

				sld_blood.gameObject.SetActive(true);
				txt_monsterName.gameObject.SetActive(true);
				MonsterId = info.Id;
				_npcinfo = info;
				MonsterName = info.Name;
				ShowDisplayInfo();
			}
			// Runs even when isSubBlood is false, so the bar tweens without being activated or
			// timed; Hp 30 of HpMAX 60 gives 0.5.
			SliderValue = info.Hp / (float)info.HpMAX;
		}
	}

	void ShowDisplayInfo()
	{
		if (null == Target || null == SpeechBubbleManager.single.monsterInfoParentTrans)
		{
			return;
		}
		
		refreshDisplay();
	}

	UIFollowTarget uf;
	void refreshDisplay(){
		uf.Target = Target;
		uf.pixelOffetPercentage = height;
		uf.modelHei = ModelHeight;
		MonsterName = MonsterNameText;
		MonsterNameColor = _MonsterNameColor;
		displayObject.gameObject.SetActive(true);
		uf.pixelOffetPercentage = pixcelOffset;
	}

	private void checkAddMonsterUI(){
		if(displayObject!=null){
			return;
		}
		
		displayObject = DisplayPool.Instance.GetMonsterDisplay(SpeechBubbleManager.single.monsterInfoParentTrans);
		uf=displayObject.GetComponent<UIFollowTarget> ();
		if (uf == null) {
			uf=(UIFollowTarget)displayObject.AddComponent(typeof(UIFollowTarget));
		}
		
		// The pooled object needs children named Label_SkillName and Slider, or Find returns null
		// and this line throws.
		txt_monsterName = displayObject.transform.Find("Label_SkillName").gameObject.GetComponent<Text>();
		sld_blood = displayObject.transform.Find("Slider").gameObject.GetComponent<Slider>();
	}

	public void ResetUI()
	{
		isStart=false;
		_npcinfo = null;
		MonsterId = 0;
		
		if (txt_monsterName != null){
			txt_monsterName.gameObject.SetActive(false);
		}

		if (sld_blood != null){
			sld_blood.gameObject.SetActive(false);
		}

	}

	void OnDestroy()
	{
		if (null == displayObject)
		{
			return;
		}
		ResetUI();
		// The bar is set to full before recycling, so the pooled object is reused at full.
		sld_blood.value = 1;
		DisplayPool.Instance.RecycleMonsterDisplay(displayObject);
		displayObject = null;
		MonsterId = 0;
		MonsterName = null;
	}
}
