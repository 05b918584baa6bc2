/*
 * Drives the smithy panel that rerolls an equipment item's base properties. Selecting an item
 * through the Smithy event stores it in currentGoodsData. addCailiao then works out the reroll
 * material and how many are lacking, and UpdateInfo rebuilds one bar per property from the ranges
 * in the goods config. A toggle switches between showing the material icon and a market-bought
 * cost, and Update keeps that cost current by requesting the material's price every 15 seconds.
 * The button sends the reroll request after local checks, and the result handler runs the same
 * refresh path again on the stored item.
 */
using System.Text.RegularExpressions;
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Network.EventSystem;
using UIFramework;
using UIFramework.Core;
using UnityEngine;
using UnityEngine.UI;

public class SmithyView_ReproduceJCXL : MonoBehaviour
{
    private Transform tr_propContainer;

    private GameObject prefabProp1;

    private GameObject prefabProp2;

    private GameObject obj_useGoods;

    private PackItem packItem_cost;

    private GameObject obj_useMoney;

    private CurrencyInfo cryif_needMoney;

    private CurrencyInfo cryif_haveMoney;

    private CurrencyInfo cryif_need;

    private CurrencyInfo cryif_have;

    private Toggle tgl_useMoney;

    private Button btn_reproduce;

    /// <summary>
    /// Matches entries of the form ID(n),BT(a-b) in the goods config string: group 1 is the
    /// property ID, group 2 the lower bound and group 3 the upper bound. It is compiled once and
    /// shared because UpdateInfo runs it several times per refresh.
    /// </summary>
    private static readonly Regex propMinAndMax = new Regex("ID\\((\\d+)\\),BT\\((\\d+)-(\\d+)\\)", RegexOptions.Compiled);

    /// <summary>
    /// The selected item. UpdateInfo and addCailiao do nothing while it is null, and the button
    /// only shows a hint.
    /// </summary>
    private GoodsData currentGoodsData;

    /// <summary>
    /// Reroll material goods ID taken from the base-property config. It is also the ID whose market
    /// price Update requests and priceGot accepts.
    /// </summary>
    private int matGoodsId = 0;

    /// <summary>
    /// How many of the material the player lacks beyond what they own, never below zero. priceGot
    /// multiplies it by the unit price.
    /// </summary>
    private int matLackNum = 0;

    private int canUseMoney = 0;

    /// <summary>
    /// Seconds since the last price request. Starting at 14.9, and being set back to 14.9 whenever
    /// the money block is chosen, sends the first request about a tenth of a second after the block
    /// appears instead of a full 15 seconds later.
    /// </summary>
    private float priceUpdateTimePassed = 14.9f;

    private void Awake()
    {
        // Children are looked up by fixed path, so the prefab must contain each of these names.
        // Find returns null for a missing child, and the following .gameObject or GetComponent
        // call then throws.
        tr_propContainer = base.transform.Find("tr_propContainer");
        prefabProp1 = base.transform.Find("prefabProp1").gameObject;
        prefabProp2 = base.transform.Find("prefabProp2").gameObject;
        obj_useGoods = base.transform.Find("obj_useGoods").gameObject;
        // The cost icon is built around the packItem_cost child with the SmithyCostS icon type,
        // rather than fetched as an existing component.
        packItem_cost = PackItem.CreateSmithyIcon(base.transform.Find("obj_useGoods/packItem_cost"), PackItemType.SmithyCostS);
        obj_useMoney = base.transform.Find("obj_useMoney").gameObject;
        cryif_needMoney = base.transform.Find("obj_useMoney/cryif_need").GetComponent<CurrencyInfo>();
        cryif_haveMoney = base.transform.Find("obj_useMoney/cryif_have").GetComponent<CurrencyInfo>();
        cryif_need = base.transform.Find("cryif_need").GetComponent<CurrencyInfo>();
        cryif_have = base.transform.Find("cryif_have").GetComponent<CurrencyInfo>();
        tgl_useMoney = base.transform.Find("tgl_useMoney").GetComponent<Toggle>();
        btn_reproduce = base.transform.Find("btn_reproduce").GetComponent<Button>();
    }

