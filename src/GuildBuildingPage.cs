/*
 * Guild building page with three tabs (main hall, training ground and shop). It shows the selected
 * building's level, the guild's funds, the cost of the next level and a level-up button. Turning a
 * tab on sets BuildingNowSelected, whose setter calls RefreshBuildingPage. That method rebuilds
 * the buildingData lookup from PlayerInfo.MyGuildDetailData.Buildings and fills the texts,
 * treating a building missing from that list as unopened at level 0. The level-up button sends an
 * open or level-up request, and UpdateGuildBuilding applies a new level, refreshes the page and
 * pushes the upgrade view.
 */
using System;
using System.Collections.Generic;
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GuildBuildingPage : MonoBehaviour
{
    #region Event
    public delegate void CloseBuildingPage();
    /// <summary>
    /// Raised by the close button so the page's owner decides how to hide it.
    /// </summary>
    public CloseBuildingPage closeBuildingPage;
    #endregion

    #region Button
    Button btn_closeBuilding;
    Toggle btn_mainCity;
    Toggle btn_trainingGround;
    Toggle btn_guildShop;
    #endregion

    #region text
    Text _buildingName;
    Text _buildingLevel;
    Text _nowFund;
    Text _nextLevelNeed;
    Text _buildingDes;
    Image _buildingImage;
    Text _buildingNameAndLevel;
    Button btn_levelUp;
    Text txt_levelUp;
    Button btn_help;
    #endregion

    /// <summary>
    /// Values 1 to 3 double as building ids and, minus one, as indexes into Int2BuildingName and
    /// Int2BuildIcon; TrainingGround (2) uses index 1.
    /// </summary>
    public enum BuildingNowSelectedEmun
    {
        MainCity = 1,
        TrainingGround = 2,
        GuildShop = 3,
    }

    BuildingNowSelectedEmun _buildingNowSelected = BuildingNowSelectedEmun.MainCity;

    /// <summary>
    /// Setting the selection always redraws the page, even when the value is unchanged.
    /// </summary>
    BuildingNowSelectedEmun BuildingNowSelected
    {
        get
        {
            return _buildingNowSelected;
        }
        set
        {
            this._buildingNowSelected = value;
            RefreshBuildingPage();
        }
    }

    /// <summary>
    /// Buildings of the player's guild keyed by BuildingId, rebuilt on every refresh.
    /// </summary>
    Dictionary<int, BangHuiBuildingItemData> buildingData = new Dictionary<int, BangHuiBuildingItemData>();
    string[] Int2BuildingName = new string[] { "公会", "修炼场", "公会商店" };
    string[] Int2BuildIcon = new string[] { "fangzi1", "fangzi2", "fangzi3" };

    void Awake()
    {
        GetBuildingPageComponents();
    }

    #region Init
    void GetBuildingPageComponents()
    {
        // Every child is looked up, localized and given its listeners once in Awake, so each
        // handler is attached only once per page instance.
        transform.Find("Title_Text").GetComponent<Text>().text = GameGlobal.GetLang("公会建设");
        btn_closeBuilding = transform.Find("btn_closeBuilding").GetComponent<Button>();
        btn_mainCity = transform.Find("Tab/btn_MainCity").GetComponent<Toggle>();
        btn_mainCity.transform.Find("Label").GetComponent<Text>().text = GameGlobal.GetLang("公会");
        btn_trainingGround = transform.Find("Tab/btn_TrainingGround").GetComponent<Toggle>();
        btn_trainingGround.transform.Find("Label").GetComponent<Text>().text = GameGlobal.GetLang("修炼场");
        btn_guildShop = transform.Find("Tab/btn_GuildShop").GetComponent<Toggle>();
        btn_guildShop.transform.Find("Label").GetComponent<Text>().text = GameGlobal.GetLang("公会商店");

        _buildingName = transform.Find("Infomations/BuildingName/Name_Text").GetComponent<Text>();
        _buildingLevel = transform.Find("Infomations/BuildingName/BuildingLevel_Text").GetComponent<Text>();
        _nowFund = transform.Find("Infomations/FundNow/Fund_Text").GetComponent<Text>();
        transform.Find("Infomations/FundNow/Text").GetComponent<Text>().text = GameGlobal.GetLang("当前拥有公会资金");
        _nextLevelNeed = transform.Find("Infomations/FundNextLevel/Fund_Text").GetComponent<Text>();
        transform.Find("Infomations/FundNextLevel/Text").GetComponent<Text>().text = GameGlobal.GetLang("下级升级建设资金");
        _buildingDes = transform.Find("BuildingDes").GetComponent<Text>();

        _buildingImage = transform.Find("BuildingIconBg/BuildingIcon").GetComponent<Image>();
        _buildingNameAndLevel = transform.Find("BuildingIconBg/IconText").GetComponent<Text>();
        btn_levelUp = transform.Find("Btn_LevelUp").GetComponent<Button>();
        txt_levelUp = btn_levelUp.transform.Find("Text").GetComponent<Text>();
        btn_help = transform.Find("Btn_Help").GetComponent<Button>();

        btn_help.onClick.AddListener(delegate ()
        {
            GlobalMethod.PlayUISound("ui_5");
            UISystem.Push(new GuildHelpContext());
        });
        btn_closeBuilding.onClick.AddListener(delegate ()
        {
            closeBuildingPage();
        });
        EventTriggerListener.Get(btn_closeBuilding.gameObject).onDown = (go) =>
        {
            GlobalMethod.PlayUISound("ui_8");
        };
        btn_mainCity.onValueChanged.AddListener(delegate (bool isOn)
        {
            BuildingSelect(isOn, btn_mainCity.gameObject);
        });

        btn_trainingGround.onValueChanged.AddListener(delegate (bool isOn)
        {
            BuildingSelect(isOn, btn_trainingGround.gameObject);
        });

        btn_guildShop.onValueChanged.AddListener(delegate (bool isOn)
        {
            BuildingSelect(isOn, btn_guildShop.gameObject);
        });

        btn_levelUp.onClick.AddListener(SendBuildingLevelUp);

        LanguagesManager.Instance.SetTextsInChildren(transform);
    }

    #endregion

    #region Public Evnet
    /// <summary>
    /// Writes the new level into the matching entry of the shared guild data, so the next refresh
    /// reads it. The page only redraws while it is active, but the upgrade view is pushed with the
    /// config row for the new level either way.
    /// </summary>
    public void UpdateGuildBuilding(int buildingId, int level)
    {
        BangHuiBuildingItemData tempBuilding = null;
        foreach (var building in PlayerInfo.MyGuildDetailData.Buildings)
        {
            if (building.BuildingId == buildingId)
            {
                building.BuildingLevel = level;
                tempBuilding = building;
                break;
            }
        }
        if (tempBuilding == null)
        {
            tempBuilding = new BangHuiBuildingItemData();
            tempBuilding.BuildingLevel = level;
            tempBuilding.BuildingId = buildingId;
        }

        if (transform.gameObject.activeSelf)
        {
            RefreshBuildingPage();
        }
        UISystem.Push(new GuildBuildingUpdateContext(GlobalMethod.BuildDataByBuildLevel(buildingId, level)));
    }
    #endregion

    #region Private Function

    private void SendBuildingLevelUp()
    {
        GlobalMethod.PlayUISound("ui_5");
        BangHuiBuildingItemData tempData = null;
        // An opened building requests its current level plus one, so level 3 asks for 4. A
        // building not yet in the guild data requests level 1, using the tab value as its id.
        buildingData.TryGetValue((int)BuildingNowSelected, out tempData);
        if (tempData != null)
        {
            GameNetworkManager.BHBUILDING_OPENORLEVELUP(buildingData[(int)BuildingNowSelected].BuildingId, buildingData[(int)BuildingNowSelected].BuildingLevel + 1);
        }
        else
        {
            GameNetworkManager.BHBUILDING_OPENORLEVELUP((int)BuildingNowSelected, 1);
        }
    }
    /// <summary>
    /// 建筑选择
    /// </summary>
    /// <param name="isOn"></param>
    /// <param name="sender"></param>
    private void BuildingSelect(bool isOn, GameObject sender)
    {
        if (isOn)
        {
            GlobalMethod.PlayUISound("ui_4");
            if (sender.name == "btn_MainCity")
            {
                BuildingNowSelected = BuildingNowSelectedEmun.MainCity;
            }
            if (sender.name == "btn_TrainingGround")
            {
                BuildingNowSelected = BuildingNowSelectedEmun.TrainingGround;
            }
            if (sender.name == "btn_GuildShop")
            {
                BuildingNowSelected = BuildingNowSelectedEmun.GuildShop;
            }
        }
    }
    /// <summary>
    /// 更新建筑数据
    /// </summary>
    public void RefreshBuildingPage()
    {
        // Keeps the tab toggles in step when BuildingNowSelected is set from code. The resulting
        // onValueChanged calls either pass false, which is ignored, or set the same value again.
        btn_mainCity.isOn = BuildingNowSelected == BuildingNowSelectedEmun.MainCity;
        btn_trainingGround.isOn = BuildingNowSelected == BuildingNowSelectedEmun.TrainingGround;
        btn_guildShop.isOn = BuildingNowSelected == BuildingNowSelectedEmun.GuildShop;
        // The lookup is rebuilt first so it sees levels written by UpdateGuildBuilding.
        UpdataBuildingData();
        BangHuiBuildingItemData findBuilding = null;
        buildingData.TryGetValue((int)BuildingNowSelected, out findBuilding);

        if (findBuilding != null)
        {
            string buildingName = string.Empty;
            if (Int2BuildingName[findBuilding.BuildingId - 1] != null)
            {
                buildingName = GameGlobal.GetLang(Int2BuildingName[findBuilding.BuildingId - 1]);
            }
            _buildingName.text = buildingName;
            _buildingLevel.text = findBuilding.BuildingLevel.ToString();
            // Config row for the next level; an ID of -1 means there is none, so the building is
            // at max level.
            BuildLevelup nextLevelData = GlobalMethod.BuildDataByBuildLevel(findBuilding.BuildingId, findBuilding.BuildingLevel + 1);
            // Funds turn red when the next level costs at least what the guild has: a cost of 500
            // with 500 in funds is red, with 501 it is white.
            _nowFund.text = nextLevelData.Money >= PlayerInfo.MyGuildDetailData.TotalMoney ?
                   string.Format("<color=#ed4343ff>{0}</color>", PlayerInfo.MyGuildDetailData.TotalMoney) :
                   string.Format("<color=#FFFFFFFF>{0}</color>", PlayerInfo.MyGuildDetailData.TotalMoney);
            if (nextLevelData.ID != -1)
            {
                _nextLevelNeed.text = nextLevelData.Money.ToString();
                // The level-up button is shown only if the player's guild post has ManageBuilding
                // set to 1; otherwise it is hidden rather than greyed.
                if (DataTableManager.Get<ConfigGuild>().permissionDic[GameGlobal.Data.roleData.BHZhiWu].ManageBuilding == 1)
                {
                    txt_levelUp.text = GameGlobal.GetLang("开始升级");
                    btn_levelUp.gameObject.SetActive(true);
                    btn_levelUp.interactable = true;
                    btn_levelUp.transform.SetChildGray(false, false);
                }
                else
                {
                    btn_levelUp.gameObject.SetActive(false);
                }
            }
            else
            {
                // At max level the button stays visible for managers but is non-interactive and
                // greyed.
                _nextLevelNeed.text = GameGlobal.GetLang("已满级");
                if (DataTableManager.Get<ConfigGuild>().permissionDic[GameGlobal.Data.roleData.BHZhiWu].ManageBuilding == 1)
                {
                    txt_levelUp.text = GameGlobal.GetLang("满级");
                    btn_levelUp.gameObject.SetActive(true);
                    btn_levelUp.interactable = false;
                    btn_levelUp.transform.SetChildGray(true, false);
                }
                else
                {
                    btn_levelUp.gameObject.SetActive(false);
                }
            }
            // The description comes from the guild config with | turned into line breaks; no
            // matching row gives an empty description.
            _buildingDes.text = BuildingAttrByBuildingId(findBuilding.BuildingId).id == -1 ? string.Empty : GameGlobal.GetLang(BuildingAttrByBuildingId(findBuilding.BuildingId).buildInfo).Replace("|", "\n");
            _buildingImage.LoadSprite("guild", Int2BuildIcon[findBuilding.BuildingId - 1]);
            _buildingNameAndLevel.text = GameGlobal.GetLang(Int2BuildingName[findBuilding.BuildingId - 1]);
        }
        else
        {
            // An unopened building is shown as level 0 with the cost of level 1, so the button
            // here opens it.
            findBuilding = new BangHuiBuildingItemData();
            findBuilding.BuildingId = (int)BuildingNowSelected;
            findBuilding.BuildingLevel = 0;
            _buildingName.text = BackLevelBuild((int)BuildingNowSelected - 1);
            _buildingLevel.text = BackLevelBuild(findBuilding.BuildingLevel);

            BuildLevelup nextLevelData = GlobalMethod.BuildDataByBuildLevel(findBuilding.BuildingId, findBuilding.BuildingLevel + 1);
            _nowFund.text = nextLevelData.Money >= PlayerInfo.MyGuildDetailData.TotalMoney ?
                   string.Format("<color=#ed4343ff>{0}</color>", PlayerInfo.MyGuildDetailData.TotalMoney) :
                   string.Format("<color=#FFFFFFFF>{0}</color>", PlayerInfo.MyGuildDetailData.TotalMoney);
            _buildingName.text = GameGlobal.GetLang(Int2BuildingName[(int)BuildingNowSelected - 1]);
            _buildingImage.LoadSprite("guild", Int2BuildIcon[(int)BuildingNowSelected - 1]);
            _buildingDes.text = BuildingAttrByBuildingId(findBuilding.BuildingId).id == -1 ? string.Empty : GameGlobal.GetLang(BuildingAttrByBuildingId(findBuilding.BuildingId).buildInfo).Replace("|", "\n");
            _buildingNameAndLevel.text = GameGlobal.GetLang(Int2BuildingName[findBuilding.BuildingId - 1]);
            if (nextLevelData.ID != -1)
            {
                _nextLevelNeed.text = nextLevelData.Money.ToString();
                if (DataTableManager.Get<ConfigGuild>().permissionDic[GameGlobal.Data.roleData.BHZhiWu].ManageBuilding == 1)
                {
                    txt_levelUp.text = GameGlobal.GetLang("开始升级");
                    btn_levelUp.gameObject.SetActive(true);
                    btn_levelUp.interactable = true;
                    btn_levelUp.transform.SetChildGray(false, false);
                }
                else
                {
                    btn_levelUp.gameObject.SetActive(false);
                }
            }
            else
            {
                _nextLevelNeed.text = GameGlobal.GetLang("已满级");
                if (DataTableManager.Get<ConfigGuild>().permissionDic[GameGlobal.Data.roleData.BHZhiWu].ManageBuilding == 1)
                {
                    btn_levelUp.gameObject.SetActive(true);
                    btn_levelUp.interactable = false;
                    btn_levelUp.transform.SetChildGray(true, false);
                }
                else
                {
                    btn_levelUp.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds buildingData; if two entries share a BuildingId, the later one wins.
    /// </summary>
    private void UpdataBuildingData()
    {
        buildingData.Clear();

        foreach (var building in PlayerInfo.MyGuildDetailData.Buildings)
        {
            buildingData[building.BuildingId] = building;
        }
    }
    /// <summary>
    /// Level 3 gives the localized level format with 3, while 0 or less gives the not-opened text.
    /// </summary>
    private string BackLevelBuild(int level)
    {
        return (level > 0) ? string.Format(GameGlobal.GetLang("{0}级"), level) : GameGlobal.GetLang("未开启");
    }
    /// <summary>
    /// Linear search of the config's building attributes. It returns a new BuildingAttr with id -1
    /// as a not-found marker that callers test.
    /// </summary>
    private BuildingAttr BuildingAttrByBuildingId(int buildid)
    {
        for (int i = 0; i < DataTableManager.Get<ConfigGuild>().buildingAttr.Count; i++)
        {
            BuildingAttr attr = DataTableManager.Get<ConfigGuild>().buildingAttr[i];
            if (attr.BuildingId == buildid)
            {
                return DataTableManager.Get<ConfigGuild>().buildingAttr[i];
            }
        }
        return new BuildingAttr() { id = -1 };
    }
    #endregion


}
