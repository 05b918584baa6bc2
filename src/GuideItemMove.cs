/*
 * Plays a guide animation that moves this object from btn_rolePack to img_quickCure. On the guide
 * event it waits one second, hides img_quickCure and the count text, shows img_AddquickCure and
 * starts MoveAnimCurve. Complete then hides this object and restores those three. With test set,
 * enabling the object starts the same flight at once.
 */
using UnityEngine;
using System;
using TeldeRia.Common.EvnetSystem;

public class GuideItemMove : MonoBehaviour {
	GameObject source;
	GameObject destination;
	GameObject addQuick;
	GameObject addQuickTxt;
	MoveAnimCurve mac;
	public bool test;

	void Awake()
	{
		mac = GetComponent<MoveAnimCurve> ();
		// Find returns null for a missing path, so each of these sibling paths must exist or Awake
		// throws.
		source = transform.parent.Find("RightIconBox/btn_rolePack").gameObject;
		destination = transform.parent.Find("ChatBox/chatBg/btn_quickCure/img_quickCure").gameObject;
		addQuick = transform.parent.Find ("ChatBox/chatBg/btn_quickCure/img_AddquickCure").gameObject;
		addQuickTxt = transform.parent.Find ("ChatBox/chatBg/btn_quickCure/txt_quickCureCount").gameObject;

		MonoEventManager.Subscribe (gameObject, LogicEventName.EVE_GUIDE_ANIM, LogicEventName.GROUP_GUIDE, ItemGuideCom);
		transform.Find ("item/Count").gameObject.SetActive (false);
		gameObject.SetActive (false);
	}

	private void ItemGuideCom()
	{
		Invoke ("StartPlay", 1f);
	}

	private void Complete()
	{
		gameObject.SetActive(false);
		destination.SetActive (true);
		addQuickTxt.SetActive (true);
		addQuick.SetActive(false);

		CancelInvoke ("StartPlay");
	}

	void OnEnable()
	{
		if (test)
		{
			addQuickTxt.SetActive (false);
			destination.SetActive (false);
			addQuick.SetActive (true);
			gameObject.SetActive (true);
			mac.Play (source.transform.position, destination.transform.position, Complete, true);
		}
	}

	private void StartPlay()
	{
		addQuickTxt.SetActive (false);
		destination.SetActive (false);
		addQuick.SetActive (true);
		gameObject.SetActive (true);
		mac.Play (source.transform.position, destination.transform.position, Complete, true);
	}

}