    private void Start()
    {
        // Flipping the toggle only changes which cost block is visible; matLackNum is not
        // recomputed here.
        tgl_useMoney.onValueChanged.AddListener(delegate
        {
            GlobalMethod.PlayUISound("ui_10", "ui");
            UpdateUseObjs();
        });
        btn_reproduce.onClick.AddListener(btnReproduceCallback);
        // Item selection, clearing, the reroll result and the market price all reach the panel
        // through these four subscriptions, each keyed by an event name and a channel name.
        MonoEventManager.Subscribe<int, int, SmithyItem>(base.gameObject, "AddRightIcon", "Smithy", delegate(int paget1, int paget2, SmithyItem smitem)
        {
            SmithyItemChosed(paget1, paget2, smitem);
        });
        MonoEventManager.Subscribe(base.gameObject, LogicEventType.EVE_SmithyRefreshRightIcon, delegate(LogicEventType e, object[] t)
        {
            ClearRightIcon(e, t);
        });
        MonoEventManager.Subscribe<NetworkEventArgs>(base.gameObject, "OnBasePropertyResult", "Smithy", delegate(NetworkEventArgs e)
        {
            OnBasePropertyResult(e);
        });
        MonoEventManager.Subscribe<int, int, int>(base.gameObject, "priceGot", "RequireServerPrice", delegate(int goodsid, int price, int markettype)
        {
            priceGot(goodsid, price, markettype);
        });
    }

    /// <summary>
    /// Clears the cost icon, the money cost text and the property rows. currentGoodsData and
    /// matLackNum keep their values.
    /// </summary>
    private void ClearRightIcon(LogicEventType e, object[] t)
    {
        if (!(packItem_cost == null))
        {
            packItem_cost.GoodInfo = null;
            packItem_cost.IsClickToGetItem = false;
            cryif_needMoney.txt_count.text = "0";
            UIUtility.DestroyAllChild(tr_propContainer);
        }
    }

    /// <summary>
    /// Acts only when the selection comes from the reproduce page and its base-attribute sub-page.
    /// After loading the item, it publishes the chosen item again on the Smithy channel.
    /// </summary>
    private void SmithyItemChosed(int paget1, int paget2, SmithyItem smitem)
    {
        if (paget1 == (int)smithyType.reproduce && paget2 == (int)smithyReproduceType.baseAttribute)
        {
            addEquip(smitem.ItemGoodsData);
            LogicEvnetSystem.Publish("SmithyItemOneChosed", "Smithy", smitem);
        }
    }

    /// <summary>
    /// The material cost is worked out first, then the property rows and the gold cost are rebuilt.
    /// </summary>
    private void addEquip(GoodsData gd)
    {
        currentGoodsData = gd;
        addCailiao();
        UpdateInfo();
    }

