/*
 * Builds and drives a two-level, expandable list of skill toggles in a Unity scroll view: one main
 * row per SkillModel, each with a hidden group of sub-skill rows. SkillInit pools rows by index,
 * fills the icon, level text and title, grays icons and colors the level text by whether the role
 * has learned the skill, and binds click handlers; it ends by switching the first main row on. A
 * main-row click publishes the model on the logic event system, updates the selected key and open
 * flag, resizes the content and uses DOTween to slide rows open or closed; a sub-row click only
 * publishes and records its model. CurrentToggle and CurrentNode keep the last clicked row and
 * model, and RefreshCurrentSelectedToggle looks that model up again in a new list after changes.
 * Awake must run before SkillInit, which relies on the cached templates and content transform.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using DG.Tweening;

/// <summary>
/// 技能左侧控件类
/// </summary>
public class SkillDoubleToggle : MonoBehaviour {
	// Main Toggle GO.
	private GameObject _MainCell;

	// Vice Toggle GO.
	private GameObject _ViceCell;

	// Content Transform.
	private Transform _contentTransform;

	// Skill Model List.
	private List<SkillModel> _skillModeList;

	// Store Created Vice Toggles per Main Toggle.
	private Dictionary<int, List<Transform>> _viceTogTrans = new Dictionary<int, List<Transform>>();

	// Collect Created Main Toggle.
	private List<Transform> _mainTogTrans = new List<Transform>();

	// Main Toggle GroupGO.
	private ToggleGroup _mainToggleGroup;

	// Main Toggle Instantiate callback.
	public delegate void ToggleInstantiate(GameObject go, Toggle tog, SkillModel skillModel);

	// Skill Position to Locate Selected Tab.
	private int _SelectMainTogKey = -1;

	// Skill Position to Locate Selected Tab.
	private int _SelectViceTogKey = -1;

	// Toggle Animation Duration.
	[SerializeField]
	private float AnimationDuration = 0.15f;

	// Main Toggle Vertical Spacing.
	[SerializeField]
	private float _MainSpacing = -95;

	// Vice Toggle Vertical Spacing.
	[SerializeField]
	private float _ViceSpacing = -88;

	/// <summary>
	/// When true, expanding a main row switches its first sub-row on, which fires that row's
	/// handler; when false, expanding switches every sub-row of that main row off.
	/// </summary>
	[SerializeField]
	private bool _isDefaultSelectFirst = false;

	// Is Open Second Main Tab.
	private bool _isMainTogOpen;

	// Check Has Inited.
	private bool _isInited;

	// Main Skill Position to Locate Selected Main Tab.
	private int SelectMainTogKey {
		get { return this._SelectMainTogKey; }
		// Assigning the key that is already selected flips _isMainTogOpen, so a second click on
		// the same main row collapses it; any other key opens. Example: key 2 open, assign 2 gives
		// closed, assign 2 again gives open, assign 4 gives open.
		set {
			if (this._SelectMainTogKey == value) {
				this._isMainTogOpen = !this._isMainTogOpen;
			} else {
				this._isMainTogOpen = true;
			}

			this._SelectMainTogKey = value;
		}
	}

	// Vice Skill Position To Locate Selected Vice Tab.
	private int SelectViceTogKey {
		get { return this._SelectViceTogKey; }
		set { this._SelectViceTogKey = value; }
	}

	// Current Vice Toggle.
	private Toggle CurrentToggle = null;

	// Last Saved Vice Toggle.
	private Toggle LastSaveToggle = null;

	// Current Skill Data Model.
	private SkillModel CurrentNode = null;

	/// <summary>
	/// OnEnter View Selected State.
	/// </summary>
	private bool m_isOpenViewEnter = false;

	/// <summary>
	/// Awake.
	/// </summary>
	private void Awake() {
		// Both row templates are found once by child path; if the prefab lacks either child, Find
		// returns null and reading .gameObject throws here.
		this._MainCell = this.transform.Find ("MainToggle").gameObject;
		this._ViceCell = this.transform.Find ("ViceToggle").gameObject;
		this._contentTransform = this.transform.Find ("sv_main_skill/Viewport/Content");
		// SkillInit puts every main row in this group, so switching one main row on switches the
		// previously on one off.
		this._mainToggleGroup = this._contentTransform.GetComponent<ToggleGroup> ();
	}

	/// <summary>
	/// Clear.
	/// </summary>
	public void Clear() {
		// Destroying a main row also destroys its sub-rows, because they are parented under that
		// row's ViceToggles child; the dictionary is then emptied so the next SkillInit clones
		// fresh sub-rows instead of refilling destroyed ones.
		this._isInited = false;
		this._skillModeList = null;
		if (null != this._mainTogTrans) {
			foreach (Transform item in this._mainTogTrans) {
				if (null != item) {
					GameObject.Destroy (item.gameObject);
				}
			}
			this._mainTogTrans.Clear ();
		}
		this._viceTogTrans.Clear ();
		// Writing the backing field skips the setter's flip, so the next main click counts as a
		// new key and opens.
		this._SelectMainTogKey = -1;
		this._isMainTogOpen = false;
	}

	/// <summary>
	/// Update Content Height.
	/// </summary>
	private void UpdateContentSize() {
		RectTransform rt = this._contentTransform.GetComponent<RectTransform> ();
		int mainTogCount = this._mainTogTrans.Count;
		int viceTogCount = 0;
		List<Transform> viceTogs = null;
		if (this._isMainTogOpen) {
			if (this._viceTogTrans.TryGetValue (this._SelectMainTogKey, out viceTogs)) {
				if (null != viceTogs) {
					viceTogCount = viceTogs.Count;
				}
			}
		}

		// The spacings are negative offsets, so negating the sum gives a positive height. Example
		// with defaults: 5 main rows and an open row with 3 sub-rows give -((5 * -95) + (3 * -88))
		// = 739; when closed the sub-row term is 0 and the height is 475.
		float tempHeight = -((mainTogCount * this._MainSpacing) + (viceTogCount * this._ViceSpacing));
		rt.sizeDelta = new Vector2 (rt.sizeDelta.x, tempHeight);
	}

	/// <summary>
	/// Dynamic Create Toggle.
	/// </summary>
	/// <param name="main_model_list">Main model list.</param>
	/// <param name="isOpenViewEnter">Is entering on view open.</param>
	public void SkillInit(List<SkillModel> main_model_list, bool isOpenViewEnter = false)
	{
		// A null or empty list leaves the existing rows and all state untouched.
		if (null == main_model_list || main_model_list.Count == 0) {
			return;
		}

		this.m_isOpenViewEnter = isOpenViewEnter;
		this._skillModeList = main_model_list;
		for (int mainIndex = 0; mainIndex < this._skillModeList.Count; mainIndex++) {
			SkillModel skillModelMain = this._skillModeList [mainIndex];
			Transform transMainTog = null;
			// Rows are pooled by index: a row already made for this slot is refilled, otherwise
			// the MainToggle template is cloned, parented to the content and activated.
			if (mainIndex < this._mainTogTrans.Count) {
				transMainTog = this._mainTogTrans [mainIndex];
			} else {
				GameObject go = GameObject.Instantiate(this._MainCell);
				transMainTog = go.transform;
				this._mainTogTrans.Add (transMainTog);
				transMainTog.SetParent (this._contentTransform);
				transMainTog.localScale = Vector3.one;
				transMainTog.localPosition = Vector3.zero;
				transMainTog.gameObject.SetActive (true);
			}

			// Every row is reset to its collapsed slot, index * _MainSpacing (row 2 sits at -190
			// with defaults), whatever an earlier expand tween left.
			transMainTog.localPosition = new Vector3 (0, mainIndex * this._MainSpacing, 0);
			var iconImg = transMainTog.Find ("img_icon").GetComponent<Image> ();
			spriteLoaderExt.LoadSprite (iconImg, "skillicon", skillModelMain.ShowIconName);
			var lvTxt = transMainTog.Find ("txt_lv").GetComponent<Text> ();
			lvTxt.text = SkillView.GetSkillLevelStr (skillModelMain, true);
			transMainTog.Find ("txt_skill_title").GetComponent<Text> ().text = GameGlobal.GetLang (skillModelMain.ShowName);
			// The arrow image is shown only for skills whose EffectType is non-zero and IsJueji is
			// not 1; the expand and collapse methods rotate this image.
			transMainTog.Find ("Background/Checkmark/Image").gameObject.SetActive(skillModelMain.EffectType != 0 && skillModelMain.IsJueji != 1);

			//池化状态时的技能图片
			int mainIndex2 = GameGlobal.Data.roleData.SkillDataList.FindIndex (x => x.SkillID == skillModelMain.ResID);
			// A main skill missing from the role's learned list is grayed with red text while the
			// role level is below ActivateLevel (the level-requirement text if it costs an item,
			// else the not-learned text). At or above that level it shows the can-learn text if it
			// costs an item, else stays gray with the not-learned text. A learned skill keeps the
			// level text set above.
			if (mainIndex2 == -1) {
				if (GameGlobal.Data.roleData.Level < skillModelMain.ActivateLevel) {
					SkillView.SetImageGray (iconImg, true);
					var str = skillModelMain.CostItem ? string.Format (GameGlobal.GetLang ("需{0}级领悟"), skillModelMain.ActivateLevel) : GameGlobal.GetLang ("未领悟");
					lvTxt.text = GlobalMethod.ChangeStrColor (str, "ff3d3d");
				} else {
					if (skillModelMain.CostItem) {
						// CostSkillBook is split as itemId:needCount, e.g. "12:3" gives id 12 and
						// need 3; the text is gray when the held count is below need and green
						// otherwise. A value without a colon or with a non-number throws here.
						string[] strArr = skillModelMain.CostSkillBook.Split (':');
						int id = int.Parse (strArr [0]);
						int needNum = int.Parse (strArr [1]);
						int haveNum = GameGlobal.GetTotalGoodsCountByID (id);
						lvTxt.text = GlobalMethod.ChangeStrColor(GameGlobal.GetLang("可领悟"), haveNum < needNum ? "9a9a9a" : "4fff85");
						SkillView.SetImageGray (iconImg, false);
					} else {
						SkillView.SetImageGray (iconImg, true);
						lvTxt.text = GlobalMethod.ChangeStrColor(GameGlobal.GetLang("未领悟"), "ff3d3d");
					}
				}
			} else {
				SkillView.SetImageGray (iconImg, false);
			}
			//end 池化状态时的技能图片

			var mainTog = transMainTog.GetComponent<Toggle> ();
			// Listeners are removed first because pooled rows still hold handlers from the
			// previous SkillInit, which would otherwise also fire with the old models.
			mainTog.onValueChanged.RemoveAllListeners ();
			mainTog.group = this._mainToggleGroup;
			// A per-iteration copy is captured because all closures share the one for-loop
			// variable and would otherwise see its final value.
			int tempMainIndex = mainIndex;
			mainTog.onValueChanged.AddListener(delegate(bool isOn) {
				OnClickMainTogCallBack(isOn, skillModelMain, tempMainIndex, transMainTog);
			});

			// Switching row 0 on at the end fires its handler only if it was off; when a reused
			// row 0 is already on and the view is being entered, the handler is called directly so
			// the right panel still gets the selection.
			if (mainIndex == 0) {
				if (mainTog.isOn && m_isOpenViewEnter) {
					OnClickMainTogCallBack(mainTog.isOn, skillModelMain, tempMainIndex, transMainTog);
				} 
			}

			Transform exViceSkillPanel = transMainTog.Find ("ViceToggles");
			ToggleGroup exViceToggleGroup = transMainTog.Find ("ViceToggles").GetComponent<ToggleGroup> ();

			// Sub-rows are created once per main index and kept in _viceTogTrans; later calls only
			// refill them.
			if (null!=skillModelMain.SubSkillList && 0!= skillModelMain.SubSkillList.Count) {
				List<Transform> viceTogs = null;
				if (this._viceTogTrans.ContainsKey (tempMainIndex)) {
					// Only Init Toggle's Data.
					viceTogs = this._viceTogTrans [tempMainIndex];
					// A null stored list returns from the whole method, so the remaining main rows
					// are not filled and row 0 is not switched on.
					if (null == viceTogs) {
						return;
					}

					for (int viceIndex = 0; viceIndex < skillModelMain.SubSkillList.Count; viceIndex++) {
						var skillModelSub = skillModelMain.SubSkillList [viceIndex];
						// Reuse expects the stored list to have at least as many rows as
						// SubSkillList, or this indexing throws. Each refilled row is hidden until
						// its main row is expanded.
						var transSubTog = viceTogs [viceIndex];
						transSubTog.gameObject.SetActive(false);
						var iconImg2 = transSubTog.Find ("img_icon").GetComponent<Image> ();
						spriteLoaderExt.LoadSprite (iconImg2, "skillicon", skillModelSub.ShowIconName);
						var lvTxt2 = transSubTog.Find("txt_lv").GetComponent<Text>();
						lvTxt2.text = SkillView.GetSkillLevelStr (skillModelSub, true);
						transSubTog.Find ("txt_skill_title").GetComponent<Text> ().text = GameGlobal.GetLang (skillModelSub.ShowName);

						//池化状态时的技能图片
						int viceIndex2 = GameGlobal.Data.roleData.SkillDataList.FindIndex (x => x.SkillID == skillModelSub.ResID);
						// Sub-skill learn state depends on the prerequisite found by LiftSkillId:
						// if the sub-skill is unlearned and the prerequisite is unlearned or below
						// the required SkillLevel, it is grayed with red not-learned text;
						// otherwise it shows the can-learn text (item cost) or its level text and
						// is ungrayed. A learned sub-skill, or one whose LiftSkillId is not in the
						// table, keeps the text set above and its current gray state.
						if(DataTableManager.Get<ConfigSkill>().skillLogicDataMgr.ContainsKey(skillModelSub.LiftSkillId))
						{
							SkillLogicData left_skill = DataTableManager.Get<ConfigSkill>().skillLogicDataMgr[skillModelSub.LiftSkillId];
							var leftSkillVice = GameGlobal.Data.roleData.SkillDataList.FindIndex(x => x.SkillID == left_skill.ResID);
							if (viceIndex2 == -1) {
								if (leftSkillVice == -1) {
									SkillView.SetImageGray (iconImg2, true);
									lvTxt2.text = GlobalMethod.ChangeStrColor (GameGlobal.GetLang ("未领悟"), "ff3d3d");
								} else {
									if (GameGlobal.Data.roleData.SkillDataList [leftSkillVice].SkillLevel < left_skill.SkillLevel) {
										SkillView.SetImageGray (iconImg2, true);
										lvTxt2.text = GlobalMethod.ChangeStrColor (GameGlobal.GetLang ("未领悟"), "ff3d3d");
									} else {
										if (skillModelSub.CostItem) {
											string[] strArr = skillModelSub.CostSkillBook.Split (':');
											int id = int.Parse (strArr [0]);
											int needNum = int.Parse (strArr [1]);
											int haveNum = GameGlobal.GetTotalGoodsCountByID (id);
											lvTxt2.text = GlobalMethod.ChangeStrColor(GameGlobal.GetLang("可领悟"), haveNum < needNum ? "9a9a9a" : "4fff85");
										} else {
											lvTxt2.text = SkillView.GetSkillLevelStr (skillModelSub, true);
										}
										SkillView.SetImageGray (iconImg2, false);
									}
								}
							}
						}
						//end 池化状态时的技能图片

						Toggle viceTog = transSubTog.GetComponent<Toggle>();
						// The sub-rows of one main row share that row's own ToggleGroup, so only
						// one sub-row under a main row is on at a time.
						viceTog.group = exViceToggleGroup;
						viceTog.onValueChanged.RemoveAllListeners();
						int viceIndex1 = viceIndex;
						viceTog.onValueChanged.AddListener(delegate(bool b) {
							OnClickViceTogCallBack(b, skillModelSub, viceIndex1, transSubTog);
						});
					}
				} else {
					// Clone Vice Toggle.
					viceTogs = new List<Transform>();
					for (int viceIndex = 0; viceIndex < skillModelMain.SubSkillList.Count; viceIndex++) {
						var skillModelSub = skillModelMain.SubSkillList [viceIndex];
						// New sub-rows start hidden at local position zero inside the ViceToggles
						// panel; ExpandedViceTogAnimation shows them and slides them down.
						GameObject viceGo = GameObject.Instantiate(this._ViceCell);
						Transform transSubTog = viceGo.transform;
						viceTogs.Add (transSubTog);
						transSubTog.gameObject.SetActive(false);
						transSubTog.SetParent (exViceSkillPanel);
						transSubTog.localScale = Vector3.one;
						transSubTog.localPosition = Vector3.zero;
						var iconImg2 = transSubTog.Find ("img_icon").GetComponent<Image> ();
						spriteLoaderExt.LoadSprite (iconImg2, "skillicon", skillModelSub.ShowIconName);
						var lvTxt3 = transSubTog.Find("txt_lv").GetComponent<Text>();
						lvTxt3.text = SkillView.GetSkillLevelStr (skillModelSub, true);
						transSubTog.Find ("txt_skill_title").GetComponent<Text> ().text = GameGlobal.GetLang (skillModelSub.ShowName);

						//池化状态时的技能图片
						int viceIndex2 = GameGlobal.Data.roleData.SkillDataList.FindIndex (x => x.SkillID == skillModelSub.ResID);
						// Same learn-state rules as for the refilled sub-rows above.
						if(DataTableManager.Get<ConfigSkill>().skillLogicDataMgr.ContainsKey(skillModelSub.LiftSkillId))
						{					
							SkillLogicData left_skill = DataTableManager.Get<ConfigSkill>().skillLogicDataMgr[skillModelSub.LiftSkillId];
							var leftSkillVice = GameGlobal.Data.roleData.SkillDataList.FindIndex(x => x.SkillID == left_skill.ResID);
							if (viceIndex2 == -1) {
								if (leftSkillVice == -1) {
									SkillView.SetImageGray (iconImg2, true);
									lvTxt3.text = GlobalMethod.ChangeStrColor (GameGlobal.GetLang ("未领悟"), "ff3d3d");
								} else {
									if (GameGlobal.Data.roleData.SkillDataList [leftSkillVice].SkillLevel < left_skill.SkillLevel) {
										SkillView.SetImageGray (iconImg2, true);
										lvTxt3.text = GlobalMethod.ChangeStrColor (GameGlobal.GetLang ("未领悟"), "ff3d3d");
									} else {
										if (skillModelSub.CostItem) {
											string[] strArr = skillModelSub.CostSkillBook.Split (':');
											int id = int.Parse (strArr [0]);
											int needNum = int.Parse (strArr [1]);
											int haveNum = GameGlobal.GetTotalGoodsCountByID (id);
											lvTxt3.text = GlobalMethod.ChangeStrColor(GameGlobal.GetLang("可领悟"), haveNum < needNum ? "9a9a9a" : "4fff85");
										} else {
											lvTxt3.text = SkillView.GetSkillLevelStr (skillModelSub, true);
										}
										SkillView.SetImageGray (iconImg2, false);
									}
								}
							}
						}
						//end 池化状态时的技能图片

						Toggle viceTog = transSubTog.GetComponent<Toggle>();
						viceTog.group = exViceToggleGroup;
						viceTog.onValueChanged.RemoveAllListeners();
						int tempIndex = viceIndex;
						viceTog.onValueChanged.AddListener(delegate(bool b) {
							OnClickViceTogCallBack(b, skillModelSub, tempIndex, transSubTog);
						});
						// Assigning on each iteration leaves the dictionary holding the same,
						// fully built list once the loop ends.
						this._viceTogTrans [tempMainIndex] = viceTogs;
					}
				}
			}
		}

		// Turning row 0 on fires OnClickMainTogCallBack when it changes from off, which selects
		// and expands the first main row.
		if (null != this._mainTogTrans && this._mainTogTrans.Count > 0) {
			this._mainTogTrans [0].GetComponent<Toggle> ().isOn = true;
		}
	}
	/// <summary>
	/// 刷新当前选中的技能tab图标信息（主要用于升级、领悟、替换技能时刷新tab技能图片）.
	/// </summary>
	/// <param name="main_model_list">Main model list.</param>
	public void RefreshCurrentSelectedToggle(List<SkillModel> main_model_list)
	{
		// Nothing is refreshed until a row has been switched on at least once.
		if (this.CurrentToggle == null || this.CurrentNode == null) {
			return;
		}

		// SkillType 0 nodes are matched by SkillId among the main models and SkillType 1 among
		// their sub-skills; if no match is found the old model is kept.
		if (this.CurrentNode.SkillType == 0) {
			for (int mainIndex = 0; mainIndex < main_model_list.Count; mainIndex++) {
				var skillModelMain = main_model_list [mainIndex];
				if (this.CurrentNode.SkillId == skillModelMain.SkillId) {
					this.CurrentNode = skillModelMain;
					break;
				}
			}
		}

		if (this.CurrentNode.SkillType == 1) {
			bool isBreak = false;
			for (int mainIndex = 0; mainIndex < main_model_list.Count; mainIndex++) {
				var list = main_model_list [mainIndex].SubSkillList;
				if (null == list)
					continue;
				for (int viceIndex = 0; viceIndex < list.Count; viceIndex++) {
					if (this.CurrentNode.SkillId == list [viceIndex].SkillId) {
						this.CurrentNode = list [viceIndex];
						isBreak = true;
						break;
					}
				}
				if (isBreak) {
					break;
				}
			}
		}

		var iconImg1 = this.CurrentToggle.transform.Find("img_icon").GetComponent<Image>();
		spriteLoaderExt.LoadSprite(iconImg1, "skillicon", this.CurrentNode.ShowIconName);
		// The icon is grayed only when the role has no learned entry with this ResID.
		var mainIndex2 = GameGlobal.Data.roleData.SkillDataList.FindIndex (x => x.SkillID == this.CurrentNode.ResID);
		if (mainIndex2 == -1) {
			SkillView.SetImageGray (iconImg1, true);
		} else {
			SkillView.SetImageGray (iconImg1, false);
		}
		var iconImg = this.CurrentToggle.transform.Find("img_icon").GetComponent<Image>();
		spriteLoaderExt.LoadSprite(iconImg, "skillicon", this.CurrentNode.ShowIconName);
		var lvTxt = this.CurrentToggle.transform.Find("txt_lv").GetComponent<Text>();
		lvTxt.text = SkillView.GetSkillLevelStr(this.CurrentNode, true);
		this.CurrentToggle.transform.Find("txt_skill_title").GetComponent<Text>().text = GameGlobal.GetLang(this.CurrentNode.ShowName);

		// Update Right SkillPanel.
		LogicEvnetSystem.Publish(LogicEventType.EVE_RefreshSkillRightPanel, this.CurrentNode, false);

		// Skills with EffectType 0 or IsJueji 1 are the ones whose arrow SkillInit hides, so no
		// sub-row text is refreshed for them.
		if (this.CurrentNode.EffectType == 0 || this.CurrentNode.IsJueji == 1) {
			return;
		}

		// 0 --> sv_main_skill/Viewport/Content/?/ViceToggles/ViceToggle(0)
		// 1 --> sv_main_skill/Viewport/Content/?/ViceToggles/ViceToggle(1)
		// 被动技能级别文字置灰状态.
		if (this.CurrentNode.SkillType == 0) {
			this.SetPassiveSkillStateDesc (0);
		}

		// For a sub-skill, the second sub-row is refreshed only while the first sub-row is the
		// selected one.
		if (this.CurrentNode.SkillType == 1 && this.SelectViceTogKey == 0) {
			this.SetPassiveSkillStateDesc (1);
		} 
	}

	// Set Passive Skill State Description.
	private void SetPassiveSkillStateDesc(int index) {
		Transform targetTransform = null;
		// The row and its model are both taken by the selected main key and the given sub index;
		// the model lookup assumes _skillModeList still has that main entry with at least index +
		// 1 sub-skills.
		if (this._viceTogTrans.ContainsKey (this.SelectMainTogKey)) {
			var list = this._viceTogTrans [this.SelectMainTogKey];
			if (null != list && list.Count > 0) {
				targetTransform = list [index];
			}

			var skillModelSub = this._skillModeList [this.SelectMainTogKey].SubSkillList [index];
			if (DataTableManager.Get<ConfigSkill> ().skillLogicDataMgr.ContainsKey (skillModelSub.LiftSkillId)) {
				SkillLogicData left_skill = DataTableManager.Get<ConfigSkill> ().skillLogicDataMgr [skillModelSub.LiftSkillId];
				var leftSkillVice = GameGlobal.Data.roleData.SkillDataList.FindIndex(x => x.SkillID == left_skill.ResID);
				var viceIndex2 = GameGlobal.Data.roleData.SkillDataList.FindIndex (x => x.SkillID == skillModelSub.ResID);
				// Only the can-learn case is rewritten: the sub-skill is unlearned and its
				// prerequisite is learned at or above the required level. Other states keep their
				// current text and icon.
				if (viceIndex2 == -1 && leftSkillVice >= 0 && GameGlobal.Data.roleData.SkillDataList [leftSkillVice].SkillLevel >= left_skill.SkillLevel) {
					// << 领悟消耗技能书
					if (skillModelSub.CostItem) {
						string[] strArr = skillModelSub.CostSkillBook.Split (':');
						int id = int.Parse (strArr [0]);
						int needNum = int.Parse (strArr [1]);
						int haveNum = GameGlobal.GetTotalGoodsCountByID (id);
						targetTransform.Find ("txt_lv").GetComponent<Text> ().text = GlobalMethod.ChangeStrColor (GameGlobal.GetLang ("可领悟"), haveNum < needNum ? "9a9a9a" : "4fff85");
					} else {
						targetTransform.Find ("txt_lv").GetComponent<Text> ().text = SkillView.GetSkillLevelStr(skillModelSub, true);
					}

					var iconImg = targetTransform.Find ("img_icon").GetComponent<Image> ();
					SkillView.SetImageGray (iconImg, false);
				}
			}
		}
	}

	// 选中技能左侧分页下的技能Tab.
	private void SelectTargetTog(int mainTogIndex, int viceTogIndex = -1)
	{
		// 左侧技能分页Tab.
		List<Transform> items = null;
		// Selection needs a stored sub-row list for the main index; main rows without sub-skills
		// are never stored, so they log an error instead.
		if (this._viceTogTrans.TryGetValue (mainTogIndex, out items)) {
			if (mainTogIndex >= 0 && mainTogIndex < this._mainTogTrans.Count) {
				// Going through the property means re-selecting the current index flips the open
				// flag, and switching the toggle on may then run OnClickMainTogCallBack, which
				// assigns the key again.
				this.SelectMainTogKey = mainTogIndex;
				this._mainTogTrans [mainTogIndex].transform.GetComponent<Toggle> ().isOn = true;
				this.UpdateContentSize ();
			}

			// 左侧技能分页下的技能Tab.
			if (viceTogIndex >= 0 && viceTogIndex < items.Count) {
				// An in-range sub index is switched on, firing its handler if it was off; any
				// other index sets the sub key to -1.
				items [viceTogIndex].GetComponent<Toggle> ().isOn = true;
				this.SelectViceTogKey = viceTogIndex;
			} else {
				this.SelectViceTogKey = -1;
			}
		} else {
			NKDebugTool.LogError("you try to select a not exist main tog!");
		}
	}

	/// <summary>
	/// 点击主技能按钮
	/// </summary>
	/// <param name="isOn">Is on.</param>
	/// <param name="skillModelTemp">Skill model temp.</param>
	/// <param name="index">Index.</param>
	private void OnClickMainTogCallBack(bool isOn, SkillModel skillModelTemp, int index, Transform Toggle)
	{
		// Only the switch-on event is handled; the off event the group sends to the previous row
		// is ignored.
		if (isOn) {
			GlobalMethod.PlayUISound("ui_6", "ui");
			this.CurrentToggle = Toggle.GetComponent<Toggle> ();
			this.CurrentNode = skillModelTemp;

			// SelectMainTogKey still holds the previous row here, so that row's sub-rows are
			// switched off and tweened back before the new row is selected.
			if (this.SelectMainTogKey != index && this._isMainTogOpen) {
				// Close Pre.
				this._mainTogTrans [this.SelectMainTogKey].Find ("ViceToggles").GetComponent<ToggleGroup> ().SetAllTogglesOff ();
				this.CloseViceTogAnimation ();
				this.CloseMainTogAnimation ();
			}

			// Update Right SkillPanel.
			if (this.SelectMainTogKey != index || this.m_isOpenViewEnter) {
				LogicEvnetSystem.Publish (LogicEventType.EVE_RefreshSkillRightPanel, skillModelTemp, true);
				this.m_isOpenViewEnter = false;
			} else {
				LogicEvnetSystem.Publish (LogicEventType.EVE_RefreshSkillRightPanel, skillModelTemp, false);
			}

			// Reset SelectMainTogKey, SelectViceTogKey.
			this.SelectMainTogKey = index;
			// The sub key is reset to 0 even when _isDefaultSelectFirst is false and no sub-row is
			// on.
			this.SelectViceTogKey = 0;
			this.UpdateContentSize();
			// After the setter the key always equals index, so this branch depends only on the
			// open flag: a new row expands, and the same row alternates between expanded and
			// collapsed.
			if (this.SelectMainTogKey == index && this._isMainTogOpen) {
				// 激活第一个二级菜单.
				List<Transform> firstViceTogs = null;
				if (this._isDefaultSelectFirst) {
					// Selects the first sub-skill row when this main entry has any.
					if (this._viceTogTrans.TryGetValue (this.SelectMainTogKey, out firstViceTogs) && null != firstViceTogs && firstViceTogs.Count > 0) {
						firstViceTogs [0].GetComponent<Toggle> ().isOn = true;
					}
				} else {
					// 取消所有二级分页的选中.
					if (this._viceTogTrans.ContainsKey (this.SelectMainTogKey)) {
						foreach (Transform item in this._viceTogTrans[this.SelectMainTogKey]) {
							item.GetComponent<Toggle> ().isOn = false;
						}
					}
				}

				this.ExpandedMainTogAnimation ();
				this.ExpandedViceTogAnimation ();
			} else {
				this.CloseViceTogAnimation ();
				this.CloseMainTogAnimation ();
			}

			// Save Last Toggle.
			this.LastSaveToggle = this.CurrentToggle;
		}
	}

	/// <summary>
	/// 点击次技能按钮.
	/// </summary>
	/// <param name="isOn">Is on.</param>
	/// <param name="skillModelTemp">Skill model temp.</param>
	/// <param name="index">Index.</param>
	private void OnClickViceTogCallBack(bool isOn, SkillModel skillModelTemp, int index, Transform Toggle)
	{
		if (isOn) {
			GlobalMethod.PlayUISound("ui_6", "ui");

			// Update Right SkillPanel.
			LogicEvnetSystem.Publish(LogicEventType.EVE_RefreshSkillRightPanel, skillModelTemp, false);
			this.CurrentToggle = Toggle.GetComponent<Toggle>();
			this.CurrentNode = skillModelTemp;
			this.SelectViceTogKey = index;
		}
	}

	/// <summary>
	/// 展开主技能Tog动画逻辑
	/// </summary>
	private void ExpandedMainTogAnimation()
	{
		// The current row's arrow turns to 90 degrees when expanded; the previously clicked row,
		// if different, is turned back to -90.
		this.CurrentToggle.transform.Find ("Background/Checkmark/Image").localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
		if (null != this.LastSaveToggle && this.CurrentToggle != this.LastSaveToggle) {
			this.LastSaveToggle.transform.Find ("Background/Checkmark/Image").localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
		}

		// Rows at or above the selected one keep index * _MainSpacing; rows below it also move
		// down by the sub-row count. Example with defaults: selected row 1 with 2 sub-rows puts
		// row 3 at 3 * -95 + 2 * -88 = -461.
		for (int index = 0; index < this._mainTogTrans.Count; index++) {
			float posY = 0;
			if (index <= this._SelectMainTogKey) {
				posY = index * this._MainSpacing;
			} else {
				if (!this._viceTogTrans.ContainsKey(this.SelectMainTogKey)) {
					posY = index * this._MainSpacing;
				} else {
					posY = (index * this._MainSpacing) + (this._viceTogTrans [this.SelectMainTogKey].Count * this._ViceSpacing);
				}
			}

			this._mainTogTrans [index].GetComponent<RectTransform> ().DOLocalMoveY (posY, this.AnimationDuration);
		}
	}

	/// <summary>
	/// 展开次技能Tog动画逻辑
	/// </summary>
	private void ExpandedViceTogAnimation()
	{
		if (this._viceTogTrans.ContainsKey (this.SelectMainTogKey)) {
			var skillTogs = this._viceTogTrans [this.SelectMainTogKey];
			for (int index = 0; index < skillTogs.Count; index++) {
				Transform ainimationTarget = skillTogs [index];
				ainimationTarget.gameObject.SetActive (true);
				// Sub-row n goes to (n + 1) * _ViceSpacing inside its main row's panel, so the
				// first sits 88 units below the main row with the default spacing.
				ainimationTarget.GetComponent<RectTransform> ().DOLocalMoveY ((index + 1) * this._ViceSpacing, this.AnimationDuration);
			}
		}
	}

	/// <summary>
	/// 关闭主技能Tog动画逻辑
	/// </summary>
	private void CloseMainTogAnimation()
	{
		// Uses CurrentToggle, which the main handler has already set to the newly clicked row when
		// it closes a previous one.
		this.CurrentToggle.transform.Find ("Background/Checkmark/Image").localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
		for (int index = 0; index < this._mainTogTrans.Count; index++) {
			this._mainTogTrans [index].GetComponent<RectTransform> ().DOLocalMoveY (index * this._MainSpacing, this.AnimationDuration);
		}
	}

	/// <summary>
	/// 关闭次技能Tog动画逻辑
	/// </summary>
	private void CloseViceTogAnimation()
	{
		if (this._viceTogTrans.ContainsKey (this.SelectMainTogKey)) {
			for (int index = 0; index < this._viceTogTrans [this.SelectMainTogKey].Count; index++) {
				var skillTogs = this._viceTogTrans [this.SelectMainTogKey];
				// Sub-rows slide back to zero, stacking them behind their main row before they are
				// hidden.
				skillTogs [index].GetComponent<RectTransform> ().DOLocalMoveY (0, this.AnimationDuration);
			}

			// Wait Close Animation Finish.
			Sequence seq = DOTween.Sequence ();
			// The rows are hidden after a fixed 0.1 second interval, not when their tweens
			// complete.
			seq.AppendInterval (0.1f);
			// The key is copied so the delayed callback hides the rows of the row being closed,
			// even if the selection has changed by the time it runs.
			int curSelectTogKey = this.SelectMainTogKey;
			seq.AppendCallback (delegate {
				for (int index = 0; index < _viceTogTrans [curSelectTogKey].Count; index++) {
					this._viceTogTrans [curSelectTogKey] [index].gameObject.SetActive (false);
				}
			});
		}
	}
}
