/*
 * Manages one pet skill slot in the UI. The constructor looks up fixed child nodes and resets
 * their visuals. RefurbishItem or RefurbishSkillItem then takes a skill ID that packs a root ID
 * and a level, asks PetManager whether the slot's function is open, loads the skill, logic, buff
 * and goods tables and the icon, and marks the skill as locked when the current pet's LockSkills
 * list contains it. A click either toggles selection, up to the owning PetSkillStudy's lock count,
 * or opens that study's popup. SetLockData writes the selection back into LockSkills.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;

public class OwnSkillItem : IskillItem
{
		private Transform _isSelectImg;
		private Image _icon;
		private Text _leve;
		private Text _LOCK;
		private Transform _isShowLock;
		private Transform LockIcon;
		private Transform _isLockicon;
		private Transform _skillicon;
		private Transform _IsCanLock;
		private Button BtnItem;
		private Image BtnItemImg;
		//当前技能逻辑数据
		public SkillLogicData PetSkillLogicData;

		private PetSkillStudy petSkillStudy = null;
		//当前buff表
		public NodeBuff nodeBuff = null;
		//当前技能buff效果
		public float SkillBuff = 0.0f;
		//当前技能奖给宠物属性
		public float SkillBonus = 0.0f;
		//当前宠物技能数据
		public PetSkillDataItem PetSkillData;
		//当前需要消耗的物品的类型
		GoodNode PetGoodNode;
		//这是第几个格子
		public int index = 0;
		public int LaunchLevel = 0;
		public int Lannchstage = 0;

		private int skillID = -1;

		private int skillLeve = 0;
		private bool _isSelect = false;
		private bool _isLock = false;
		private string _lockStr;
		private bool _isShowSkillIcon = false;
		private bool isCanLock = true;
		private bool isSkillLock = true;
		/// <summary>
		/// Expects the children "gou", "skillicon", "skillicon/lv", "LOCK", "LockIcon" and
		/// "IsCanLock" under trans; the Find and GetComponent chains assume they exist.
		/// </summary>
		public OwnSkillItem(Transform trans)
		{
				transform = trans;
				BtnItem = transform.GetComponent<Button>();
				BtnItemImg = transform.GetComponent<Image>();
				_isSelectImg = transform.Find("gou");
				_isLockicon = transform.Find("skillicon");
				_isLockicon.gameObject.SetActive(true);
				_LOCK = transform.Find("LOCK").GetComponent<Text>();
				_isShowLock = transform.Find("LOCK");
				_LOCK.gameObject.SetActive(true);
				_icon = _isLockicon.GetComponent<Image>();
				_icon.gameObject.SetActive(true);
				_leve = transform.Find("skillicon/lv").GetComponent<Text>();
				LockIcon = transform.Find("LockIcon");
				_IsCanLock = transform.Find("IsCanLock");
				// The IsCanLock setter only acts on a change, so the field is set to true first;
				// assigning false then counts as a change and hides the marker.
				isCanLock = true;
				IsCanLock = false;
				_isSelect = false;
				IsSkillLock = false;
				NKDebugTool.Log(LockIcon.name + "/" + LockIcon.GetInstanceID());
				initSkillItem();
		}


		public Transform transform
		{
				get;
				set;
		}
		//锁定临时变量
		public bool IsLockTemp
		{
				get;
				set;
		}

		/// <summary>
		/// Gives localized numeral text for stages 1 through 9. Any other stage returns a fixed
		/// fallback string that is not passed through GetLang.
		/// </summary>
		public string LannchstageStr
		{
				get
				{
						switch (Lannchstage)
						{
								case 1:
										return GameGlobal.GetLang("一");

								case 2:
										return GameGlobal.GetLang("二");

								case 3:
										return GameGlobal.GetLang("三");

								case 4:
										return GameGlobal.GetLang("四");

								case 5:
										return GameGlobal.GetLang("五");

								case 6:
										return GameGlobal.GetLang("六");

								case 7:
										return GameGlobal.GetLang("七");

								case 8:
										return GameGlobal.GetLang("八");

								case 9:
										return GameGlobal.GetLang("九");
								default:
										return "无";
						}
				}
		}

		public int RootSkillID
		{
				get;
				set;
		}

		public int SkillID
		{
				get
				{
						return skillID;
				}
				set
				{
						skillID = value;
				}
		}

		public int SkillLevel
		{
				get
				{
						return skillLeve;
				}
				set
				{
						// The label only updates when the level changes, so a level equal to the
						// stored value writes no text.
						if (skillLeve == value)
						{
								return;
						}
						_leve.text = "LV." + value;
						skillLeve = value;
				}
		}

		private Sprite icon
		{
				set
				{
						if (_icon.overrideSprite == value)
						{
								return;
						}
						_icon.overrideSprite = value;
				}
		}

		public bool isSelect
		{
				get
				{
						return _isSelect;
				}

				set
				{
						// Visibility is switched through localScale, so the node stays active and
						// keeps its layout while hidden.
						_isSelectImg.localScale = (value) ? Vector3.one : Vector3.zero;
						_isSelect = value;
				}
		}

		private bool isLockicon
		{
				get
				{
						return _isLock;
				}
				set
				{
						_isShowLock.transform.localScale = (value) ? Vector3.one : Vector3.zero;
						_isLock = value;
				}
		}

		private string LockStage
		{
				set
				{
						// The label is rebuilt only when the stage text differs from the cached
						// one.
						if (_lockStr != value)
						{
								_lockStr = value;
								_LOCK.text = string.Format(GameGlobal.GetLang("{0}介\n开启"), value);
						}
				}
		}

		private bool isShowSkillIcon
		{
				set
				{
						_isLockicon.localScale = (value) ? Vector3.one : Vector3.zero;
				}
		}

		public bool IsSkillLock
		{
				get { return this.isSkillLock; }
				set
				{
						LockIcon.localScale = (value) ? Vector3.one : Vector3.zero;
						this.isSkillLock = value;
				}
		}

		private bool IsCanLock
		{
				set
				{
						if (isCanLock != value)
						{
								isCanLock = value;
								_IsCanLock.localScale = (!isCanLock) ? Vector3.zero : Vector3.one;
						}
				}
		}

		/// <summary>
		/// Turns off both the button's interactivity and the image's raycast target, so an empty
		/// slot also stops blocking clicks.
		/// </summary>
		private bool isCancelBtn
		{
				set
				{
						BtnItem.interactable = value;
						BtnItemImg.raycastTarget = value;
				}
		}

		//标题
		public string SkillName
		{
				get;
				set;
		}
		//描述
		public string SkillDescription
		{
				get;
				set;
		}
		//增加缓存下一个等级描述  不需要每次来拼接
		public string NextSkillDescription
		{
				get;
				set;
		}

		/// <summary>
		/// Ignores empty slots. When the owning study is not in lock state and the skill's MainType
		/// is 2, the click toggles selection, capped at GetLockNum. For example, with a lock number
		/// of 2 and two slots already selected, clicking a selected slot deselects it, while
		/// clicking an unselected one only shows a hint. In any other case the click opens the
		/// study's popup. This uses petSkillStudy, which only RefurbishItem assigns.
		/// </summary>
		private void OnClick_BtnItem()
		{
				GlobalMethod.PlayUISound("ui_5", "ui");
				if (SkillID > 0)
				{

						///增加锁定功能
						if (!petSkillStudy.IsLockState && PetSkillData.MainType == 2)
						{
								//打开锁定状态

								int SkillNum = 0;
								//为了判断当前技能最多只有一个，因为   技能还有进阶功能  
								int i;
								// Counts selected slots across every item of the study, not just
								// this one.
								for (i = 0; i < petSkillStudy.ownSkillItems.Length; i++)
								{
										if (petSkillStudy.ownSkillItems[i].isSelect)
										{
												SkillNum++;
										}
								}

								int lockNum = petSkillStudy.GetLockNum();

								if (SkillNum >= lockNum)
								{


										if (isSelect)
										{
												//因为选中  当选择了 该按钮 并且他起始是选中状态  那么就是取消

												isSelect = !isSelect;
												IsLockTemp = isSelect;
										}
										else
										{
												//不能锁定下一个技能
												HintMsgView.Hint(GameGlobal.GetLang(string.Format("最多可锁定{0}个技能，增加宠物技能数量，可提升锁定数", lockNum)));
										}


										return;
								}

								isSelect = !isSelect;
								IsLockTemp = isSelect;

						}
						else
						{

								petSkillStudy.ShowPopup(this);
						}
				}
		}

		/// <summary>
		/// Only acts on non-empty slots whose MainType is not 1. It reads PetSkillData, which
		/// InitSkillData fills.
		/// </summary>
		public void SetCanLockSkill(bool isShowLockBox)
		{
				if (skillID > 0 && PetSkillData.MainType != 1)
				{
						//判断是否能够进行锁定技能
						IsCanLock = isShowLockBox;

				}
		}

		//刷新技能item 技能id
		public void RefurbishItem(int skillID, int index, PetSkillStudy petSkillStudy = null)
		{
				SkillBuff = 0;
				SkillBonus = 0;
				this.petSkillStudy = petSkillStudy;
				this.index = index;
				// getLock returns whether the slot is open, so the stage overlay shows only for
				// slots that are not yet open.
				isLockicon = !getLock();
				if (isLockicon)
				{
						LockStage = LannchstageStr;
				}

				//未解锁，或者为空,隐藏是否能够锁定的标记
				IsCanLock = false;

				// Stored before the branch, so an empty slot also records its non-positive ID.
				SkillID = skillID;
				if (skillID <= 0)
				{
						///等于0的时候空状态
						isShowSkillIcon = false;
						isSelect = false;
						IsSkillLock = false;
						isCancelBtn = false;
						// Clearing listeners on every refresh keeps repeated refreshes from
						// stacking click handlers.
						BtnItem.onClick.RemoveAllListeners();
				}
				else
				{
				        // The ID packs root and level. For example, 12345 gives RootSkillID 12 and
				        // level 345.
				        RootSkillID = skillID / 1000;
				    SkillLevel = skillID % 1000;
						isShowSkillIcon = true;
						SkillLevel = SkillLevel;
						isCancelBtn = true;
						BtnItem.onClick.RemoveAllListeners();
						BtnItem.onClick.AddListener(OnClick_BtnItem);
						InitSkillData();
				    //读取 技能，判断是否有锁
				    setSkillLock();
				}
            //重新创建需要清理下 选中项
            isSelect = false;
		}

		//刷新技能item
		public void RefurbishSkillItem(int skillID)
		{
				SkillBuff = 0;
				SkillBonus = 0;
				isLockicon = !getLock();
				if (isLockicon)
				{

						LockStage = LannchstageStr;
				}

				if (skillID <= 0)
				{
						///等于0的时候空状态
						isShowSkillIcon = false;
						isSelect = false;
						IsSkillLock = false;
						BtnItem.onClick.RemoveAllListeners();
				}
				else
				{
				        this.SkillID = skillID;

						RootSkillID = skillID / 1000;
				    SkillLevel = skillID % 1000;
				    isShowSkillIcon = true;

						SkillLevel = SkillLevel;
						BtnItem.onClick.RemoveAllListeners();
						BtnItem.onClick.AddListener(OnClick_BtnItem);
						InitSkillData();
				    //读取 技能，判断是否有锁
				    setSkillLock();
				}
		}
		//初始化 某个特定 skill item
		private void initSkillItem()
		{
				isShowSkillIcon = false;
				isSelect = false;
				IsSkillLock = false;

		}



		//拉取skilldata
		private void InitSkillData()
		{
				//读取表
				PetSkillData = DataTableManager.Get<ConfigPetSkillData>().GetPetSkillItemBySkillID(RootSkillID);
				if (PetSkillData == null)
				{
						NKDebugTool.LogError("宠物技能表PetSkillData错误" + RootSkillID);
						return;
				}


		    // For MainType 1 the bonus is the per-level effect times the level. Other types also
		    // add a per-slot open effect, but only for index 2 through 7. For example, index 3 at
		    // level 5 gives effect*5 + PetSkillopenEffect[1]. Outside that range the bonus stays
		    // at the 0 set by the refresh.
		    if (PetSkillData.MainType == 1)
		    {

		        SkillBonus = PetManager.PetSkilllevelEffect * SkillLevel;
		    }
		    else
		    {
                if (PetManager.PetSkillopenEffect.Length >= 6 && (index - 2) >= 0 && (index - 2) < 6)
                {

                    SkillBonus = PetManager.PetSkilllevelEffect * SkillLevel +
                                 PetManager.PetSkillopenEffect[index - 2];

                }

		    }



		    // Logic data is keyed by the full packed SkillID, while PetSkillData is keyed by
		    // RootSkillID.
		    PetSkillLogicData = DataTableManager.Get<ConfigSkill>().GetSkillLogicData(SkillID);

				if (PetSkillLogicData == null)
				{
						NKDebugTool.LogError("技能复合表错误" + RootSkillID);
						return;
				}
				
				//描述加载

				SkillName = PetSkillLogicData.ShowName;
				SkillDescription = PetSkillLogicData.ShowDescription;

				//下一级技能
				SkillLogicData nextskill = DataTableManager.Get<ConfigSkill>().GetSkillLogicData(skillID + 1);
				if (nextskill != null)
				{
						NextSkillDescription = nextskill.ShowDescription;
				}
				else
				{
						NextSkillDescription = string.Empty;
				}

				if (string.IsNullOrEmpty(PetSkillLogicData.ShowIconName))
				{
						NKDebugTool.LogError("skilldata表图标配置错误:" + SkillID);
				}

				//读取技能图片
				if (string.IsNullOrEmpty(PetSkillLogicData.ShowIconName))
				{
						NKDebugTool.LogError("技能表图片未配置");
				}
				NKDebugTool.Log("技能表图片 " + PetSkillLogicData.ShowIconName);
				// Loads the icon asynchronously into _icon from the "skillicon" group.
				MeltaZoLoadAysnMgr.Instance.OnLoadSprite(_icon, "skillicon", PetSkillLogicData.ShowIconName, false, false);


				//buff表配置
				if (PetSkillLogicData.ProbabilityBuff.Length >= 2)
				{
						int buffID = PetSkillLogicData.ProbabilityBuff[1];
						nodeBuff = DataTableManager.Get<ConfigBuff>().GetNodeByID(buffID);

						if (nodeBuff == null)
						{
								NKDebugTool.LogError("buff表配置错误" + buffID);
								return;
						}
						float value = 0;
						bool isOk = float.TryParse(nodeBuff.supervalue, out value);
						if (isOk)
						{
								SkillBuff = value / 10000;
						}
						else
						{
								SkillBuff = 0;
						}
				}

				//物品表，配置 物品
				PetGoodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(PetSkillData.CostItem[0]);
				if (PetGoodNode == null)
				{
						NKDebugTool.LogError("物品表错误" + PetSkillData.CostItem[0]);
				}

		}

		//---保存锁定数据
		public void SetLockData()
		{
				if (PetManager.CurrentActionPet.ClientPetData.LockSkills == null)
				{
						PetManager.CurrentActionPet.ClientPetData.LockSkills = new List<int>();
				}

				if (!PetManager.CurrentActionPet.ClientPetData.LockSkills.Contains(SkillID) && isSelect == true)
				{
						PetManager.CurrentActionPet.ClientPetData.LockSkills.Add(SkillID);
				}

				if (PetManager.CurrentActionPet.ClientPetData.LockSkills.Contains(SkillID) && isSelect == false)
				{
						PetManager.CurrentActionPet.ClientPetData.LockSkills.Remove(SkillID);
				}
		}

		////判断技能是否需要解锁
		private void setSkillLock()
		{
				List<int> LockSkills = PetManager.CurrentActionPet.ClientPetData.LockSkills;
				List<int> skills = PetManager.CurrentActionPet.ClientPetData.skills;

				//解锁  当前技能在 Lock  里面
				bool CanLock = false;

				//在锁定状态  isLockState = true
				if (LockSkills != null && skills != null)
				{
						for (int i = 0; i < LockSkills.Count; i++)
						{
								//由于id为0  表示默认  ，需要忽略掉
								if (LockSkills[i] == 0)
								{
										continue;
								}

								if (LockSkills[i] == SkillID)
								{
										CanLock = true;
										break;
								}
						}
				}
				if (CanLock)
				{
						NKDebugTool.Log("--" + CanLock + "/" + LockSkills.Count);
				}

				IsSkillLock = CanLock;

		}



		//获取技能开启状态
		private bool getLock()
		{
				int[] needlevel;

				bool ret = PetManager.IsFunOpen((PetManager.PetFunc)(7 + index), out needlevel);


				Lannchstage = needlevel[0];
				LaunchLevel = needlevel[1];
				return ret;
		}
}