    /// <summary>
    /// Rebuilds the property list from scratch. Each non-attack property gets its own single-bar
    /// row, while the max and min values of physical and magical attack are collected first and
    /// then drawn as one two-bar row per pair. Every bar uses the configured range for its ID,
    /// scaled by the stored skillID divided by 100.
    /// </summary>
    private void UpdateInfo()
    {
        if (currentGoodsData != null)
        {
            GoodNode goodsXmlNodeByID = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(currentGoodsData.GoodsID);
            tr_propContainer.DestroyChildren();
            // -1 marks an attack value not found in baseProperty; a pair row is drawn only when
            // both halves were found.
            int maxAttack = -1;
            int minAttack = -1;
            int maxMAttack = -1;
            int minMAttack = -1;
            foreach (int key in currentGoodsData.newBaseProperty.baseProperty.Keys)
            {
                switch ((ExtPropIndexesBaseEquip)key)
                {
                    case ExtPropIndexesBaseEquip.MaxAttack:
                        maxAttack = currentGoodsData.newBaseProperty.baseProperty[key].vale;
                        break;
                    case ExtPropIndexesBaseEquip.MinAttack:
                        minAttack = currentGoodsData.newBaseProperty.baseProperty[key].vale;
                        break;
                    case ExtPropIndexesBaseEquip.MaxMAttack:
                        maxMAttack = currentGoodsData.newBaseProperty.baseProperty[key].vale;
                        break;
                    case ExtPropIndexesBaseEquip.MinMAttack:
                        minMAttack = currentGoodsData.newBaseProperty.baseProperty[key].vale;
                        break;
                    default:
                        {
                            // Scans the config string for the entry with this key. If no entry
                            // matches, no row is drawn for the property.
                            foreach (Match match in propMinAndMax.Matches(goodsXmlNodeByID.BaseEquipProps))
                            {
                                int rangeMax = 0;
                                int rangeMin = 0;
                                int propId = int.Parse(match.Groups[1].Value);
                                if (propId != key)
                                {
                                    continue;
                                }
                                rangeMax = int.Parse(match.Groups[3].Value);
                                rangeMin = int.Parse(match.Groups[2].Value);
                                float propValue = currentGoodsData.newBaseProperty.baseProperty[key].vale;
                                // skillID is used here as a percentage scale on both range bounds;
                                // for example, 150 multiplies them by 1.5.
                                float rangeScale = currentGoodsData.newBaseProperty.baseProperty[key].skillID / 100f;
                                GameObject propRow = Object.Instantiate(prefabProp1);
                                propRow.transform.SetParent(tr_propContainer);
                                propRow.SetActive(true);
                                propRow.transform.Find("txt_name").GetComponent<Text>().text = PlayerInfo.GetStrName((ExtPropIndexesBaseEquip)key);
                                // Example: range 10-20 with skillID 150 gives bounds 15-30. A
                                // value of 24 fills (24-15)/15 = 0.6, which is under 0.9 and so
                                // becomes 0.54 on the slider.
                                float fill = (propValue - rangeMin * rangeScale) / (rangeMax * rangeScale - rangeMin * rangeScale);
                                if (fill < 0.9f)
                                {
                                    fill *= 0.9f;
                                }
                                propRow.transform.Find("sld_percent").GetComponent<Slider>().value = fill;
                                // The label shows the integer value over the scaled upper bound
                                // plus 0.5, truncated; for example, 20 * 1.5 + 0.5 = 30.5 gives
                                // "24/30".
                                propRow.transform.Find("sld_percent/txt_value").GetComponent<Text>().text = ((int)propValue).ToString() + "/" + ((int)(rangeMax * rangeScale + 0.5)).ToString();
                                // SetParent keeps the world transform, so local position and scale
                                // are reset to match the container.
                                propRow.transform.localPosition = Vector3.zero;
                                propRow.transform.localScale = Vector3.one;
                            }
                            break;
                        }
                }
            }
            if (maxAttack != -1 && minAttack != -1)
            {
                // If the config string has no entry for an ID, its bounds stay -1 and are used
                // as-is below.
                int maxAttackRangeMax = -1;
                int minAttackRangeMax = -1;
                int maxAttackRangeMin = -1;
                int minAttackRangeMin = -1;
                foreach (Match match in propMinAndMax.Matches(goodsXmlNodeByID.BaseEquipProps))
                {
                    int propId = int.Parse(match.Groups[1].Value);
                    // In this block, config ID 3 pairs with the value saved in maxAttack (MaxAttack) and
                    // ID 2 with minAttack (MinAttack). The same IDs are used below to read skillID from
                    // the baseProperty dictionary.
                    if (propId == (int)ExtPropIndexesBaseEquip.MaxAttack)
                    {
                        maxAttackRangeMax = int.Parse(match.Groups[3].Value);
                        maxAttackRangeMin = int.Parse(match.Groups[2].Value);
                    }
                    else if (propId == (int)ExtPropIndexesBaseEquip.MinAttack)
                    {
                        minAttackRangeMax = int.Parse(match.Groups[3].Value);
                        minAttackRangeMin = int.Parse(match.Groups[2].Value);
                    }
                }
                // One shared row holds both halves: sld_percent2 shows the max value and
                // sld_percent1 the min value, with the same fill and label rules as the single
                // rows.
                GameObject attackRow = Object.Instantiate(prefabProp2);
                attackRow.transform.SetParent(tr_propContainer);
                attackRow.SetActive(true);
                attackRow.transform.localPosition = Vector3.zero;
                attackRow.transform.localScale = Vector3.one;
                attackRow.transform.Find("txt_name").GetComponent<Text>().text = GameGlobal.GetLang("物理攻击");
                float maxAttackValue = maxAttack;
                // The value is read by key directly; the -1 checks above are what gate this block.
                float maxAttackScale = currentGoodsData.newBaseProperty.baseProperty[(int)ExtPropIndexesBaseEquip.MaxAttack].skillID / 100f;
                float maxAttackFill = (maxAttackValue - maxAttackRangeMin * maxAttackScale) / (maxAttackRangeMax * maxAttackScale - maxAttackRangeMin * maxAttackScale);
                if (maxAttackFill < 0.9f)
                {
                    maxAttackFill *= 0.9f;
                }
                attackRow.transform.Find("sld_percent2").GetComponent<Slider>().value = maxAttackFill;
                attackRow.transform.Find("sld_percent2/txt_value").GetComponent<Text>().text = ((int)maxAttackValue).ToString() + "/" + ((int)(maxAttackRangeMax * maxAttackScale + 0.5)).ToString();
                float minAttackValue = minAttack;
                float minAttackScale = currentGoodsData.newBaseProperty.baseProperty[(int)ExtPropIndexesBaseEquip.MinAttack].skillID / 100f;
                float minAttackFill = (minAttackValue - minAttackRangeMin * minAttackScale) / (minAttackRangeMax * minAttackScale - minAttackRangeMin * minAttackScale);
                if (minAttackFill < 0.9f)
                {
                    minAttackFill *= 0.9f;
                }
                attackRow.transform.Find("sld_percent1").GetComponent<Slider>().value = minAttackFill;
                attackRow.transform.Find("sld_percent1/txt_value").GetComponent<Text>().text = ((int)minAttackValue).ToString() + "/" + ((int)(minAttackRangeMax * minAttackScale + 0.5)).ToString();
            }
            // Same pairing as the physical block, using the magical attack IDs and label.
            if (maxMAttack != -1 && minMAttack != -1)
            {
                int maxMAttackRangeMax = -1;
                int minMAttackRangeMax = -1;
                int maxMAttackRangeMin = -1;
                int minMAttackRangeMin = -1;
                foreach (Match match in propMinAndMax.Matches(goodsXmlNodeByID.BaseEquipProps))
                {
                    int propId = int.Parse(match.Groups[1].Value);
                    if (propId == (int)ExtPropIndexesBaseEquip.MaxMAttack)
                    {
                        maxMAttackRangeMax = int.Parse(match.Groups[3].Value);
                        maxMAttackRangeMin = int.Parse(match.Groups[2].Value);
                    }
                    else if (propId == (int)ExtPropIndexesBaseEquip.MinMAttack)
                    {
                        minMAttackRangeMax = int.Parse(match.Groups[3].Value);
                        minMAttackRangeMin = int.Parse(match.Groups[2].Value);
                    }
                }
                GameObject magicAttackRow = Object.Instantiate(prefabProp2);
                magicAttackRow.transform.SetParent(tr_propContainer);
                magicAttackRow.SetActive(true);
                magicAttackRow.transform.localPosition = Vector3.zero;
                magicAttackRow.transform.localScale = Vector3.one;
                magicAttackRow.transform.Find("txt_name").GetComponent<Text>().text = GameGlobal.GetLang("魔法攻击");
                float maxMAttackValue = maxMAttack;
                float maxMAttackScale = currentGoodsData.newBaseProperty.baseProperty[(int)ExtPropIndexesBaseEquip.MaxMAttack].skillID / 100f;
                float maxMAttackFill = (maxMAttackValue - maxMAttackRangeMin * maxMAttackScale) / (maxMAttackRangeMax * maxMAttackScale - maxMAttackRangeMin * maxMAttackScale);
                if (maxMAttackFill < 0.9f)
                {
                    maxMAttackFill *= 0.9f;
                }
                magicAttackRow.transform.Find("sld_percent2").GetComponent<Slider>().value = maxMAttackFill;
                magicAttackRow.transform.Find("sld_percent2/txt_value").GetComponent<Text>().text = ((int)maxMAttackValue).ToString() + "/" + ((int)(maxMAttackRangeMax * maxMAttackScale + 0.5)).ToString();
                float minMAttackValue = minMAttack;
                float minMAttackScale = currentGoodsData.newBaseProperty.baseProperty[(int)ExtPropIndexesBaseEquip.MinMAttack].skillID / 100f;
                float minMAttackFill = (minMAttackValue - minMAttackRangeMin * minMAttackScale) / (minMAttackRangeMax * minMAttackScale - minMAttackRangeMin * minMAttackScale);
                if (minMAttackFill < 0.9f)
                {
                    minMAttackFill *= 0.9f;
                }
                magicAttackRow.transform.Find("sld_percent1").GetComponent<Slider>().value = minMAttackFill;
                magicAttackRow.transform.Find("sld_percent1/txt_value").GetComponent<Text>().text = ((int)minMAttackValue).ToString() + "/" + ((int)(minMAttackRangeMax * minMAttackScale + 0.5)).ToString();
            }
            // The gold cost is looked up by quality and the first required level, or level 0 when
            // the item lists none. addCailiao instead uses the item's current level. If no node is
            // found, cryif_need keeps its previous count.
            BasePropertyConfigNode basePropertyXmlNode = DataTableManager.Get<ConfigBaseProperty>().GetBasePropertyXmlNode(currentGoodsData.Quality, goodsXmlNodeByID.NeedLevelList.Length == 0 ? 0 : goodsXmlNodeByID.NeedLevelList[0]);
            if (basePropertyXmlNode != null)
            {
                cryif_need.SetCount(basePropertyXmlNode.Money2);
            }
            cryif_have.Refresh();
        }
    }

