/*
 * Fills and drives one row of a ranking list. Awake finds the row's child texts, icons and
 * backgrounds by path and wires the row's button. InitItem must then be called by the owning
 * PaiHangBangView to give the view and the row's index. RefurbishItem writes a RankData into the
 * texts in one of three modes: guild, shop or the default player ranking. A click tells the view
 * which row was chosen, shows the highlight, then either opens guild details through the view or
 * asks the server for the other role's info.
 */
using System.Runtime.CompilerServices;
using DG.Tweening;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Resource;
using TeldeRia.Network.Core;
using Spine.Unity;
using UIFramework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PaiHangItem : MonoBehaviour
{
	private Image paimingImage;

	private Transform selectImage;

	private Text paimingText;

	private Text nameText;

	private Text banghuiText;

	private Text zhiyeText;

	private Text tihuanText;

	/// <summary>
	/// Row data from the last RefurbishItem; null until then, and both click handlers do nothing
	/// without it.
	/// </summary>
	public RankData curdata;

	private Toggle toggle;

	private Button btn;

	private Transform bgOdd;

	private Transform bgEven;

	private PaiHangBangView paiHangBangView;

	/// <summary>
	/// One icon per top-three rank, filled in Awake; index 0 belongs to rank 1.
	/// </summary>
	private GameObject[] Icons;

	private SkeletonGraphic[] skeletonGraphics;

	/// <summary>
	/// Position in the full list as given to InitItem; its parity picks the background.
	/// </summary>
	public int RealIndex;

	private Sequence sq;

	private float delayedTime;

	private void Awake()
	{
		// Every child path below must exist, because transform.Find returns null for a missing
		// path and the following gameObject or GetComponent access then throws.
		if (this != null && base.gameObject != null && base.transform != null)
		{
			this.Icons = new GameObject[3];
			this.skeletonGraphics = new SkeletonGraphic[3];
			this.Icons[0] = base.transform.Find("Grid/Icon1").gameObject;
			this.Icons[1] = base.transform.Find("Grid/Icon2").gameObject;
			this.Icons[2] = base.transform.Find("Grid/Icon3").gameObject;
			this.skeletonGraphics[0] = base.transform.Find("Grid/Icon1").GetComponent<SkeletonGraphic>();
			this.skeletonGraphics[1] = base.transform.Find("Grid/Icon2").GetComponent<SkeletonGraphic>();
			this.skeletonGraphics[2] = base.transform.Find("Grid/Icon3").GetComponent<SkeletonGraphic>();
			this.selectImage = base.transform.Find("Image");
			this.paimingText = base.transform.Find("Grid/paimingtext").GetComponent<Text>();
			this.nameText = base.transform.Find("Grid/name").GetComponent<Text>();
			this.zhiyeText = base.transform.Find("Grid/zhiye").GetComponent<Text>();
			this.banghuiText = base.transform.Find("Grid/banghui").GetComponent<Text>();
			this.tihuanText = base.transform.Find("Grid/tihuan").GetComponent<Text>();
			this.btn = base.transform.GetComponent<Button>();
			// Clicking anywhere on the row runs the selection logic below.
			this.btn.onClick.AddListener(new UnityAction(this.PaihangItemSelected));
			this.bgOdd = base.transform.Find("BgOdd");
			this.bgEven = base.transform.Find("BgEven");
			// The texts start blank so the row shows nothing until RefurbishItem fills it.
			this.iniText();
		}
	}

	private void iniText()
	{
		this.paimingText.text = string.Empty;
		this.nameText.text = string.Empty;
		this.zhiyeText.text = string.Empty;
		this.banghuiText.text = string.Empty;
		this.tihuanText.text = string.Empty;
	}

	private void PaihangItemSelected()
	{
		// Needs the view from InitItem, the player's role data and this row's data; if any is
		// missing the click is ignored.
		if (!(this.paiHangBangView == null || GameGlobal.Data.roleData == null || this.curdata == null))
		{
			bool paihangPlaySound = PaiHangBangView.PaihangPlaySound;
			if (paihangPlaySound)
			{
				GlobalMethod.PlayUISound("ui_6", "ui");
			}
			this.paiHangBangView.SelectItem(this);
			this.ShowSelect(true);
			// In guild mode the view shows this row's guild details; otherwise the other role's
			// info is requested, and no request is sent when the row is the player's own role.
			if (this.curdata != null && this.paiHangBangView.IsSelectGuid)
			{
				this.paiHangBangView.isShowGuild(true, this);
			}
			else
			{
				if (GameGlobal.Data.roleData.RoleID != this.curdata.RoleID)
				{
					GameNetworkManager.Request_OtherRoleInfo(this.curdata.RoleID, 9);
				}
			}
		}
	}

	public void ShowSelect(bool isShow)
	{
		this.selectImage.gameObject.SetActive(isShow);
	}

	/// <summary>
	/// Must run before a click can do anything, since it supplies the view. Even indexes (0, 2, 4…)
	/// show BgEven and odd ones show BgOdd, giving alternating row backgrounds.
	/// </summary>
	public void InitItem(PaiHangBangView paiHangBangView, int realIndex)
	{
		this.paiHangBangView = paiHangBangView;
		this.RealIndex = realIndex;
		if (realIndex % 2 == 0)
		{
			this.bgEven.gameObject.SetActive(true);
			this.bgOdd.gameObject.SetActive(false);
		}
		else
		{
			this.bgEven.gameObject.SetActive(false);
			this.bgOdd.gameObject.SetActive(true);
		}
	}

	public void PlayAnim(float delayedTime)
	{
		this.delayedTime = 0f;
	}

	private void Update()
	{
		if (this.delayedTime >= 0f)
		{
			this.delayedTime -= Time.deltaTime;
		}
	}

	/// <summary>
	/// Collapses the row to zero height, then tweens its Y scale back to 1 over 0.5 s with DOTween.
	/// </summary>
	public void PlayAnim()
	{
		RectTransform component = base.transform.GetComponent<RectTransform>();
		base.gameObject.transform.localScale = new Vector3(1f, 0f, 1f);
		base.transform.DOScaleY(1f, 0.5f);
	}

	/// <summary>
	/// Unlike the row click, this needs no view and sends the request even when the row is the
	/// player's own role.
	/// </summary>
	public void ClickEvent()
	{
		if (this.curdata != null)
		{
			GameNetworkManager.Request_OtherRoleInfo(this.curdata.RoleID, 9);
		}
	}

	/// <summary>
	/// Shows only Icons[index]; an index outside 0–2, such as the 3 used for ranks past third,
	/// hides all three.
	/// </summary>
	private void setIcon(int index, bool isPlayAnim)
	{
		for (int i = 0; i < this.Icons.Length; i++)
		{
			if (i == index)
			{
				this.Icons[i].SetActive(true);
			}
			else
			{
				this.Icons[i].SetActive(false);
			}
		}
	}

	public void RefurbishItem(RankData d, ToggleGroup parent, bool isSelectGuild, bool isPlayAnim, bool isShop = false)
	{
		this.curdata = d;
		// Ranks 1–3 show an icon in place of the number; any other rank, including 0 or a negative
		// one, shows the number text.
		if (d.rank == 1)
		{
			this.setIcon(0, isPlayAnim);
			this.paimingText.gameObject.SetActive(false);
		}
		else
		{
			if (d.rank == 2)
			{
				this.setIcon(1, isPlayAnim);
				this.paimingText.gameObject.SetActive(false);
			}
			else
			{
				if (d.rank == 3)
				{
					this.setIcon(2, isPlayAnim);
					this.paimingText.gameObject.SetActive(false);
				}
				else
				{
					this.setIcon(3, isPlayAnim);
					this.paimingText.gameObject.SetActive(true);
				}
			}
		}
		// Val3 is used as a divisor below, so 0 becomes 1 before any division; the write goes into
		// d itself, so the caller sees 1 afterwards.
		if (d.Val3 == 0)
		{
			d.Val3 = 1;
		}
		if (isSelectGuild)
		{
			// Guild mode shows Val1 unchanged.
			this.tihuanText.text = d.Val1.ToString();
		}
		else
		{
			if (isShop)
			{
				// Integer division. For example, 1,234,567,890 gives 12 hundred-millions and a
				// remainder of 34,567,890. The remainder's ten-million digit, 3, gives "12.3" plus
				// the localized suffix. That digit is truncated, not rounded.
				long shownValue = d.Val1 / d.Val3;
				if (shownValue >= 100000000L)
				{
					int hundredMillions = (int)(shownValue / 100000000L);
					int tenMillions = (int)(shownValue % 100000000L / 10000000L);
					// A zero tenths digit drops the decimal point, so 1,200,000,000 shows as "12"
					// plus the suffix.
					if (tenMillions > 0)
					{
						this.tihuanText.text = hundredMillions.ToString() + "." + tenMillions.ToString() + GameGlobal.GetLang("亿");
					}
					else
					{
						this.tihuanText.text = hundredMillions.ToString() + GameGlobal.GetLang("亿");
					}
				}
				else
				{
					// Below 100,000,000 the whole integer is shown, for example 99,999,999.
					this.tihuanText.text = shownValue.ToString();
				}
			}
			else
			{
				// Default mode leaves the formatting to the view, passing the same two values.
				this.tihuanText.text = this.paiHangBangView.CalculateLongValue(d.Val1, d.Val3);
			}
		}
		// Guild mode reuses the row's columns: the name column shows bhName, the job column Val3
		// and the guild column Val2.
		this.nameText.text = (isSelectGuild ? d.bhName : d.RoleName);
		this.paimingText.text = d.rank.ToString();
		PlayerNode playerXmlNodeByOccupation = DataTableManager.Get<ConfigPlayer>().GetPlayerXmlNodeByOccupation(d.occupation);
		string lang = GameGlobal.GetLang(playerXmlNodeByOccupation.BodyTypeName);
		// In guild mode a Val3 that arrived as 0 shows as 1 because of the replacement above.
		this.zhiyeText.text = (isSelectGuild ? d.Val3.ToString() : lang);
		this.banghuiText.text = (isSelectGuild ? d.Val2.ToString() : (string.IsNullOrEmpty(d.bhName) ? GameGlobal.GetLang("无") : GameGlobal.GetLang(d.bhName)));
		// Final guild-column text: Val2 through the language lookup in guild mode, Str1 in shop
		// mode, bhName otherwise. When the string is null or empty, the empty-field key is looked
		// up instead.
		if (isSelectGuild)
		{
			this.banghuiText.text = GameGlobal.GetLang(d.Val2.ToString());
		}
		else
		{
			if (isShop)
			{
				if (string.IsNullOrEmpty(d.Str1))
				{
					this.banghuiText.text = GameGlobal.GetLang("无");
				}
				else
				{
					this.banghuiText.text = GameGlobal.GetLang(d.Str1);
				}
			}
			else
			{
				if (string.IsNullOrEmpty(d.bhName))
				{
					this.banghuiText.text = GameGlobal.GetLang("无");
				}
				else
				{
					this.banghuiText.text = GameGlobal.GetLang(d.bhName);
				}
			}
		}
	}
}
