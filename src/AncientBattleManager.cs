/*
 * Loads the ancient battlefield settings once from an XML config into a lazily created singleton,
 * then drives the three occupy-point markers in the scene. The private constructor fills the camp
 * ids, names and colors, the occupy points, the description, the exchange items and the shop tabs.
 * InitScenePoints, started through StartBattle, later spawns a marker for each occupy point, and
 * SetPointColor recolors a marker when its owner changes. The point color is shared state:
 * SetPointColor stores it on the point, and InitScenePoints reads it when tinting. A color set
 * before the markers exist is therefore applied when they spawn, and markers spawned earlier are
 * retinted directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Linq;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.Resource;
using TeldeRia.Client.Kernel;

public class AncientBattleManager
{
	private string FILE_NAME = "Config/PalaeoidBattlefield/BaseConfig.xml";

    public int DoubleTime;

    public int CampId_1;
    public int CampId_2;

    public string CampName_1;
    public string CampName_2;

    public string CampColor_1;
    public string CampColor_2;

    public string CampTopName_1;
    public string CampTopName_2;

    public string Describe;
    
    public System.Collections.Generic.List<AncientBattleShopTab> ArenaShopTabs = new System.Collections.Generic.List<AncientBattleShopTab>();
    public System.Collections.Generic.List<AncientBattleExChangeItem> ExChangeItems = new System.Collections.Generic.List<AncientBattleExChangeItem>();
    public System.Collections.Generic.Dictionary<int, AncientBattleExChangeItem> ExChangeItemsDic = new System.Collections.Generic.Dictionary<int, AncientBattleExChangeItem>();
    public AncientOccupyPoint[] occupyPoints = new AncientOccupyPoint[3];

    private System.Collections.Generic.List<System.Xml.Linq.XElement> exchangeItems;
    private System.Collections.Generic.List<System.Xml.Linq.XElement> arenaShopTabs;

    /// <summary>
    /// Runs once, through Instance. If the config cannot be read, it returns at once and every
    /// field keeps its default: zero ids, null strings, empty lists, and three null entries in
    /// occupyPoints. Otherwise the config must hold at least two camp elements and three Occupy
    /// elements, since these are read by index.
    /// </summary>
    private AncientBattleManager()
    {
        var config = GameGlobal.GetGameIsoXml(FILE_NAME);

        if (config == null)
        {
            return;
        }
        var conditionElement = GameGlobal.GetXElement(config, "Condition");
        this.DoubleTime = GameGlobal.GetXElementAttributeInt(conditionElement, "doublenumweek", -1, false);

        var campList = GameGlobal.GetXElementList(GameGlobal.GetXElement(config, "Camps"), "camp");

        this.CampId_1 = GameGlobal.GetXElementAttributeInt(campList[0], "ID", -1, false);
        this.CampName_1 = GameGlobal.GetXElementAttributeStr(campList[0], "name", string.Empty, false);
        // SetPointColor drops the first character of CampColor_1 and CampColor_2 before it passes
        // the rest to GlobalMethod.HexToColor.
        this.CampColor_1 = GameGlobal.GetXElementAttributeStr(campList[0], "color", "blue", false);
        this.CampTopName_1 = GameGlobal.GetXElementAttributeStr(campList[0], "topname", string.Empty, false);

        this.CampId_2 = GameGlobal.GetXElementAttributeInt(campList[1], "ID", -1, false);
        this.CampName_2 = GameGlobal.GetXElementAttributeStr(campList[1], "name", string.Empty, false);
        this.CampColor_2 = GameGlobal.GetXElementAttributeStr(campList[1], "color", "red", false);
        this.CampTopName_2 = GameGlobal.GetXElementAttributeStr(campList[1], "topname", string.Empty, false);

        var OccupyList = GameGlobal.GetXElementList(GameGlobal.GetXElement(config, "Occupys"), "Occupy");
        // The loop count matches the fixed size of occupyPoints. Positions are stored as integers
        // and divided by 1000 in InitScenePoints, so posx 125500 places the marker at world x
        // 125.5.
        for (int i = 0; i < 3; i++)
        {
            occupyPoints[i] = new AncientOccupyPoint();
            occupyPoints[i].keyID = GameGlobal.GetXElementAttributeInt(OccupyList[i], "keyID", -1, false);
            occupyPoints[i].name = GameGlobal.GetXElementAttributeStr(OccupyList[i], "name", string.Empty, false);
            occupyPoints[i].pos = new Vector2(GameGlobal.GetXElementAttributeInt(OccupyList[i], "posx", -1, false),
                GameGlobal.GetXElementAttributeInt(OccupyList[i], "posy", -1, false));
        }

        var desElement = GameGlobal.GetXElement(config, "Describe");
        this.Describe = GameGlobal.GetXElementAttributeStr(desElement, "describe", string.Empty, false);

        // If an ExchangeItems element exists, the list is replaced by the Item children of the
        // first one. Otherwise the list stays empty and the loop below adds nothing. ShopTab and
        // its Tab children follow the same pattern.
        exchangeItems = GameGlobal.GetXElementList(config, "ExchangeItems");
        if (exchangeItems.Count > 0)
        {
            exchangeItems = GameGlobal.GetXElementList(exchangeItems[0], "Item");
        }

        arenaShopTabs = GameGlobal.GetXElementList(config, "ShopTab");
        if(arenaShopTabs.Count>0)
        {
            arenaShopTabs = GameGlobal.GetXElementList(arenaShopTabs[0], "Tab");
        }

        for(int i=0;i<exchangeItems.Count;i++)
        {
            AncientBattleExChangeItem newExItem = new AncientBattleExChangeItem();
            ExChangeItems.Add(newExItem.GetDataFromXelement(exchangeItems[i]));
            // The list receives the value returned by GetDataFromXelement, while the dictionary
            // stores newExItem under its id. A repeated id overwrites the dictionary entry, so the
            // dictionary keeps the last such item, while GetAncientBattle searches the list and
            // returns the first.
            ExChangeItemsDic[newExItem.id] = newExItem;
        }
        for(int i=0;i<arenaShopTabs.Count;i++)
        {
            AncientBattleShopTab newTab = new AncientBattleShopTab();
            ArenaShopTabs.Add(newTab.GetDataFromXelement(arenaShopTabs[i]));
        }
    }

    /// <summary>
    /// Creates the instance through UISingleton on first access and returns that same instance
    /// afterwards.
    /// </summary>
    public static AncientBattleManager Instance
    {
        get
        {
            if (UISingleton<AncientBattleManager>.Instance == null)
            {
                UISingleton<AncientBattleManager>.Create();
            }
            return UISingleton<AncientBattleManager>.Instance;
        }
    }

    /// <summary>
    /// Searches ExChangeItems in order by id and returns null when no item matches.
    /// </summary>
    public AncientBattleExChangeItem GetAncientBattle(int shopGoodId)
    {
        for(int i=0;i< ExChangeItems.Count;i++)
        {
            if (ExChangeItems[i].id==shopGoodId)
            {
                return ExChangeItems[i];
            }
        }
        return null;
    }

    public void StartBattle()
    {
        // The manager is not a MonoBehaviour, so MainGame.currentMainGame has to host the
        // coroutine.
        MainGame.currentMainGame.StartCoroutine(InitScenePoints());
    }

    public IEnumerator InitScenePoints()
    {
        //从AssetBundle加载战场光圈Prefab
        GameObject prefab = ResourceSystem.GetSharedResourceNoLoad("specialeffect/zhanlingquan.unity3d") as GameObject;
        // The bundle is fetched only when the shared cache has no copy. If the dynamic downloader
        // is active, the coroutine waits for it first, then takes the object from the bundle
        // loader. The spread effect below uses the same two-step fallback.
        if (prefab == null)
        {
            if (DyFile.DyResDownloader.active)
            {
                yield return DyFile.DyResDownloader.instance.DyLoad(
                    "specialeffect/zhanlingquan.unity3d", null, null);
            }
            var obj = NKAssetBundleLoadMgr.Instance.GetObject("specialeffect/zhanlingquan.unity3d", false);
            prefab = obj as GameObject;
        }
        //从AssetBundle加载战场展开Prefab
        GameObject effect = ResourceSystem.GetSharedResourceNoLoad("specialeffect/zhanlingkuosan.unity3d") as GameObject;
        if (effect == null)
        {
            if (DyFile.DyResDownloader.active)
            {
                yield return DyFile.DyResDownloader.instance.DyLoad(
                    "specialeffect/zhanlingkuosan.unity3d", null, null);
            }
            var obj = NKAssetBundleLoadMgr.Instance.GetObject("specialeffect/zhanlingkuosan.unity3d", false);
            effect = obj as GameObject;
        }

        //战场没有开启则中断。
        if (GameGlobal.GetMapSceneUIClass() != SceneUIClasses.AncientBattle)
        {
            // The scene check comes after both loads, which may have yielded for a download, so it
            // reflects the scene at the moment the markers would be spawned. If the player has
            // left the battlefield by then, nothing is spawned.
            yield break;
        }

        //将预制件实例化到场景并放置于相应AnchorPoint
        for (int i = 0; i < occupyPoints.Length; i++)
        {
            var go = GameObject.Instantiate(prefab);//光圈

            var goKuosan = GameObject.Instantiate(effect);//展开

            // Terrain height is sampled at the scaled x and z so that each marker sits on the
            // ground; posx 2000 and posy 3500 sample at (2, 3.5).
            float height = GameSystem.Instance.SampleTerrainHeight(occupyPoints[i].pos.x/1000f, occupyPoints[i].pos.y/1000f);

            go.transform.position = new Vector3(occupyPoints[i].pos.x/1000f, height, occupyPoints[i].pos.y/1000f);
            occupyPoints[i].obj_point = go;

            // The spread effect starts inactive and is parented with worldPositionStays false, so
            // it takes the marker's position. SetPointColor later switches it off and on again.
            goKuosan.SetActive(false);
            goKuosan.transform.SetParent(go.transform, false);
            // Each child whose name lacks "kuosan" is tinted through the _TintColor shader
            // property with the point's stored color. SetPointColor uses the same name test to
            // tell tinted children from the effect it toggles.
            foreach (Transform child in occupyPoints[i].obj_point.transform)
            {
                if (!child.name.Contains("kuosan"))
                {
                    Debug.Log(child.gameObject.GetComponent<Renderer>().material.name);
                    child.gameObject.GetComponent<Renderer>().material.SetColor("_TintColor", occupyPoints[i].color);
                }
            }
        }
    }
    /// <summary>
    /// 设置驭魔占领点颜色
    /// </summary>
    public void SetPointColor(int keyid,int camp)
    {
        // Only the first point with a matching keyID is changed, and an unknown keyid changes
        // nothing.
        for(int i =0;i< occupyPoints.Length;i++)
        {
            if(occupyPoints[i].keyID==keyid)
            {
                //boss(-1),空白(-2) 玩家阵营CampId_1,CampId_2
                Color newColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
                // Colors are relative to the local player. The player's own side always uses
                // CampColor_1 and the other camp uses CampColor_2, whichever camp id each has.
                // With BattleWhichSide equal to CampId_2, camp CampId_2 gets CampColor_1 and camp
                // CampId_1 gets CampColor_2. Boss, blank and any other value stay half-transparent
                // grey.
                if (camp == GameGlobal.Data.roleData.BattleWhichSide)
                {
                    newColor = GlobalMethod.HexToColor(CampColor_1.Substring(1));
                }
                else if (camp == CampId_1 || camp == CampId_2)
                {
                    newColor = GlobalMethod.HexToColor(CampColor_2.Substring(1));
                }
                // Alpha is forced to 0.5 whatever the hex string holds.
                newColor.a = 0.5f;
                // The color is stored even when no marker exists yet, so InitScenePoints can tint
                // later markers with it.
                occupyPoints[i].color = newColor;
                // obj_point stays null until InitScenePoints has spawned this marker.
                if (occupyPoints[i].obj_point!=null)
                {
                    foreach (Transform child in occupyPoints[i].obj_point.transform)
                    {
                        if(!child.name.Contains("kuosan"))
                        {
                            newColor.a = 0.5f;
                            child.gameObject.GetComponent<Renderer>().material.SetColor("_TintColor", newColor);
                        }
                        else
                        {
                            //是否切换了驭魔阵营
                            if(camp!=-1)
                            {
                                // Turning the spread effect off and on again reruns its
                                // activation. This happens on every call whose camp is not -1,
                                // including the blank value -2. The first such call activates the
                                // effect, which InitScenePoints left inactive.
                                child.gameObject.SetActive(false);
                                child.gameObject.SetActive(true);
                            }
                        }
                    }
                }
                break;
            }
        }
        
    }
}