    /// <summary>
    /// Finds the reroll material for the item's quality and current level, shows it with its
    /// required count, and computes the shortfall. ReCalcCost is handed to the icon so that a
    /// change of count there recomputes the shortfall.
    /// </summary>
    private void addCailiao()
    {
        if (currentGoodsData != null)
        {
            GoodNode goodsXmlNodeByID = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(currentGoodsData.GoodsID);
            int goodCurLevel = EquipTipsView.GetGoodCurLevel(currentGoodsData, goodsXmlNodeByID);
            BasePropertyConfigNode basePropertyXmlNode = DataTableManager.Get<ConfigBaseProperty>().GetBasePropertyXmlNode(currentGoodsData.Quality, goodsXmlNodeByID.NeedLevelList.Length == 0 ? 0 : goodCurLevel);
            if (basePropertyXmlNode != null)
            {
                matGoodsId = basePropertyXmlNode.AgileItem;
                int agileItemNum = basePropertyXmlNode.AgileItemNum;
                GoodNode matGoodsNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(matGoodsId);
                if (matGoodsNode != null)
                {
                    // matGoodsId is updated even when the goods node is missing; in that case the
                    // icon keeps its old content.
                    packItem_cost.GoodInfo = GameGlobal.GetDummyGoodsData(matGoodsId);
                    packItem_cost.SetSmithyCount(agileItemNum, ReCalcCost);
                }
                int totalGoodsCountByID = GameGlobal.GetTotalGoodsCountByID(matGoodsId);
                // Example: needing 5 and owning 2 leaves 3 lacking. Owning 7 gives -2, which is
                // clamped to 0 so nothing is priced for a surplus.
                matLackNum = agileItemNum - totalGoodsCountByID;
                if (matLackNum < 0)
                {
                    matLackNum = 0;
                }
                UpdateUseObjs();
            }
        }
    }

