/*
 * Drives a two-player pet breeding screen. The left slot shows the local player's
 * PetManager.CurrentActionPet, and the right slot shows a partner's pet that arrives through logic
 * events subscribed in Awake. Button handlers send invite, select, confirm, cancel and egg-accept
 * requests through GameNetworkManager, and the event callbacks redraw panels from the replies.
 * State is shared through static PetManager fields and local flags (parternerData, beginSpring,
 * selfConfirm, confirmActionActive, springCountTimeStation) that decide which buttons and hints
 * appear. After the breeding start, Update runs a countdown through the Count property.
 * ResetCurrentSpringPanel must run before any method that touches the panel transforms, because
 * only it assigns them.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PetSpringManager : MonoBehaviour
{
	/// <summary>
	/// Caches the eight probability value labels and registers every event handler, keyed to this
	/// GameObject. The panel transforms (bottomPanel, InvitePanel and the rest) are not looked up
	/// here; they stay null until ResetCurrentSpringPanel runs.
	/// </summary>
	private void Awake()
	{
		this.noramalProp1 = base.transform.Find("SYFinishPanel/Normal/Prop1/Value").GetComponent<Text>();
		this.noramalProp2 = base.transform.Find("SYFinishPanel/Normal/Prop2/Value").GetComponent<Text>();
		this.noramalProp3 = base.transform.Find("SYFinishPanel/Normal/Prop3/Value").GetComponent<Text>();
		this.noramalProp4 = base.transform.Find("SYFinishPanel/Normal/Prop4/Value").GetComponent<Text>();
		this.specialProp1 = base.transform.Find("SYFinishPanel/Special/Prop1/Value").GetComponent<Text>();
		this.specialProp2 = base.transform.Find("SYFinishPanel/Special/Prop2/Value").GetComponent<Text>();
		this.specialProp3 = base.transform.Find("SYFinishPanel/Special/Prop3/Value").GetComponent<Text>();
		this.specialProp4 = base.transform.Find("SYFinishPanel/Special/Prop4/Value").GetComponent<Text>();
		base.transform.Find("yaoqingPanel/TLZZ").GetComponent<Text>().text = GameGlobal.GetLang("只可邀请与自己组队的玩家，且队伍内人数必须等于2，邀请后，如果对方同意，双方即可开始选择所需要繁育的宠物");
		this.beginSpring = false;
		this.inviteOther = false;
		MonoEventManager.Subscribe<FetationPetProbData>(base.gameObject, LogicEventName.EVE_SetPetSpringConfirm, LogicEventName.GROUP_UI, new LogicEvnetSystem.MyAction<FetationPetProbData>(this.SetParternerPetSpringData));
		MonoEventManager.Subscribe<int, string>(base.gameObject, LogicEventName.EVE_SetSpringInviteResult, LogicEventName.GROUP_UI, new LogicEvnetSystem.MyAction<int, string>(this.setCurrentSpringInviteResult));
		MonoEventManager.Subscribe<int, string>(base.gameObject, LogicEventName.EVE_SetInviteResult, LogicEventName.GROUP_UI, new LogicEvnetSystem.MyAction<int, string>(this.setCurrentInviteResult));
		MonoEventManager.Subscribe<FetationInitData>(base.gameObject, LogicEventName.EVE_SetSpringAllPetData, LogicEventName.GROUP_UI, new LogicEvnetSystem.MyAction<FetationInitData>(this.setCurrentSpringPetsAllData));
		MonoEventManager.Subscribe(base.gameObject, LogicEventName.EVE_UpdateRolePetHuoliData, LogicEventName.GROUP_UI, new LogicEvnetSystem.MyAction(this.updateCurrentRoleHuoliValue));
		MonoEventManager.Subscribe<bool>(base.gameObject, LogicEventName.EVE_SetSpringPetDone, LogicEventName.GROUP_UI, new LogicEvnetSystem.MyAction<bool>(this.mySpringPetChooseDone));
		MonoEventManager.Subscribe<int>(base.gameObject, LogicEventName.EVE_SetSpringCount, LogicEventName.GROUP_UI, new LogicEvnetSystem.MyAction<int>(this.setSprintCount));
		MonoEventManager.Subscribe(base.gameObject, LogicEventType.EVE_PetStartSpring, new LogicEvnetSystem.LogicEventAction(this.StartSpring));
		MonoEventManager.Subscribe(base.gameObject, LogicEventName.EVE_AcceptSpringEgg, LogicEventName.GROUP_UI, new LogicEvnetSystem.MyAction(this.acceptSpringEgg));
		MonoEventManager.Subscribe<string>(base.gameObject, LogicEventName.EVE_NoticeSpringStop, LogicEventName.GROUP_UI, new LogicEvnetSystem.MyAction<string>(this.PetSpringInterruptedAction));
		// Localizes the child texts, then loads the level-frame and confirm-tick sprites for both
		// slots.
		LanguagesManager.Instance.SetTextsInChildren(base.transform);
		LanguagesManager.Instance.OnLoadSprite(base.transform.Find("leftpetpanel/lvframe/icon").GetComponent<Image>(), "pet", "N_tubiao", false, false);
		LanguagesManager.Instance.OnLoadSprite(base.transform.Find("rightpetpanel/lvframe/icon").GetComponent<Image>(), "pet", "N_tubiao", false, false);
		LanguagesManager.Instance.OnLoadSprite(base.transform.Find("rightpetpanel/confirmIcon").GetComponent<Image>(), "pet", "select", false, false);
		LanguagesManager.Instance.OnLoadSprite(base.transform.Find("leftpetpanel/confirmIcon").GetComponent<Image>(), "pet", "select", false, false);
	}

	/// <summary>
	/// Binds the inspector buttons and resolves the two model anchors. PetTrans index 0 is the left
	/// slot and index 1 is the right slot, matching the index used by every per-slot list field.
	/// </summary>
	private void Start()
	{
		this.InviteButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.inviteTeamMember));
		this.ConfirmButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.submitSelectDone));
		this.AcceptPetEgg.onClick.AddListener(new UnityEngine.Events.UnityAction(this.acceptCurrentSprintEgg));
		this.addTiliBtn = base.transform.Find("bottomPanel/ownTL/add").GetComponent<Button>();
		this.addTiliBtn.onClick.AddListener(delegate()
		{
			// Item type 4 is forwarded unchanged through the EVE_ApplyPetPropertyItem event
			// published by showPropertyItemPanel.
			this.showPropertyItemPanel(4);
		});
		// The confirm button stays hidden until a partner context and a usable cooldown state make
		// it relevant.
		this.ConfirmButton.gameObject.SetActive(false);
		this.PetTrans[0] = base.transform.Find("leftpetpanel/DZ").transform;
		this.PetTrans[1] = base.transform.Find("rightpetpanel/DZ").transform;
		// Egg buttons show tips for eggList[0] and eggList[1], so their order must match the egg
		// list order.
		this.PetEgg[0].onClick.AddListener(delegate()
		{
			this.showPetEggTips(0);
		});
		this.PetEgg[1].onClick.AddListener(delegate()
		{
			this.showPetEggTips(1);
		});
	}

	/// <summary>
	/// Returns both preview models to GlobalMethod's recycler. The model fields are not cleared
	/// here.
	/// </summary>
	public void OnExit()
	{
		GlobalMethod.RecyclePet3dModel(this.cuPetObj_Left);
		GlobalMethod.RecyclePet3dModel(this.cuPetObj_Right);
	}

	/// <summary>
	/// With no current pet, only the left hint panel is shown. A pet already marked IsInFetation ==
	/// 1 asks the server for its partner data instead of drawing locally, so the panel is filled
	/// later by an event reply. Otherwise the pet is drawn in the left slot right away.
	/// </summary>
	public void RefreshCurrentSprintPanel()
	{
		if (PetManager.CurrentActionPet == null)
		{
			this.leftTipsPanel.gameObject.SetActive(true);
			return;
		}
		PetManager.PetSpringViewShow = true;
		if (PetManager.CurrentActionPet.ClientPetData.IsInFetation == 1)
		{
			GameNetworkManager.GetCurrentSpringPetParternerData(PetManager.CurrentActionPet.ClientPetData.DbID);
		}
		else
		{
			this.setCurrentSelectPetSpringInfo(0, PetManager.CurrentActionPet.ClientPetData);
		}
	}

	/// <summary>
	/// Redraws the right side from the cached PetManager.SpringParternerData. When no partner pet
	/// is known yet, the right side shows the waiting tip instead. The confirm button is swapped in
	/// only if the cooldown allows it (confirmActionActive).
	/// </summary>
	public void setRightPanelInfo()
	{
		this.rightTipsPanel.gameObject.SetActive(false);
		this.rightTipsPanel.transform.Find("rightTips").gameObject.SetActive(false);
		this.InvitePanel.gameObject.SetActive(false);
		this.rightPetPanel.gameObject.SetActive(true);
		if (PetManager.CurrentActionPet != null && this.confirmActionActive)
		{
			this.bottomPanel.transform.Find("confirm_btn").gameObject.SetActive(false);
			this.ConfirmButton.gameObject.SetActive(true);
		}
		if (PetManager.SpringParternerData != null && PetManager.SpringParternerData.tar_data != null)
		{
			this.setParternerPetdata(PetManager.SpringParternerData.tar_data);
		}
		else
		{
			this.InvitePanel.gameObject.SetActive(false);
			this.rightPetPanel.gameObject.SetActive(false);
			this.rightTipsPanel.gameObject.SetActive(true);
			this.rightTipsPanel.transform.Find("inviteTips").GetComponent<Text>().text = GameGlobal.GetLang("对方正在选择宠物中");
			this.rightTipsPanel.transform.Find("rightTips").gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// canSpringValue is a remaining cooldown in seconds, and 0 means the pet is ready and gets
	/// drawn. Otherwise the seconds are split into day, hour, minute and second and shown as a
	/// hint. For example, 93784 gives 1 day (86400), then 7384 left gives 2 hours, 184 gives 3
	/// minutes and 4 seconds, so the text is "1" + the day word + " 02:03:04".
	/// </summary>
	private void setCurrentSpringPetPanel(int canSpringValue)
	{
		if (canSpringValue == 0)
		{
			this.setCurrentSelectPetSpringInfo(0, PetManager.CurrentActionPet.ClientPetData);
		}
		else
		{
			this.left_day = canSpringValue / 86400;
			this.left_hour = canSpringValue % 86400 / 3600;
			this.left_min = (canSpringValue % 86400 % 3600) / 60;
			this.left_sec = canSpringValue % 86400 % 3600 % 60;
			string hourText = this.left_hour.ToString();
			// Hours, minutes and seconds are zero-padded to two digits. The day count is not
			// padded.
			if (this.left_hour < 10)
			{
				hourText = "0" + this.left_hour.ToString();
			}
			string minText = this.left_min.ToString();
			if (this.left_min < 10)
			{
				minText = "0" + this.left_min.ToString();
			}
			string secText = this.left_sec.ToString();
			if (this.left_sec < 10)
			{
				secText = "0" + this.left_sec.ToString();
			}
			string timeText = string.Empty;
			if (this.left_day >= 1)
			{
				timeText = this.left_day.ToString();
			}
			// Below one day only hh:mm:ss is shown. From one day up the day count and its
			// localized unit come first. The earlier assignment at the day check is always
			// replaced by one of these two branches.
			if (this.left_day < 1)
			{
				timeText = string.Concat(new string[]
				{
					hourText,
					":",
					minText,
					":",
					secText
				});
			}
			else
			{
				timeText = string.Concat(new object[]
				{
					this.left_day,
					GameGlobal.GetLang("天"),
					" ",
					hourText,
					":",
					minText,
					":",
					secText
				});
			}
			string str = GameGlobal.GetLang("当前宠物还有") + timeText + GameGlobal.GetLang("才可进行下一次繁育！");
			HintMsgView.Hint(str);
		}
	}

	/// <summary>
	/// Handles the full state of a breeding that has already started. beginSpring is set before the
	/// left slot is drawn so that setCurrentSelectPetSpringInfo skips resending the select request.
	/// needConfirmAction is cleared so that setParternerPetdata keeps the confirm button hidden.
	/// </summary>
	private void setCurrentSpringPetsAllData(FetationInitData parternerdata)
	{
		this.beginSpring = true;
		this.needConfirmAction = false;
		this.rightTipsPanel.gameObject.SetActive(false);
		this.rightTipsPanel.transform.Find("rightTips").gameObject.SetActive(false);
		this.rightPetPanel.gameObject.SetActive(true);
		this.setCurrentSelectPetSpringInfo(0, PetManager.CurrentActionPet.ClientPetData);
		this.InvitePanel.gameObject.SetActive(false);
		this.setParternerPetdata(parternerdata.tar_data.tar_data);
		// eggList must be stored before setCurrentSprintCostInfo, because setSprintCount reads it
		// to draw the eggs when no time is left.
		if (parternerdata.egg_list != null)
		{
			this.eggList = new List<GoodsData>();
			this.eggList = parternerdata.egg_list;
		}
		this.setCurrentSprintCostInfo(parternerdata);
		this.ConfirmButton.gameObject.SetActive(false);
	}

	/// <summary>
	/// index 0 or 1 picks the egg under the matching PetEgg button. The tap does nothing until an
	/// egg list has arrived.
	/// </summary>
	private void showPetEggTips(int index)
	{
		if (this.eggList != null)
		{
			UISystem.Push(new PetTipsContext(this.eggList[index], PetTipsPanel.QuerySource.none, false), false);
		}
	}

	/// <summary>
	/// Builds a FetationPetData snapshot of the current action pet, with main_pet_type fixed at 0
	/// and owner_name taken from the logged-in role.
	/// </summary>
	private FetationPetData changeClientPetDataToFetationPetData()
	{
		return new FetationPetData
		{
			aptitude_lev = PetManager.CurrentActionPet.ClientPetData.aptitude_lev,
			constitution_aptitude = PetManager.CurrentActionPet.ClientPetData.constitution_aptitude,
			dexterity_aptitude = PetManager.CurrentActionPet.ClientPetData.dexterity_aptitude,
			gender = PetManager.CurrentActionPet.ClientPetData.gender,
			intelligence_aptitude = PetManager.CurrentActionPet.ClientPetData.intelligence_aptitude,
			main_pet_type = 0,
			model_id = PetManager.CurrentActionPet.ClientPetData.ModelID,
			MythicalType = PetManager.CurrentActionPet.ClientPetData.MythicalType,
			pet_lev = PetManager.CurrentActionPet.ClientPetData.Level,
			pet_name = PetManager.CurrentActionPet.ClientPetData.PetName,
			quality = PetManager.CurrentActionPet.ClientPetData.quality,
			stage = PetManager.CurrentActionPet.ClientPetData.stage,
			strength_aptitude = PetManager.CurrentActionPet.ClientPetData.strength_aptitude,
			totalcombatforce = PetManager.CurrentActionPet.ClientPetData.totalcombatforce,
			owner_name = GameGlobal.Data.CurrentSession.roleData.RoleName
		};
	}

	/// <summary>
	/// Spawns the partner model under the anchor for positionindex. The field is cleared first and
	/// set only when GlobalMethod invokes the callback, so the drag handlers need that callback to
	/// have run. The DragArea sibling of the anchor supplies the drag events.
	/// </summary>
	private void createCurrentPet3DModle_Right(int petid, int positionindex)
	{
		this.cuPetObj_Right = null;
		GlobalMethod.CreatPet3dModel(petid, this.PetTrans[positionindex], 100f, new Vector3(0f, 0f, -170f), delegate(GameObject go)
		{
			this.cuPetObj_Right = go;
		});
		this._dragArea_Right = this.PetTrans[positionindex].parent.Find("DragArea").GetComponent<UiItemControl>();
		this._dragArea_Right.ItemDragBegin += this.DragModelBegin_Right;
		this._dragArea_Right.ItemDrag += this.DragModel_Right;
	}

	/// <summary>
	/// Rotates the model about Y by the horizontal pointer movement since the previous drag event:
	/// -0.5 * dx * 2 equals -dx degrees. For example, a 30-pixel drag to the right turns it by -30
	/// degrees. The vertical component is computed but not applied.
	/// </summary>
	private void DragModel_Right(PointerEventData eventdata)
	{
		Vector2 pointerPos = eventdata.position;
		Vector2 dragDelta = new Vector2(pointerPos.x - this._dragStartPos.x, eventdata.position.y - this._dragStartPos.y);
		// The start position moves to the current point on each event, so every event rotates only
		// by its own step, not by the total drag distance.
		this._dragStartPos = eventdata.position;
		this.cuPetObj_Right.transform.localRotation = Quaternion.Euler(0f, -0.5f * dragDelta.x * 2f, 0f) * this.cuPetObj_Right.transform.localRotation;
	}

	/// <summary>
	/// Sets the reference point so the first drag step is measured from where the press began.
	/// </summary>
	private void DragModelBegin_Right(PointerEventData eventdata)
	{
		this._dragStartPos = eventdata.position;
	}

	/// <summary>
	/// Same as the right-side creator, but it stores the model and drag handlers for the local
	/// player's slot.
	/// </summary>
	private void createCurrentPet3DModle_Left(int petid, int positionindex)
	{
		this.cuPetObj_Left = null;
		GlobalMethod.CreatPet3dModel(petid, this.PetTrans[positionindex], 100f, new Vector3(0f, 0f, -170f), delegate(GameObject go)
		{
			this.cuPetObj_Left = go;
		});
		this._dragArea_Left = this.PetTrans[positionindex].parent.Find("DragArea").GetComponent<UiItemControl>();
		this._dragArea_Left.ItemDragBegin += this.DragModelBegin_Left;
		this._dragArea_Left.ItemDrag += this.DragModel_Left;
	}

	/// <summary>
	/// Rotates the left model by -dx degrees per drag event, measured from the previous event's
	/// position.
	/// </summary>
	private void DragModel_Left(PointerEventData eventdata)
	{
		Vector2 pointerPos = eventdata.position;
		Vector2 dragDelta = new Vector2(pointerPos.x - this._dragStartPos.x, eventdata.position.y - this._dragStartPos.y);
		this._dragStartPos = eventdata.position;
		this.cuPetObj_Left.transform.localRotation = Quaternion.Euler(0f, -0.5f * dragDelta.x * 2f, 0f) * this.cuPetObj_Left.transform.localRotation;
	}

	private void DragModelBegin_Left(PointerEventData eventdata)
	{
		this._dragStartPos = eventdata.position;
	}

	/// <summary>
	/// Draws a pet into the list entries at positionIndex. Every call in this class passes index 0
	/// and PetManager.CurrentActionPet.ClientPetData, and invitePet must not be null because it is
	/// read right away. The model always goes to the left anchor, whatever the index.
	/// </summary>
	public void setCurrentSelectPetSpringInfo(int positionIndex, PetClientData invitePet = null)
	{
		this.leftTipsPanel.gameObject.SetActive(false);
		this.leftPetPanel.gameObject.SetActive(true);
		// Drawing a pet stops any running countdown and zeroes the countdown value directly,
		// bypassing the Count setter and its network request.
		this.springCountTimeStation = false;
		this.countTimeValue = 0f;
		this.PetTrans[0] = base.transform.Find("leftpetpanel/DZ").transform;
		this.PetEgg[positionIndex].gameObject.SetActive(false);
		this.createCurrentPet3DModle_Left(invitePet.ModelID, positionIndex);
		// The Shenshou icon is hidden when MythicalType is 1 and shown for any other value.
		if (invitePet.MythicalType == 1)
		{
			this.ShenshouIcon[positionIndex].gameObject.SetActive(false);
		}
		else
		{
			this.ShenshouIcon[positionIndex].gameObject.SetActive(true);
		}
		this.Name[positionIndex].text = GameGlobal.GetLang(invitePet.PetName);
		this.Level[positionIndex].text = "LV." + invitePet.Level.ToString();
		this.PinjieIcon[positionIndex].gameObject.SetActive(true);
		this.PinjieIcon[positionIndex].LoadSprite("pet", PetManager.GetPetQualityIconName(invitePet.quality), true);
		this.PinjiValue[positionIndex].text = PetManager.GetPetPinJieInfo(invitePet.stage);
		this.SexIcon[positionIndex].gameObject.SetActive(true);
		this.SexIcon[positionIndex].LoadSprite("pet", PetManager.GetPetSexIconName(invitePet.gender), true);
		// The growth text is read from the current action pet, not from invitePet. PetManager
		// turns the template, growth and stage into the label shown in brackets.
		float growth = (float)PetManager.CurrentActionPet.ClientPetData.growth;
		string str = "(" + PetManager.GetCurrentPetGrownthType(PetManager.CurrentActionPet.ClientPetData.PetTemplateID, growth, PetManager.CurrentActionPet.ClientPetData.stage) + ")";
		this.FightValue[positionIndex].text = GameGlobal.GetLang("成长") + " " + growth.ToString() + str;
		// The aptitude stars use separate lists per slot, so the index decides which star row is
		// filled.
		if (positionIndex == 0)
		{
			GlobalMethod.SetCurrentPetStarStation(this.ZizhiStar0, invitePet.aptitude_lev);
		}
		else
		{
			GlobalMethod.SetCurrentPetStarStation(this.ZizhiStar1, invitePet.aptitude_lev);
		}
		this.LLZZValue[positionIndex].text = invitePet.strength_aptitude.ToString();
		this.TLZZValue[positionIndex].text = invitePet.constitution_aptitude.ToString();
		this.ZLZZValue[positionIndex].text = invitePet.intelligence_aptitude.ToString();
		this.MJZZValue[positionIndex].text = invitePet.dexterity_aptitude.ToString();
		this.bottomPanel.gameObject.SetActive(true);
		// The plain confirm_btn is hidden only when a partner pet is known and the cooldown allows
		// breeding. Otherwise it stays visible.
		if (this.parternerData != null && this.confirmActionActive)
		{
			this.bottomPanel.transform.Find("confirm_btn").gameObject.SetActive(false);
		}
		else
		{
			this.bottomPanel.transform.Find("confirm_btn").gameObject.SetActive(true);
		}
		this.updateCurrentRoleHuoliValue();
		this.ConfirmIcon[positionIndex].gameObject.SetActive(false);
		// Whenever a partner context exists (cached partner data, an accepted invite, or a drawn
		// partner pet) and breeding has not begun, the server is told this pet is the selection.
		// The confirm button is then reset to the select action.
		if (PetManager.SpringParternerData != null || this.PetCaptainInviteStation || this.parternerData != null)
		{
			if (!this.beginSpring)
			{
				GameNetworkManager.SetCurrentPetSpringSelectDone(PetManager.CurrentActionPet.ClientPetData.DbID);
				if (this.confirmActionActive && this.needConfirmAction)
				{
					this.bottomPanel.transform.Find("confirm_btn").gameObject.SetActive(false);
					this.ConfirmButton.gameObject.SetActive(true);
				}
				this.ConfirmButton.transform.Find("Text0").GetComponent<Text>().text = GameGlobal.GetLang("确认选择");
				this.ConfirmButton.onClick.RemoveAllListeners();
				this.ConfirmButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.submitSelectDone));
			}
		}
	}

	/// <summary>
	/// Draws the partner pet in slot 1 and stores it as parternerData, which submitSelectDone, the
	/// confirm hints and setCurrentSelectPetSpringInfo all check. It also reveals the probability
	/// panel and hides the invite and waiting panels.
	/// </summary>
	private void setParternerPetdata(FetationPetData parternerdata)
	{
		this.eggProPanel.gameObject.SetActive(true);
		this.InvitePanel.gameObject.SetActive(false);
		this.rightTipsPanel.gameObject.SetActive(false);
		this.rightTipsPanel.transform.Find("rightTips").gameObject.SetActive(false);
		this.rightPetPanel.gameObject.SetActive(true);
		int partnerSlot = 1;
		this.PetEgg[partnerSlot].gameObject.SetActive(false);
		this.parternerData = parternerdata;
		this.PetTrans[1] = base.transform.Find("rightpetpanel/DZ").transform;
		this.createCurrentPet3DModle_Right(this.parternerData.model_id, partnerSlot);
		if (parternerdata.MythicalType == 1)
		{
			this.ShenshouIcon[partnerSlot].gameObject.SetActive(false);
		}
		else
		{
			this.ShenshouIcon[partnerSlot].gameObject.SetActive(true);
		}
		this.Name[partnerSlot].text = GameGlobal.GetLang(this.parternerData.pet_name);
		this.Level[partnerSlot].text = "LV." + this.parternerData.pet_lev.ToString();
		this.PinjieIcon[partnerSlot].gameObject.SetActive(true);
		this.PinjieIcon[partnerSlot].LoadSprite("pet", PetManager.GetPetQualityIconName(this.parternerData.quality), true);
		this.PinjiValue[partnerSlot].text = PetManager.GetPetPinJieInfo(this.parternerData.stage);
		this.SexIcon[partnerSlot].gameObject.SetActive(true);
		this.SexIcon[partnerSlot].LoadSprite("pet", PetManager.GetPetSexIconName(this.parternerData.gender), true);
		float growth = (float)this.parternerData.growth;
		string str = "(" + PetManager.GetCurrentPetGrownthType(this.parternerData.PetTemplateID, growth, this.parternerData.stage) + ")";
		this.FightValue[partnerSlot].text = GameGlobal.GetLang("成长") + " " + growth.ToString() + str;
		GlobalMethod.SetCurrentPetStarStation(this.ZizhiStar1, this.parternerData.aptitude_lev);
		this.LLZZValue[partnerSlot].text = this.parternerData.strength_aptitude.ToString();
		this.TLZZValue[partnerSlot].text = this.parternerData.constitution_aptitude.ToString();
		this.ZLZZValue[partnerSlot].text = this.parternerData.intelligence_aptitude.ToString();
		this.MJZZValue[partnerSlot].text = this.parternerData.dexterity_aptitude.ToString();
		this.ConfirmIcon[partnerSlot].gameObject.SetActive(false);
		// The confirm button replaces confirm_btn only when a local pet exists, the cooldown
		// allows it, and needConfirmAction has not been cleared by a started breeding. In every
		// other case the plain button shows.
		if (PetManager.CurrentActionPet != null && this.confirmActionActive && this.needConfirmAction)
		{
			this.bottomPanel.transform.Find("confirm_btn").gameObject.SetActive(false);
			this.ConfirmButton.gameObject.SetActive(true);
		}
		else
		{
			this.bottomPanel.transform.Find("confirm_btn").gameObject.SetActive(true);
			this.ConfirmButton.gameObject.SetActive(false);
		}
		// The label and listener are reset in every case, so the button never keeps the cancel
		// action from an earlier confirmation.
		this.ConfirmButton.transform.Find("Text0").GetComponent<Text>().text = GameGlobal.GetLang("确认选择");
		this.ConfirmButton.onClick.RemoveAllListeners();
		this.ConfirmButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.submitSelectDone));
	}

	/// <summary>
	/// Writes the cooldown line in the bottom panel. index 0 means the pet can breed and sets
	/// confirmActionActive, the flag that allows the confirm button elsewhere. Any other index
	/// clears it and shows cdStr with the "before breeding again" suffix.
	/// </summary>
	public void setCurrentPetCDTime(int index, string cdStr = "")
	{
		if (this.bottomPanel != null)
		{
			Text text = this.bottomPanel.transform.Find("Text").GetComponent<Text>();
			if (text != null)
			{
				if (index == 0)
				{
					this.confirmActionActive = true;
					text.text = GameGlobal.GetLang("<color=#98C7E3FF>当前宠物可进行繁育</color>");
				}
				else
				{
					this.confirmActionActive = false;
					text.text = "<color=#F77676FF>" + cdStr + GameGlobal.GetLang("后可再次繁育") + "</color>";
					GameObject confirmBtn = this.bottomPanel.transform.Find("confirm_btn").gameObject;
					if (confirmBtn != null)
					{
						confirmBtn.SetActive(true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Puts the left side back to its empty state. Count is zeroed before springCountTimeStation is
	/// cleared, because the Count setter switches the countdown flag back on through
	/// showSpringCountTime.
	/// </summary>
	public void SetMySpringInitialStation()
	{
		this.Count = 0f;
		this.springCountTimeStation = false;
		this.leftTipsPanel.gameObject.SetActive(true);
		this.leftPetPanel.gameObject.SetActive(false);
		this.bottomPanel.gameObject.SetActive(false);
		this.eggProPanel.gameObject.SetActive(false);
		this.ConfirmIcon[0].gameObject.SetActive(false);
		this.ConfirmIcon[1].gameObject.SetActive(false);
		this.AcceptPetEgg.gameObject.SetActive(false);
		this.ConfirmButton.gameObject.SetActive(false);
		this.NextSprintTips.gameObject.SetActive(false);
	}

	/// <summary>
	/// Clears all partner state, both the local field and the static PetManager fields, and shows
	/// the invite panel again. The confirm button is rebound to submitSelectDone and hidden. As in
	/// SetMySpringInitialStation, Count must be set before the countdown flag is cleared.
	/// </summary>
	public void SetRightSpringInitialStation()
	{
		this.Count = 0f;
		this.springCountTimeStation = false;
		PetManager.SpringParternerData = null;
		this.parternerData = null;
		this.PetCaptainInviteStation = false;
		PetManager.AcceptSpringInvite = false;
		this.InvitePanel.gameObject.SetActive(true);
		this.rightTipsPanel.gameObject.SetActive(false);
		this.rightTipsPanel.transform.Find("rightTips").gameObject.SetActive(false);
		this.rightPetPanel.gameObject.SetActive(false);
		this.eggProPanel.gameObject.SetActive(false);
		this.NextSprintTips.gameObject.SetActive(false);
		this.ConfirmButton.transform.Find("Text0").GetComponent<Text>().text = GameGlobal.GetLang("确认选择");
		this.ConfirmButton.onClick.RemoveAllListeners();
		this.ConfirmButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.submitSelectDone));
		this.ConfirmButton.gameObject.SetActive(false);
		this.bottomPanel.transform.Find("confirm_btn").gameObject.SetActive(true);
	}

	/// <summary>
	/// Plays a click and publishes the item type for another handler to open the item panel.
	/// </summary>
	private void showPropertyItemPanel(int itemType)
	{
		GlobalMethod.PlayUISound("ui_5", "ui");
		LogicEvnetSystem.Publish(LogicEventName.EVE_ApplyPetPropertyItem, LogicEventName.GROUP_UI, new object[]
		{
			itemType
		});
	}

	/// <summary>
	/// Starts the countdown or the egg display first, then fills the egg probability labels from
	/// the nested tar_data.
	/// </summary>
	private void setCurrentSprintCostInfo(FetationInitData springdata)
	{
		this.setNextSpringDate(springdata);
		this.setSpringResultEggData(springdata.tar_data);
	}

	private void setNextSpringDate(FetationInitData springdata)
	{
		int left_time = springdata.left_sec;
		this.setSprintCount(left_time);
	}

	/// <summary>
	/// The countdown in seconds. Every assignment recomputes day, hour, minute and second and
	/// redraws the tip, which also turns springCountTimeStation on.
	/// </summary>
	public float Count
	{
		get
		{
			return this.countTimeValue;
		}
		set
		{
			this.countTimeValue = value;
			// A negative value is clamped to 0 and triggers one request for the pet's partner
			// data. That request needs PetManager.CurrentActionPet to be set.
			if (this.countTimeValue < 0f)
			{
				this.countTimeValue = 0f;
				GameNetworkManager.GetCurrentSpringPetParternerData(PetManager.CurrentActionPet.ClientPetData.DbID);
			}
			this.left_day = (int)this.countTimeValue / 86400;
			this.left_hour = (int)(this.countTimeValue % 86400f) / 3600;
			this.left_min = (int)(this.countTimeValue % 86400f) % 3600 / 60;
			this.left_sec = (int)(this.countTimeValue % 86400f) % 3600 % 60;
			this.showSpringCountTime();
		}
	}

	/// <summary>
	/// Each frame while counting, Count is lowered by the frame time through its setter, which
	/// redraws the tip. Once it reaches 0, the next frame stops counting, hides the tip and drops
	/// the cached partner state.
	/// </summary>
	private void Update()
	{
		if (this.Count > 0f && this.springCountTimeStation)
		{
			this.Count -= Time.deltaTime;
		}
		else if (this.Count <= 0f && this.springCountTimeStation)
		{
			this.springCountTimeStation = false;
			this.NextSprintTips.gameObject.SetActive(false);
			PetManager.SpringParternerData = null;
			this.PetCaptainInviteStation = false;
		}
	}

	/// <summary>
	/// Handles EVE_PetStartSpring, whose first argument is the remaining seconds boxed as an int.
	/// </summary>
	private void StartSpring(LogicEventType e, object[] t)
	{
		int left_time = (int)t[0];
		this.setSprintCount(left_time);
	}

	/// <summary>
	/// Handles a new remaining time. It clears the partner cache and the own-confirm flag, then
	/// chooses between two states. If no time is left, the accept-egg button and both eggs are
	/// shown. Otherwise both confirm ticks are shown and the countdown starts.
	/// </summary>
	private void setSprintCount(int left_time)
	{
		PetManager.SpringParternerData = null;
		this.PetCaptainInviteStation = false;
		this.selfConfirm = false;
		this.ConfirmButton.gameObject.SetActive(false);
		this.restTime = left_time;
		// The field is set directly so the Count setter's network call does not fire here.
		this.countTimeValue = restTime;
		this.left_day = this.restTime / 86400;
		this.left_hour = this.restTime % 86400 / 3600;
		this.left_min = (this.restTime % 86400 % 3600) / 60;
		this.left_sec = this.restTime % 86400 % 3600 % 60;
		this.clickInviteButton = false;
		// restTime is an int, so this branch runs for 0 or any negative value.
		if (restTime <= 0.5f)
		{
			this.countTimeValue = 0f;
			this.AcceptPetEgg.gameObject.SetActive(true);
			this.bottomPanel.gameObject.SetActive(false);
			PetManager.SpringParternerData = null;
			this.PetCaptainInviteStation = false;
			this.NextSprintTips.gameObject.SetActive(false);
			this.PetEgg[0].gameObject.SetActive(true);
			Image leftEggImage = this.PetEgg[0].GetComponent<Image>();
			// Egg icons are looked up in the goods config by GoodsID. When eggList is null, the
			// buttons are shown with whatever image they already have.
			if (this.eggList != null && this.eggList[0] != null)
			{
				GoodNode goodsXmlNodeByID = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(this.eggList[0].GoodsID);
				leftEggImage.LoadSprite("goods", goodsXmlNodeByID.IconCode, true);
			}
			this.PetEgg[1].gameObject.SetActive(true);
			Image rightEggImage = this.PetEgg[1].GetComponent<Image>();
			if (this.eggList != null && this.eggList[1] != null)
			{
				GoodNode goodsXmlNodeByID2 = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(this.eggList[1].GoodsID);
				rightEggImage.LoadSprite("goods", goodsXmlNodeByID2.IconCode, true);
			}
			this.springCountTimeStation = false;
		}
		else
		{
			this.ConfirmIcon[0].gameObject.SetActive(true);
			this.ConfirmIcon[1].gameObject.SetActive(true);
			this.AcceptPetEgg.gameObject.SetActive(false);
			this.bottomPanel.gameObject.SetActive(false);
			this.showSpringCountTime();
		}
	}

	/// <summary>
	/// Formats the left_* fields, filled by Count or setSprintCount, into the remaining-time tip.
	/// Calling it also marks the countdown as running, which is what makes Update start
	/// decrementing.
	/// </summary>
	private void showSpringCountTime()
	{
		this.PetCaptainInviteStation = false;
		this.springCountTimeStation = true;
		this.NextSprintTips.gameObject.SetActive(true);
		string hourText = this.left_hour.ToString();
		if (this.left_hour < 10)
		{
			hourText = "0" + this.left_hour.ToString();
		}
		string minText = this.left_min.ToString();
		if (this.left_min < 10)
		{
			minText = "0" + this.left_min.ToString();
		}
		string secText = this.left_sec.ToString();
		if (this.left_sec < 10)
		{
			secText = "0" + this.left_sec.ToString();
		}
		string timeText = string.Empty;
		if (this.left_day >= 1)
		{
			timeText = this.left_day.ToString();
		}
		if (this.left_day < 1)
		{
			timeText = string.Concat(new string[]
			{
				hourText,
				":",
				minText,
				":",
				secText
			});
		}
		else
		{
			timeText = string.Concat(new object[]
			{
				this.left_day,
				GameGlobal.GetLang("天"),
				" ",
				hourText,
				":",
				minText,
				":",
				secText
			});
		}
		this.NextSprintTips.text = GameGlobal.GetLang("剩余繁育时间：") + timeText;
	}

	/// <summary>
	/// Runs after the egg has been accepted. The panel is reset and the pet's breeding flag is
	/// cleared, locally and on the server, before CurrentActionPet is nulled, because these steps
	/// read its DbID. The selected list item is deselected last.
	/// </summary>
	private void acceptSpringEgg()
	{
		this.beginSpring = false;
		this.inviteOther = false;
		PetManager.SpringParternerData = null;
		this.parternerData = null;
		this.ResetCurrentSpringPanel();
		PetManager.SetCurrentPetSpringStation(0, PetManager.CurrentActionPet.ClientPetData.DbID);
		PetManager.CurrentActionPet.ClientPetData.IsInFetation = 0;
		GameNetworkManager.GetCurrentPetCanSpringStation(PetManager.CurrentActionPet.ClientPetData.DbID);
		PetManager.CurrentActionPet = null;
		PetManager.optimisticPetIndex = -1;
		if (PetManager.CurrentSelectPetItem != null)
		{
			PetManager.CurrentSelectPetItem.SetCurrentItemSelectStation(false);
			PetManager.CurrentSelectPetItem = null;
		}
	}

	/// <summary>
	/// Shows the interruption hint and resets the right side only if this client's invite was sent
	/// and not yet turned into a running breeding. setSprintCount clears clickInviteButton.
	/// </summary>
	private void PetSpringInterruptedAction(string tips)
	{
		if (this.clickInviteButton)
		{
			HintMsgView.Hint(tips);
			this.ConfirmIcon[0].gameObject.SetActive(false);
			this.clickInviteButton = false;
			this.SetRightSpringInitialStation();
		}
	}

	/// <summary>
	/// Logs each probability entry, then fills the labels by id: ids 1, 2, 5 and 6 go to the normal
	/// rows, and ids 3, 4, 7 and 8 to the special rows. How each string is chosen is up to
	/// PetManager.GetEggProStrFromPet.
	/// </summary>
	private void setSpringResultEggData(FetationPetProbData springData)
	{
		for (int i = 0; i < springData.pet_egg_prob.Count; i++)
		{
			NKDebugTool.LogError("UseStage=" + springData.pet_egg_prob[i].id + ", prob=" + springData.pet_egg_prob[i].petcent);
		}
		this.eggProPanel.gameObject.SetActive(true);
		this.noramalProp1.text = PetManager.GetEggProStrFromPet(springData.pet_egg_prob, 1);
		this.noramalProp2.text = PetManager.GetEggProStrFromPet(springData.pet_egg_prob, 2);
		this.noramalProp3.text = PetManager.GetEggProStrFromPet(springData.pet_egg_prob, 5);
		this.noramalProp4.text = PetManager.GetEggProStrFromPet(springData.pet_egg_prob, 6);
		this.specialProp1.text = PetManager.GetEggProStrFromPet(springData.pet_egg_prob, 3);
		this.specialProp2.text = PetManager.GetEggProStrFromPet(springData.pet_egg_prob, 4);
		this.specialProp3.text = PetManager.GetEggProStrFromPet(springData.pet_egg_prob, 7);
		this.specialProp4.text = PetManager.GetEggProStrFromPet(springData.pet_egg_prob, 8);
	}

	/// <summary>
	/// The vitality cost is MaxVitality times the PetBornEggNeedVitality system parameter, rounded
	/// up. For example, MaxVitality 150 with a rate of 0.35 gives 52.5, so the cost is 53.
	/// submitSelectDone compares this cached value against the pet's current vitality.
	/// </summary>
	private void updateCurrentRoleHuoliValue()
	{
		this.springCostVitalityValue = PetManager.CurrentActionPet.ClientPetData.MaxVitality;
		float costRate = float.Parse(DataTableManager.Get<ConfigSystemParams>().Dict["PetBornEggNeedVitality"].Value);
		this.springCostVitalityValue = Mathf.CeilToInt(springCostVitalityValue * costRate);
		this.CostTiliValue.text = this.springCostVitalityValue.ToString();
		this.OwnTiliValue.text = PetManager.CurrentActionPet.ClientPetData.vitality.ToString();
	}

	/// <summary>
	/// Sends the accept request. The screen is reset only when the EVE_AcceptSpringEgg reply
	/// reaches acceptSpringEgg.
	/// </summary>
	private void acceptCurrentSprintEgg()
	{
		GlobalMethod.PlayUISound("ui_7", "ui");
		GameNetworkManager.AcceptSpringEgg(PetManager.CurrentActionPet.ClientPetData.DbID);
	}

	/// <summary>
	/// Sends 0 as the pet id when no pet is chosen yet, so an invite can go out before a pet is
	/// picked.
	/// </summary>
	private void inviteTeamMember()
	{
		GlobalMethod.PlayUISound("ui_5", "ui");
		int t_home_petID = 0;
		if (PetManager.CurrentActionPet != null)
		{
			t_home_petID = PetManager.CurrentActionPet.ClientPetData.DbID;
		}
		GameNetworkManager.SendMySpringInviteData(t_home_petID);
	}

	/// <summary>
	/// Restores the invite panel only while no partner pet is displayed, and cancels any pending
	/// Invoke calls on this component.
	/// </summary>
	private void cancleCurrentInvite()
	{
		if (!this.rightPetPanel.gameObject.activeSelf)
		{
			this.InvitePanel.gameObject.SetActive(true);
			this.rightTipsPanel.gameObject.SetActive(false);
			base.CancelInvoke();
		}
	}

	/// <summary>
	/// Handles invite and confirm updates by result code. Code 2 moves to the waiting-for-partner
	/// state, reports the selected pet if partner data is not cached yet, and blanks the
	/// probabilities with dashes. Code 3 shows the tip and restores the invite panel. Codes 4 and 5
	/// mark the partner as confirmed or unconfirmed. Any other code is ignored.
	/// </summary>
	private void setCurrentSpringInviteResult(int result, string tips)
	{
		this.inviteOther = false;
		if (result == 2)
		{
			if (PetManager.SpringParternerData == null && PetManager.CurrentActionPet != null && PetManager.CurrentActionPet.ClientPetData != null && PetManager.CurrentActionPet.ClientPetData.DbID != 0)
			{
				GameNetworkManager.SetCurrentPetSpringSelectDone(PetManager.CurrentActionPet.ClientPetData.DbID);
			}
			this.InvitePanel.gameObject.SetActive(false);
			this.rightTipsPanel.gameObject.SetActive(true);
			this.rightTipsPanel.transform.Find("rightTips").gameObject.SetActive(true);
			this.PetCaptainInviteStation = true;
			this.rightTipsPanel.transform.Find("inviteTips").GetComponent<Text>().text = GameGlobal.GetLang("对方正在选择宠物中");
			if (PetManager.CurrentActionPet != null)
			{
				this.eggProPanel.gameObject.SetActive(true);
				this.bottomPanel.transform.Find("confirm_btn").gameObject.SetActive(false);
				this.ConfirmButton.gameObject.SetActive(true);
			}
			this.noramalProp1.text = "<color=#71D3AAFF>-</Color>";
			this.noramalProp2.text = "<color=#71D3AAFF>-</Color>";
			this.noramalProp3.text = "<color=#71D3AAFF>-</Color>";
			this.noramalProp4.text = "<color=#71D3AAFF>-</Color>";
			this.specialProp1.text = "<color=#71D3AAFF>-</Color>";
			this.specialProp2.text = "<color=#71D3AAFF>-</Color>";
			this.specialProp3.text = "<color=#71D3AAFF>-</Color>";
			this.specialProp4.text = "<color=#71D3AAFF>-</Color>";
		}
		else if (result == 3)
		{
			HintMsgView.Hint(GameGlobal.GetLang(tips));
			this.InvitePanel.gameObject.SetActive(true);
			this.rightTipsPanel.gameObject.SetActive(false);
			this.rightTipsPanel.transform.Find("rightTips").gameObject.SetActive(false);
		}
		else if (result == 4)
		{
			this.setCurrentSelectStation(1, true);
		}
		else if (result == 5)
		{
			this.setCurrentSelectStation(1, false);
		}
	}

	/// <summary>
	/// Index 0 is the local player and 1 is the partner; only index 0 updates selfConfirm.
	/// Unselecting clears both ticks and rebinds confirm to submitSelectDone. Selecting one's own
	/// pet turns the button into a cancel action. When both ticks are on, the button hides and the
	/// start hint shows.
	/// </summary>
	private void setCurrentSelectStation(int index, bool selected)
	{
		if (index == 0)
		{
			this.selfConfirm = selected;
		}
		if (this.confirmActionActive)
		{
			this.bottomPanel.transform.Find("confirm_btn").gameObject.SetActive(false);
			this.ConfirmButton.gameObject.SetActive(true);
		}
		if (!selected)
		{
			this.ConfirmIcon[0].gameObject.SetActive(selected);
			this.ConfirmIcon[1].gameObject.SetActive(selected);
			this.ConfirmButton.transform.Find("Text0").GetComponent<Text>().text = GameGlobal.GetLang("确认选择");
			this.ConfirmButton.onClick.RemoveAllListeners();
			this.ConfirmButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.submitSelectDone));
		}
		else
		{
			this.ConfirmIcon[index].gameObject.SetActive(true);
			if (index == 0)
			{
				this.ConfirmButton.transform.Find("Text0").GetComponent<Text>().text = GameGlobal.GetLang("取消选择");
				this.ConfirmButton.onClick.RemoveAllListeners();
				this.ConfirmButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.cancleCurrentSelect));
			}
		}
		// Both ticks are checked after the update, so it does not matter which side confirms last.
		if (this.ConfirmIcon[0].gameObject.activeSelf && this.ConfirmIcon[1].gameObject.activeSelf)
		{
			this.ConfirmButton.gameObject.SetActive(false);
			if (PetManager.CurrentActionPet != null && PetManager.CurrentActionPet.ClientPetData != null && this.parternerData != null)
			{
				HintMsgView.Hint(string.Format(GameGlobal.GetLang("【{0}】与【{1}】成功开始繁育，请耐心等待"), GameGlobal.GetLang(PetManager.CurrentActionPet.ClientPetData.PetName), GameGlobal.GetLang(this.parternerData.pet_name)));
			}
		}
		else if (selected && index == 0)
		{
			if (this.parternerData != null)
			{
				HintMsgView.Hint(string.Format(GameGlobal.GetLang("繁育宠物确认成功，请等待【{0}】确认"), this.parternerData.owner_name));
			}
		}
		else if (selected && index == 1 && this.parternerData != null)
		{
			HintMsgView.Hint(string.Format(GameGlobal.GetLang("【{0}】已确认繁育宠物，等待您的确认"), this.parternerData.owner_name));
		}
	}

	/// <summary>
	/// Result 0 means the invite went out: the client waits for a reply and records
	/// clickInviteButton so an interruption can be reported. Any other result shows the tip and
	/// brings the invite panel back.
	/// </summary>
	private void setCurrentInviteResult(int result, string tips)
	{
		if (result == 0)
		{
			this.InvitePanel.gameObject.SetActive(false);
			this.rightTipsPanel.gameObject.SetActive(true);
			this.rightTipsPanel.transform.Find("rightTips").gameObject.SetActive(false);
			this.rightTipsPanel.transform.Find("inviteTips").GetComponent<Text>().text = GameGlobal.GetLang("请等待对方回复");
			this.inviteOther = true;
			this.clickInviteButton = true;
		}
		else
		{
			HintMsgView.Hint(tips);
			this.InvitePanel.gameObject.SetActive(true);
			this.rightTipsPanel.gameObject.SetActive(false);
			this.rightTipsPanel.transform.Find("rightTips").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Runs the checks in order and stops at the first failure: a partner pet must exist, the
	/// current vitality must cover springCostVitalityValue, and the two genders must differ. The
	/// confirmation text then depends on whether the partner has already confirmed
	/// (ConfirmIcon[1]). The actual request is sent from the message box.
	/// </summary>
	private void submitSelectDone()
	{
		GlobalMethod.PlayUISound("ui_5", "ui");
		if (this.parternerData == null)
		{
			HintMsgView.Hint(string.Format(GameGlobal.GetLang("请先等待对方选择所需要繁育的宠物"), new object[0]));
			return;
		}
		if (this.springCostVitalityValue > PetManager.CurrentActionPet.ClientPetData.vitality)
		{
			HintMsgView.Hint(string.Format(GameGlobal.GetLang("【{0}】活力不足{1}，无法繁育"), GameGlobal.GetLang(PetManager.CurrentActionPet.ClientPetData.PetName), this.springCostVitalityValue.ToString()));
			return;
		}
		if (this.parternerData != null && PetManager.CurrentActionPet.ClientPetData.gender == this.parternerData.gender)
		{
			HintMsgView.Hint(GameGlobal.GetLang("繁育的两个宠物，必须为异性"));
			return;
		}
		if (!this.ConfirmIcon[1].gameObject.activeSelf)
		{
			string content = string.Format(GameGlobal.GetLang("确认将【{0}】进行繁育操作？"), GameGlobal.GetLang(PetManager.CurrentActionPet.ClientPetData.PetName));
			string[] btn = new string[]
			{
				GameGlobal.GetLang("取消"),
				GameGlobal.GetLang("确定")
			};
			this.showPopPanel(GameGlobal.GetLang("提示"), content, btn, 1);
		}
		else if (this.ConfirmIcon[1].gameObject.activeSelf)
		{
			string content2 = string.Format(GameGlobal.GetLang("是否确认将【{0}】与对方的【{1}】进行繁育操作？"), GameGlobal.GetLang(PetManager.CurrentActionPet.ClientPetData.PetName), GameGlobal.GetLang(this.parternerData.pet_name));
			string[] btn2 = new string[]
			{
				GameGlobal.GetLang("取消"),
				GameGlobal.GetLang("确定")
			};
			this.showPopPanel(GameGlobal.GetLang("提示"), content2, btn2, 1);
		}
	}

	/// <summary>
	/// Withdraws this client's confirmation. The server reply comes back through
	/// mySpringPetChooseDone(false).
	/// </summary>
	private void cancleCurrentSelect()
	{
		GameNetworkManager.CancleMyChooseConfirm(PetManager.CurrentActionPet.ClientPetData.DbID);
	}

	/// <summary>
	/// A null tar_data resets the right side to the waiting state. main_pet_type 1 carries the
	/// partner's pet: if this client had already confirmed, that confirmation is withdrawn, then
	/// the pet and probabilities are redrawn. main_pet_type 0 refreshes only the probabilities.
	/// Other values are ignored.
	/// </summary>
	private void SetParternerPetSpringData(FetationPetProbData springData)
	{
		if (springData.tar_data == null)
		{
			this.SetRightSpringInitialStation();
			this.InvitePanel.gameObject.SetActive(false);
			this.rightTipsPanel.gameObject.SetActive(true);
			this.ConfirmButton.gameObject.SetActive(false);
			this.rightTipsPanel.transform.Find("rightTips").gameObject.SetActive(true);
			this.rightTipsPanel.transform.Find("inviteTips").GetComponent<Text>().text = GameGlobal.GetLang("对方正在选择宠物中");
		}
		else if (springData.tar_data.main_pet_type == 1)
		{
			if (this.selfConfirm)
			{
				HintMsgView.Hint(string.Format(GameGlobal.GetLang("由于【{0}】更换了生育宠物，请重新选择"), springData.tar_data.owner_name));
				this.cancleCurrentSelect();
			}
			this.rightPetPanel.gameObject.SetActive(true);
			this.rightTipsPanel.gameObject.SetActive(false);
			this.rightTipsPanel.transform.Find("rightTips").gameObject.SetActive(false);
			this.setParternerPetdata(springData.tar_data);
			this.setSpringResultEggData(springData);
		}
		else if (springData.tar_data.main_pet_type == 0)
		{
			this.setSpringResultEggData(springData);
		}
	}

	/// <summary>
	/// Forwards the server's confirm state for the local player to slot 0.
	/// </summary>
	private void mySpringPetChooseDone(bool choose)
	{
		if (choose)
		{
			this.setCurrentSelectStation(0, true);
		}
		else
		{
			this.setCurrentSelectStation(0, false);
		}
	}

	/// <summary>
	/// Shows a message box. When the callback reports button 2 and index is 1, the current pet's
	/// confirmation is sent. Button 1 only plays a sound, and button 3 does nothing.
	/// </summary>
	private void showPopPanel(string title, string content, string[] btn, int index = 0)
	{
		HintMsgView.ShowMessageBox(GameGlobal.GetLang(title), content, btn, delegate(int i)
		{
			switch (i)
			{
			case 1:
				GlobalMethod.PlayUISound("ui_8", "ui");
				break;
			case 2:
				GlobalMethod.PlayUISound("ui_5", "ui");
				if (index == 1)
				{
					GameNetworkManager.SetMyChooseConfirm(PetManager.CurrentActionPet.ClientPetData.DbID);
				}
				break;
			case 3:
				break;
			}
		}, "default", false, 0, 0, true, true, null, false);
	}

	/// <summary>
	/// Looks up and caches every panel transform, which the rest of the class depends on, then
	/// hides everything except the left hint and the invite panel. It sets confirmActionActive
	/// false and needConfirmAction true and rebinds confirm to submitSelectDone. Shared PetManager
	/// partner data is left untouched.
	/// </summary>
	public void ResetCurrentSpringPanel()
	{
		this.bottomPanel = base.transform.Find("bottomPanel").transform;
		this.leftTipsPanel = base.transform.Find("leftTips").transform;
		this.rightTipsPanel = base.transform.Find("inviteTips").transform;
		this.leftPetPanel = base.transform.Find("leftpetpanel").transform;
		this.rightPetPanel = base.transform.Find("rightpetpanel").transform;
		this.eggProPanel = base.transform.Find("SYFinishPanel").transform;
		this.InvitePanel = base.transform.Find("yaoqingPanel").transform;
		this.confirmActionActive = false;
		this.springCountTimeStation = false;
		this.needConfirmAction = true;
		this.leftTipsPanel.gameObject.SetActive(true);
		this.InvitePanel.gameObject.SetActive(true);
		this.rightTipsPanel.gameObject.SetActive(false);
		this.rightTipsPanel.transform.Find("rightTips").gameObject.SetActive(false);
		this.leftPetPanel.gameObject.SetActive(false);
		this.rightPetPanel.gameObject.SetActive(false);
		this.bottomPanel.gameObject.SetActive(false);
		this.eggProPanel.gameObject.SetActive(false);
		this.ConfirmIcon[0].gameObject.SetActive(false);
		this.ConfirmIcon[1].gameObject.SetActive(false);
		this.AcceptPetEgg.gameObject.SetActive(false);
		this.ConfirmButton.gameObject.SetActive(false);
		this.NextSprintTips.gameObject.SetActive(false);
		this.ConfirmButton.transform.Find("Text0").GetComponent<Text>().text = GameGlobal.GetLang("确认选择");
		this.ConfirmButton.onClick.RemoveAllListeners();
		this.ConfirmButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.submitSelectDone));
		this.selfConfirm = false;
	}

	/// <summary>
	/// All per-slot lists are indexed 0 for the local pet (left) and 1 for the partner (right).
	/// </summary>
	public List<Image> ShenshouIcon;

	public List<Text> Name;

	public List<Text> Level;

	public List<Image> ConfirmIcon;

	public List<Image> PinjieIcon;

	public List<Text> PinjiValue;

	public List<Image> SexIcon;

	public List<Text> FightValue;

	public List<GameObject> ZizhiStar0;

	public List<GameObject> ZizhiStar1;

	public List<Text> LLZZValue;

	public List<Text> ZLZZValue;

	public List<Text> TLZZValue;

	public List<Text> MJZZValue;

	public List<Button> PetEgg;

	public Button AcceptPetEgg;

	public Text CostTiliValue;

	public Text OwnTiliValue;

	public Button AddTiliButton;

	public Button InviteButton;

	public Button ConfirmButton;

	public Text NextSprintTips;

	/// <summary>
	/// Set when this client's own invite was sent, and cleared when a countdown or egg state begins
	/// or an interruption is handled. It gates PetSpringInterruptedAction.
	/// </summary>
	public bool clickInviteButton;

	private Text noramalProp1;

	private Text noramalProp2;

	private Text noramalProp3;

	private Text noramalProp4;

	private Text specialProp1;

	private Text specialProp2;

	private Text specialProp3;

	private Text specialProp4;

	/// <summary>
	/// Marks that an invite was accepted and the partner is choosing. setCurrentSelectPetSpringInfo
	/// treats it as a partner context.
	/// </summary>
	public bool PetCaptainInviteStation;

	public bool inviteOther;

	private Button addTiliBtn;

	/// <summary>
	/// The partner's pet as last drawn in slot 1. Null means no partner pet, which blocks
	/// submitSelectDone.
	/// </summary>
	private FetationPetData parternerData;

	/// <summary>
	/// Model anchors: 0 is leftpetpanel/DZ and 1 is rightpetpanel/DZ.
	/// </summary>
	private Transform[] PetTrans = new Transform[2];

	/// <summary>
	/// Egg goods from the started breeding, read at indices 0 and 1 for the two egg buttons.
	/// </summary>
	private List<GoodsData> eggList;

	private UiItemControl _dragArea_Left;

	private UiItemControl _dragArea_Right;

	/// <summary>
	/// Last pointer position, shared by both drag areas, so only one drag at a time is measured
	/// correctly.
	/// </summary>
	private Vector2 _dragStartPos;

	private Transform bottomPanel;

	private Transform InvitePanel;

	private Transform leftTipsPanel;

	private Transform rightTipsPanel;

	private Transform leftPetPanel;

	private Transform rightPetPanel;

	private Transform eggProPanel;

	private List<int> result_normal;

	private List<int> result_special;

	/// <summary>
	/// Cleared once breeding has started, so the partner view stops offering the confirm button.
	/// Reset to true by ResetCurrentSpringPanel.
	/// </summary>
	private bool needConfirmAction;

	private GameObject cuPetObj_Left;

	private GameObject cuPetObj_Right;

	/// <summary>
	/// True only after setCurrentPetCDTime(0). It gates every place that swaps confirm_btn for
	/// ConfirmButton.
	/// </summary>
	private bool confirmActionActive;

	/// <summary>
	/// Whether the local player's confirmation is currently registered. A partner pet change
	/// withdraws it.
	/// </summary>
	private bool selfConfirm;

	/// <summary>
	/// True once full breeding data has arrived. It stops setCurrentSelectPetSpringInfo from
	/// resending the select request.
	/// </summary>
	public bool beginSpring;

	private int restTime;

	private int left_day;

	private int left_hour;

	private int left_min;

	private int left_sec;

	/// <summary>
	/// True while Update should run the countdown. Writing Count turns it on, so clear it after
	/// zeroing Count.
	/// </summary>
	private bool springCountTimeStation;

	/// <summary>
	/// Backing value for Count, in seconds, never below 0 after a setter write.
	/// </summary>
	private float countTimeValue;

	/// <summary>
	/// Vitality cost from updateCurrentRoleHuoliValue, compared with the current vitality before
	/// confirming.
	/// </summary>
	private int springCostVitalityValue;
}
