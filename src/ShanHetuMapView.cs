/*
 * Shows a map image with one clickable marker per WaBaoPosition entry for the map code passed in
 * on entry, and starts an auto-path dig task when a marker is clicked. OnEnter stores the
 * ShanHetuClientData, and RefreshLocalMap reads the map size and picture from ConfigSetting, then
 * clones a marker cell for each position. Marker placement scales world coordinates into the
 * marker container through WorldPos2UIPos. A click goes through ClickWabao, which checks the
 * auto-find flag and the current scene type and may ask for confirmation first. GotoWabao then
 * closes this view and the pack view and hands a TaskInfo to TaskManager.AutoFindRoad.
 */
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UIFramework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShanHetuMapView : BaseView
{
    /// <summary>
    /// Container for the marker cells; its RectTransform size is the UI extent that world positions
    /// are scaled into, and every refresh destroys all of its children.
    /// </summary>
    private Transform localMapEntityCellParent;

    /// <summary>
    /// Template that is cloned once per marker, so it must have "Text" and "Image" children and may
    /// have a Button.
    /// </summary>
    private GameObject localMapEntityWaBaoCell;
    private Button closeBtn;
    private Image imgMap;

    /// <summary>
    /// Map extent taken from MapWidth and MapHeight divided by 1000, the same scaling applied to
    /// marker positions, so the ratios in WorldPos2UIPos stay consistent.
    /// </summary>
    private Vector2 mapSize;
    private Vector2 miniMapSize;

    private ShanHetuClientData m_currentShanHetuData;
    /// <summary>
    /// Shared scratch vector that AddEntity overwrites on every call.
    /// </summary>
    static Vector3 AddEntityPos = default(Vector3);

    private AssetBundle m_wwwMapSettingsAB;

    private void Awake()
    {

        localMapEntityCellParent = transform.Find("Panel2/MapParent");
        imgMap = transform.Find("Panel2/Map").GetComponent<Image>();
        closeBtn = transform.Find("BtnClose").GetComponent<Button>();
        localMapEntityWaBaoCell = transform.Find("Panel2/MapCell_Wabao").gameObject;

        // Read once here and reused by every refresh, so later resizing of the container at
        // runtime is not picked up.
        miniMapSize = localMapEntityCellParent.GetComponent<RectTransform>().sizeDelta;

        closeBtn.onClick.AddListener(CloseView);

        LanguagesManager.Instance.OnLoadSprite(transform.Find("titel").GetComponent<Image>(), "map", "N_dimingzi");

    }
    private void CloseView()
    {
        UISystem.Pop(UIType.ShanHetuMapView);
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        closeBtn.onClick.RemoveListener(CloseView);

    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        // If Data is not a ShanHetuClientData the method returns before refreshing, leaving
        // whatever markers the previous entry drew.
        m_currentShanHetuData = context.ViewType.Data as ShanHetuClientData;
        if (m_currentShanHetuData == null)
            return;
        RefreshLocalMap(false);
    }

    /// <summary>
    /// Downloads the asset bundle for the map code and registers four XML configs from it under
    /// that code. It then unloads the bundle with true, which also destroys assets loaded from it,
    /// and redraws. On a download error it logs the URL and stops without redrawing.
    /// </summary>
    IEnumerator loadingMapDatas(int mapCode)
    {
        string url = GameGlobal.WebPath(StringUtils.substitute("gamesite/local/map/{0}.unity3d", mapCode));
        WWW wwwMapSettingsAB_ = null;
        using (wwwMapSettingsAB_ = new WWW(url))
        {
            yield return wwwMapSettingsAB_;
            if (!string.IsNullOrEmpty(wwwMapSettingsAB_.error))
            {
                NKDebugTool.LogError("Load mapConfig failed!:" + url);
                yield break;
            }
            m_wwwMapSettingsAB = wwwMapSettingsAB_.assetBundle;
            GameXmlManager.SetMapConfigs(wwwMapSettingsAB_.assetBundle, mapCode, "MapConfig.xml");
            GameXmlManager.SetMapConfigs(wwwMapSettingsAB_.assetBundle, mapCode, "Monsters.xml");
            GameXmlManager.SetMapConfigs(wwwMapSettingsAB_.assetBundle, mapCode, "npcs.xml");
            GameXmlManager.SetMapConfigs(wwwMapSettingsAB_.assetBundle, mapCode, "teleports.xml");
        }
        if (wwwMapSettingsAB_ != null)
            wwwMapSettingsAB_ = null;
        if (m_wwwMapSettingsAB != null)
        {
            m_wwwMapSettingsAB.Unload(true);
            m_wwwMapSettingsAB = null;
        }
        RefreshLocalMap(true);
        yield break;
    }
    private void RefreshLocalMap(bool isloading = false)
    {
        float width;
        float height;
        string mapImageName;
        SettingNode settingData = null;
        // When the map code has no settings node, the method returns before the image or markers
        // are touched.
        if (DataTableManager.Get<ConfigSetting>().mapNodeDic.TryGetValue(m_currentShanHetuData.mapCode, out settingData))
        {
            width = settingData.MapWidth / 1000;
            height = settingData.MapHeight / 1000;
            mapImageName = settingData.PicCode.ToString();
        }
        else
            return;

        StringBuilder picNameBuilder = new StringBuilder();
        picNameBuilder.Append(mapImageName);
        picNameBuilder.Append("_New");

        mapSize = new Vector2(width, height);
        imgMap.LoadSprite("Shanhetumap", picNameBuilder.ToString());



        // Clearing first keeps repeated refreshes from stacking duplicate markers.
        UIUtility.DestroyAllChild(localMapEntityCellParent);
        List<ConfigShanHeTu.WaBaoPosition> entityList = DataTableManager.Get<ConfigShanHeTu>().GetWaBaoPosition(m_currentShanHetuData.mapCode);
        for (int i = 0; i < entityList.Count; i++)
        {
            // Markers are created with an empty name, so both the GameObject name and the label
            // text are empty.
            string tName = string.Empty;
            float tx = entityList[i].positionX / 1000f;
            float ty = entityList[i].positionY / 1000f;
            Vector2 pos = new Vector2(tx, ty);
            GameObject wabaoObj = AddEntity(localMapEntityCellParent, localMapEntityWaBaoCell, pos, mapSize, miniMapSize, tName);
            Button tBtn = wabaoObj.transform.GetComponentInChildren<Button>();
            // Copied into a local so each click handler captures its own entry; a lambda capturing
            // the loop variable i would see its final value.
            ConfigShanHeTu.WaBaoPosition tItem = entityList[i];

            if (tBtn != null)
            {
                tBtn.onClick.AddListener(() =>
                {
                    ClickWabao(tItem);
                });
            }
        }
    }
    private void ClickWabao(ConfigShanHeTu.WaBaoPosition item)
    {
        // While an auto-find is already running, both views are closed and nothing new is started.
        if (DataTableManager.Get<ConfigShanHeTu>().getShanhetuIsAutoFind())
        {
            HintMsgView.Hint(GameGlobal.GetLang("正在寻宝中，请勿重复使用地图！"));
            UISystem.Pop(UIType.ShanHetuMapView);
            UISystem.Pop(UIType.PackView);
            return;
        }

        SceneUIClasses tSceneType = GameGlobal.GetMapSceneUIClass(-1);

        // The scene checks run in order: this scene is refused outright, WorldBoss offers to
        // leave, other scenes except Normal and GuildSence ask for confirmation, and Normal or
        // GuildSence go straight to the dig.
        if (tSceneType == SceneUIClasses.JingJiChang)
        {
            HintMsgView.Hint(GameGlobal.GetLang("职业挑战中不允许挖宝"));
            return;

        }
        else if (tSceneType == SceneUIClasses.WorldBoss)
        {
            string[] tSelects1 = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("当前场景无法进行该操作，是否离开青铜仙殿"), tSelects1,
                m_selectIndex =>
                {
                    // Index 1 (the first button) does nothing; index 2 only runs the leave script
                    // when the follow state is 0, and it does not start the dig.
                    if (m_selectIndex == 1) { return; }
                    else if (m_selectIndex == 2)
                    {
                        if (TeamManager.GetMyFollowState() == 0)
                        {
                            GameNetworkManager.SpriteRunNPCScript(1000000, 1);
                        }
                        else
                        {
                            HintMsgView.Hint(GameGlobal.GetLang("在组队跟随状态下不能这样做"));
                        }
                        return;
                    }
                }
                , "fuben");
            return;

        }
        else if (tSceneType != SceneUIClasses.Normal && tSceneType != SceneUIClasses.GuildSence)
        {

            string[] tSelects1 = new string[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("即将离开副本，是否继续"), tSelects1,
                m_selectIndex =>
                {
                    // Here confirming with index 2 starts the dig directly.
                    if (m_selectIndex == 1) { return; }
                    else if (m_selectIndex == 2)
                    {
                        GotoWabao(item);
                        return;
                    }
                }
                , "fuben");
            return;
        }


        GotoWabao(item);

    }
    /// <summary>
    /// Pops both views before starting auto-pathing.
    /// </summary>
    private void GotoWabao(ConfigShanHeTu.WaBaoPosition item)
    {
        UISystem.Pop(UIType.ShanHetuMapView);
        UISystem.Pop(UIType.PackView);

        TaskManager.TaskInfo tTaskInfo1 = new TaskManager.TaskInfo();

        tTaskInfo1.mapCode = item.mapCode;
        tTaskInfo1.targetID = DataTableManager.Get<ConfigShanHeTu>().GetShanHetuIDs();
        tTaskInfo1.actionType = ExtActionTypes.EXTACTION_DIG;
        tTaskInfo1.autoFindRoldTargetName = GameGlobal.GetLang("仔细搜索");
        // The same /1000f scaling as the markers, with the 2D positionY mapped onto world z and y
        // set to 0.
        tTaskInfo1.point = new Vector3(item.positionX / 1000f, 0, item.positionY / 1000f);
        tTaskInfo1.expandObj = item;
        TaskManager.AutoFindRoad(tTaskInfo1, 2);
    }
    // 增加实体显示到地图.
    public static GameObject AddEntity(Transform parent, GameObject cell, Vector2 pos, Vector2 mapSize, Vector2 miniMapSize, string name = "", bool isoveride = false)
    {
        if (cell == null || parent == null)
        {
            NKDebugTool.LogError("cell or parent is null");
        }

        // The 2D position is lifted to (x, 0, y) because WorldPos2UIPos reads the second axis from
        // z.
        AddEntityPos.Set(pos.x, 0, pos.y);
        pos = WorldPos2UIPos(AddEntityPos, mapSize, miniMapSize);

        GameObject icon = null;
        // With isoveride the passed cell itself is activated and re-parented instead of being
        // cloned through UIUtility.AddCell.
        if (isoveride)
        {
            icon = cell;
            icon.SetActive(true);
            icon.transform.SetParent(parent);
            icon.transform.localPosition = new Vector3(pos.x, pos.y, 0);
            icon.transform.localScale = Vector3.one;
        }
        else
        {
            icon = UIUtility.AddCell(cell, parent, pos);
        }

        icon.name = name;
        icon.transform.Find("Text").GetComponent<Text>().text = name;
        Image img = icon.transform.Find("Image").GetComponent<Image>();
        img.LoadSprite("map", "baoxiang", true);

        return icon;
    }
    /// <summary>
    /// Shared static result; because Vector2 is a struct, callers get a copy, and a later call does
    /// not change a value they already hold.
    /// </summary>
    static Vector2 _WorldPos2UIPos;
    public static Vector2 WorldPos2UIPos(Vector3 pos, Vector2 mapSize, Vector2 miniMapSize)
    {
        // Scales each axis by the container/map ratio and subtracts 185. For example, pos.x = 50,
        // miniMapSize.x = 370 and mapSize.x = 100 give 50 * 3.7 - 185 = 0.
        float x = pos.x * (miniMapSize.x / mapSize.x) -185;
        float y = pos.z * (miniMapSize.y / mapSize.y) -185;

         _WorldPos2UIPos.Set(x, y);

        return _WorldPos2UIPos;
    }
}