    /// <summary>
    /// Called by the cost icon with a new required count. It applies the same shortfall rule as
    /// addCailiao, then re-evaluates which cost block to show.
    /// </summary>
    private void ReCalcCost(int need)
    {
        int totalGoodsCountByID = GameGlobal.GetTotalGoodsCountByID(matGoodsId);
        matLackNum = need - totalGoodsCountByID;
        if (matLackNum < 0)
        {
            matLackNum = 0;
        }
        UpdateUseObjs();
    }

    /// <summary>
    /// Checks run in order: an item must be selected, materials must be sufficient unless the
    /// toggle is on, and the role's coins must cover cryif_need. Only then is the request sent,
    /// behind a waiting overlay that OnBasePropertyResult hides.
    /// </summary>
    private void btnReproduceCallback()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        if (currentGoodsData == null)
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有选中装备"));
        }
        else if (!tgl_useMoney.isOn && matLackNum > 0)
        {
            GoodNode goodsXmlNodeByID = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(matGoodsId);
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("{0}数量不足，可勾选右侧自动商城购买"), GameGlobal.GetLang(goodsXmlNodeByID.Title)));
        }
        else if (GameGlobal.Data.roleData.YinLiang < cryif_need.count)
        {
            HintMsgView.Hint(GameGlobal.GetLang("金币数量不足"));
        }
        else
        {
            HintMsgView.ShowNetWaiting(30f, 1f);
            GameNetworkManager.ReproduceBaseProperty(currentGoodsData.Id, tgl_useMoney.isOn ? 1 : 0);
        }
    }

    /// <summary>
    /// While the money block is visible, requests the material price every 15 seconds. It also
    /// colors the owned amounts red when the need exceeds them; the Contains checks stop the text
    /// from being rewritten every frame.
    /// </summary>
    private void Update()
    {
        if (obj_useMoney.activeSelf)
        {
            if (priceUpdateTimePassed >= 15f)
            {
                // The request uses market type 1 for matGoodsId, and priceGot ignores replies with
                // any other type or goods ID.
                GameNetworkManager.RequireForgeMatPrice(1, matGoodsId);
                priceUpdateTimePassed = 0f;
            }
            else
            {
                priceUpdateTimePassed += Time.deltaTime;
            }
            if (cryif_needMoney.count > cryif_haveMoney.count)
            {
                string haveMoneyText = cryif_haveMoney.txt_count.text;
                if (!string.IsNullOrEmpty(haveMoneyText) && !haveMoneyText.Contains("ff4e4e"))
                {
                    cryif_haveMoney.txt_count.text = GlobalMethod.ChangeStrColor(cryif_haveMoney.count.ToString(), "ff4e4e");
                }
            }
            else
            {
                string haveMoneyText = cryif_haveMoney.txt_count.text;
                if (!string.IsNullOrEmpty(haveMoneyText) && !haveMoneyText.Contains("ffffff"))
                {
                    cryif_haveMoney.txt_count.text = GlobalMethod.ChangeStrColor(cryif_haveMoney.count.ToString(), "ffffff");
                }
            }
        }
        if (cryif_need.count > cryif_have.count)
        {
            string haveCountText = cryif_have.txt_count.text;
            if (!string.IsNullOrEmpty(haveCountText) && !haveCountText.Contains("ff4e4e"))
            {
                cryif_have.txt_count.text = GlobalMethod.ChangeStrColor(cryif_have.count.ToString(), "ff4e4e");
            }
        }
        else
        {
            // The owned-gold text is reset only when it is currently red, using the number color
            // helper rather than forcing white as the money text does.
            string haveCountText = cryif_have.txt_count.text;
            if (!string.IsNullOrEmpty(haveCountText) && haveCountText.Contains("ff4e4e"))
            {
                cryif_have.txt_count.text = GlobalMethod.ChangeNumColor(cryif_have.count);
            }
        }
    }

    /// <summary>
    /// Example: 3 lacking at a price of 20 shows a cost of 60. Replies for a previous material are
    /// dropped by the goods ID check.
    /// </summary>
    public void priceGot(int goodsid, int price, int markettype)
    {
        if (goodsid == matGoodsId && markettype == 1)
        {
            cryif_needMoney.SetCount(matLackNum * price);
            cryif_have.Refresh();
        }
    }

    /// <summary>
    /// Shows the money block only when the toggle is on and something is lacking. Otherwise the
    /// material icon stays visible, even with the toggle on.
    /// </summary>
    private void UpdateUseObjs()
    {
        bool isOn = tgl_useMoney.isOn;
        canUseMoney = (isOn ? 1 : 0);
        if (isOn && matLackNum > 0)
        {
            obj_useGoods.SetActive(false);
            obj_useMoney.SetActive(true);
            priceUpdateTimePassed = 14.9f;
        }
        else
        {
            obj_useGoods.SetActive(true);
            obj_useMoney.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the waiting overlay and shows a hint for result codes 1 to 5; other codes show none.
    /// It then runs addEquip again on the stored item to redraw the material cost and the property
    /// rows.
    /// </summary>
    private void OnBasePropertyResult(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();
        EquipBaseInfoSync equipBaseInfoSync = e.protoObj as EquipBaseInfoSync;
        switch (equipBaseInfoSync.ret)
        {
            case 1:
                HintMsgView.Hint(GameGlobal.GetLang("洗炼成功"));
                break;
            case 2:
                HintMsgView.Hint(GameGlobal.GetLang("未找到此物品"));
                break;
            case 3:
                HintMsgView.Hint(GameGlobal.GetLang("未找到洗练配置"));
                break;
            case 4:
                HintMsgView.Hint(GameGlobal.GetLang("货币不足"));
                break;
            case 5:
                HintMsgView.Hint(GameGlobal.GetLang("洗练道具不足"));
                break;
        }
        addEquip(currentGoodsData);
    }
}
