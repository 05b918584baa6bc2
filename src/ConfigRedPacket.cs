/*
 * Holds red-packet settings read from one XML file and exposes views over them that depend on the
 * current mode. LoadConfig pulls attribute groups such as OperationsSum, OperationsGoldSum, their
 * _w variants, OperationsSend, OperationsSend_w and OperationsInPackUse into plain public fields,
 * passing -1 as the default for integers. The computed properties then pick one of those fields
 * according to redPackMode and redPackModeMoneyType, which callers set before reading them.
 * InitConfigData triggers LoadConfig only when the game is not playing. NodeList is a plain
 * accessor over _NodeList with no further processing.
 */
using TeldeRia.Common.Data;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;


public class ConfigRedPacket : UnityEngine.ScriptableObject, INodeData<ConfigPublicItem>, IConfigBaseData
{
    /// <summary>
    /// Selects which currency's limits the OperationsSum_* properties return: diamone picks the
    /// OperationsSum fields, gold the OperationsGoldSum fields.
    /// </summary>
    public enum RedPackModeMoneyType
    {
        diamone,
        gold,
    }

	/// <summary>
	/// Relative name that LoadConfig passes to GameGlobal.GetGameXml, unlike PathXML, which holds
	/// the full asset path.
	/// </summary>
	public string GAME_CONFIG_FILE = "Config/RedPacketConfig.Xml";
    /// <summary>
    /// Chooses the field set for every computed property: password selects the _w fields, packuse
    /// the InPackUse send fields, and normal the RedPage ones. For the OperationsSum_* properties,
    /// packuse behaves like normal.
    /// </summary>
    public enum RedPackMode
    {
        normal,
        password,
        packuse,
    }

    public RedPackMode redPackMode;


    #region 红包面板


    /// <summary>
    /// Defaults to gold, so without an explicit choice the OperationsSum_* properties return
    /// OperationsGoldSum values.
    /// </summary>
    public RedPackModeMoneyType redPackModeMoneyType = RedPackModeMoneyType.gold;

    #endregion 红包面板 end

    [HideInInspector]
    public string _pathAsset;
    public ConfigPublicItem[] _NodeList = null;

    public int OperationsLook_ShowNumDayWorld;
    public int OperationsLook_AnnounceNum;

    public int OperationsLook_ShowNumDaySociety;
    public int OperationsLook_AnnounceLimitNum;

    public int OperationsResource_Num;

    /// <summary>
    /// Whole-number ratio that LoadConfig computes from the yinbi and yuanbao attributes of the
    /// money element.
    /// </summary>
    public int YinbiPer;

    #region  资源或者普通红包
    public int _OperationsSum_MaxSum;
    public int _OperationsSum_MinSum;
    public int _OperationsSum_AutoSum;
    #endregion  资源或者普通红包 end

    #region  灵符口令 end
    public string Rule;
    public string SendRule;
    public string FirstShow;
    public string FirstShow_w;
    /// <summary>
    /// LoadConfig builds this with exactly six entries, Item1 through Item6 of the Ready element,
    /// in that order.
    /// </summary>
    public List<string> ReadyPasswords;
    //灵符发包设置
    public int sendMidSumInRedPage;
    public int sendMidSumInPackUse;
    public int sendMidSumInRedPage_w;
    public int sendAutoSumInRedPage;
    public int sendAutoSumInPackUse;
    public int sendAutoSumInRedPage_w;
    #endregion 灵符口令 end
    #region  灵符口令 end

    public int OperationsGoldSum_MaxSum;
    public int OperationsGoldSum_MinSum;
    public int OperationsGoldSum_AutoSum;


    public int OperationsSum_MaxSum_w;
    public int OperationsSum_MinSum_w;
    public int OperationsSum_AutoSum_w;

    public int OperationsGoldSum_MaxSum_w;
    public int OperationsGoldSum_MinSum_w;
    public int OperationsGoldSum_AutoSum_w;

    //灵符推送的参数

    public int sendMaxSumInRedPage;
    public int sendMaxSumInPackUse;
    public int sendMaxSumInRedPage_w;


    public int sendMinSumInRedPage;
    public int sendMinSumInPackUse;
    public int sendMinSumInRedPage_w;
    #endregion 灵符口令 end

    /// <summary>
    /// 发灵符最大数量
    /// </summary>
    public int OperationsSum_MaxSum
    {
        get
        {
            // Two-by-two choice. Password mode returns OperationsSum_MaxSum_w for diamone and
            // OperationsGoldSum_MaxSum_w for gold. Normal or packuse mode returns
            // _OperationsSum_MaxSum for diamone and OperationsGoldSum_MaxSum otherwise.
            if (redPackMode == RedPackMode.password)
            {
                return redPackModeMoneyType == RedPackModeMoneyType.diamone
                    ? OperationsSum_MaxSum_w
                    : OperationsGoldSum_MaxSum_w;
            }
            else
            {
                return redPackModeMoneyType == RedPackModeMoneyType.diamone
                    ? _OperationsSum_MaxSum
                    : OperationsGoldSum_MaxSum;
            }


        }

    }
    /// <summary>
    /// 发灵符最小数量
    /// </summary>
    public int OperationsSum_MinSum
    {
        get
        {
            // Same mode and currency selection as OperationsSum_MaxSum, applied to the MinSum
            // fields.
            if (redPackMode == RedPackMode.password)
            {
                return redPackModeMoneyType == RedPackModeMoneyType.diamone
                    ? OperationsSum_MinSum_w
                    : OperationsGoldSum_MinSum_w;
            }
            else
            {
                return redPackModeMoneyType == RedPackModeMoneyType.diamone
                    ? _OperationsSum_MinSum
                    : OperationsGoldSum_MinSum;
            }

        }

    }
    /// <summary>
    /// 总发数量
    /// </summary>
    public int OperationsSum_AutoSum
    {
        get
        {
            // Same selection again over the AutoSum fields; for example, normal mode with gold
            // returns OperationsGoldSum_AutoSum.
            if (redPackMode == RedPackMode.password)
            {

                return redPackModeMoneyType == RedPackModeMoneyType.diamone
                    ? OperationsSum_AutoSum_w
                    : OperationsGoldSum_AutoSum_w;
            }
            else
            {
                return redPackModeMoneyType == RedPackModeMoneyType.diamone
                    ? _OperationsSum_AutoSum
                    : OperationsGoldSum_AutoSum;
            }

        }
    }
    /// <summary>
    /// 推送最大金额
    /// </summary>
    public int OperationsSend_MaxSum {
        get
        {
            // Unlike the OperationsSum_* properties, the send values ignore the currency and
            // branch three ways on mode. The default arm is reached only by a value outside the
            // enum and falls back to the RedPage field.
            switch(redPackMode)
            {
                case RedPackMode.normal:
                    return sendMaxSumInRedPage;
                case RedPackMode.password:
                    return sendMaxSumInRedPage_w;
                case RedPackMode.packuse:
                    return sendMaxSumInPackUse;
                    default:
                    return sendMaxSumInRedPage;
            }

        }
    }

    /// <summary>
    /// 推送最小金额
    /// </summary>
    public int OperationsSend_MinSum
    {
        get
        {
            // Same three-way choice: normal gives sendMinSumInRedPage, password gives the _w
            // field, and packuse gives sendMinSumInPackUse.
            switch (redPackMode)
            {
                case RedPackMode.normal:
                    return sendMinSumInRedPage;
                case RedPackMode.password:
                    return sendMinSumInRedPage_w;
                case RedPackMode.packuse:
                    return sendMinSumInPackUse;
                default:
                    return sendMinSumInRedPage;
            }
        }
    }

    /// <summary>
    /// 灵符状态改为自动领取总数量
    /// </summary>
    public int OperationsSend_AutoSum
    {
        get
        {
            // Same three-way choice over the AutoSum send fields.
            switch (redPackMode)
            {
                case RedPackMode.normal:
                    return sendAutoSumInRedPage;
                case RedPackMode.password:
                    return sendAutoSumInRedPage_w;
                case RedPackMode.packuse:
                    return sendAutoSumInPackUse;
                default:
                    return sendAutoSumInRedPage;
            }
        }
    }

   public int OperationsSend_MidSum
    {
        get
        {
            // The Mid values come from the Midnum attribute of each send element.
            switch (redPackMode)
            {
                case RedPackMode.normal:
                    return sendMidSumInRedPage;
                case RedPackMode.password:
                    return sendMidSumInRedPage_w;
                case RedPackMode.packuse:
                    return sendMidSumInPackUse;
                default:
                    return sendMidSumInRedPage;
            }
        }
    }




    public string PathXML{get{return "Assets/assetsbundle/config/gameres/Config/RedPacketConfig.Xml";}}
    public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }
    public bool RuntimeInit { get { return false; } }
    public ConfigPublicItem[] NodeList { get { return _NodeList; } set { _NodeList = value; } }


    /// <summary>
    /// Fields are filled in document order inside one try block. An exception at any step is
    /// logged, and the remaining fields keep whatever values they already had.
    /// </summary>
    void LoadConfig()
    {

        // A null result returns at once, leaving every field unchanged and logging nothing here.
        XElement xml = GameGlobal.GetGameXml(GAME_CONFIG_FILE);
        if (xml == null)
        {
            return;
        }
        try
        {

            XElement element = GameGlobal.GetXElement(xml, "OperationsSum");
            // Each GetXElementAttributeInt call passes -1 as its default value.
            _OperationsSum_MaxSum = GameGlobal.GetXElementAttributeInt(element, "MaxSum", -1);
            _OperationsSum_MinSum = GameGlobal.GetXElementAttributeInt(element, "MinSum", -1);
            _OperationsSum_AutoSum = GameGlobal.GetXElementAttributeInt(element, "AutoSum", -1);


            element = GameGlobal.GetXElement(xml, "OperationsGoldSum");
            OperationsGoldSum_MaxSum = GameGlobal.GetXElementAttributeInt(element, "MaxSum", -1);
            OperationsGoldSum_MinSum = GameGlobal.GetXElementAttributeInt(element, "MinSum", -1);
            OperationsGoldSum_AutoSum = GameGlobal.GetXElementAttributeInt(element, "AutoSum", -1);

            element = GameGlobal.GetXElement(xml, "OperationsSend");
            sendMaxSumInRedPage = GameGlobal.GetXElementAttributeInt(element, "MaxSum", -1);
            sendMinSumInRedPage = GameGlobal.GetXElementAttributeInt(element, "MinSum", -1);
            sendAutoSumInRedPage = GameGlobal.GetXElementAttributeInt(element, "AutoSum", -1);
            // The send groups carry a fourth attribute, Midnum, which the sum groups lack.
            sendMidSumInRedPage = GameGlobal.GetXElementAttributeInt(element, "Midnum", -1);


            // The _w groups feed only password mode in the computed properties.
            element = GameGlobal.GetXElement(xml, "OperationsSum_w");
            OperationsSum_MaxSum_w = GameGlobal.GetXElementAttributeInt(element, "MaxSum", -1);
            OperationsSum_MinSum_w = GameGlobal.GetXElementAttributeInt(element, "MinSum", -1);
            OperationsSum_AutoSum_w = GameGlobal.GetXElementAttributeInt(element, "AutoSum", -1);


            element = GameGlobal.GetXElement(xml, "OperationsGoldSum_w");
            OperationsGoldSum_MaxSum_w = GameGlobal.GetXElementAttributeInt(element, "MaxSum", -1);
            OperationsGoldSum_MinSum_w = GameGlobal.GetXElementAttributeInt(element, "MinSum", -1);
            OperationsGoldSum_AutoSum_w = GameGlobal.GetXElementAttributeInt(element, "AutoSum", -1);

            element = GameGlobal.GetXElement(xml, "OperationsSend_w");
            sendMaxSumInRedPage_w = GameGlobal.GetXElementAttributeInt(element, "MaxSum", -1);
            sendMinSumInRedPage_w = GameGlobal.GetXElementAttributeInt(element, "MinSum", -1);
            sendAutoSumInRedPage_w = GameGlobal.GetXElementAttributeInt(element, "AutoSum", -1);
            sendMidSumInRedPage_w = GameGlobal.GetXElementAttributeInt(element, "Midnum", -1);

            element = GameGlobal.GetXElement(xml, "OperationsInPackUse");
            sendMaxSumInPackUse = GameGlobal.GetXElementAttributeInt(element, "MaxSum", -1);
            sendMinSumInPackUse = GameGlobal.GetXElementAttributeInt(element, "MinSum", -1);
            sendAutoSumInPackUse = GameGlobal.GetXElementAttributeInt(element, "AutoSum", -1);
            sendMidSumInPackUse = GameGlobal.GetXElementAttributeInt(element, "Midnum", -1);



            element = GameGlobal.GetXElement(xml, "OperationsLook");

            OperationsLook_ShowNumDayWorld = GameGlobal.GetXElementAttributeInt(element, "ShowNumDayWorld", -1);
            OperationsLook_AnnounceNum = GameGlobal.GetXElementAttributeInt(element, "AnnounceNum", -1);

            OperationsLook_ShowNumDaySociety = GameGlobal.GetXElementAttributeInt(element, "ShowNumDaySociety", -1);
            OperationsLook_AnnounceLimitNum = GameGlobal.GetXElementAttributeInt(element, "AnnounceLimitNum", -1);

            element = GameGlobal.GetXElement(xml, "money");

            // Integer division truncates: yinbi 1000 and yuanbao 30 give 33. A yuanbao of 0 throws
            // DivideByZeroException, which the catch logs, so the rule, resource, password and
            // wording fields after this line are not read.
            YinbiPer = GameGlobal.GetXElementAttributeInt(element, "yinbi", -1) / GameGlobal.GetXElementAttributeInt(element, "yuanbao", -1);

            //规则
            element = GameGlobal.GetXElement(xml, "rule");
            Rule = GameGlobal.GetXElementAttributeStr(element, "rule");

            element = GameGlobal.GetXElement(xml, "SendRule");
            SendRule = GameGlobal.GetXElementAttributeStr(element, "SendRule");

            element = GameGlobal.GetXElement(xml, "OperationsResource");
            OperationsResource_Num = GameGlobal.GetXElementAttributeInt(element, "Num", -1);

            element = GameGlobal.GetXElement(xml, "Ready");
            string Item1 = GameGlobal.GetXElementAttributeStr(element, "Item1");
            string Item2 = GameGlobal.GetXElementAttributeStr(element, "Item2");
            string Item3 = GameGlobal.GetXElementAttributeStr(element, "Item3");
            string Item4 = GameGlobal.GetXElementAttributeStr(element, "Item4");
            string Item5 = GameGlobal.GetXElementAttributeStr(element, "Item5");
            string Item6 = GameGlobal.GetXElementAttributeStr(element, "Item6");

            // A new list replaces any earlier one, so a repeated load does not append to old
            // entries.
            ReadyPasswords = new List<string>();
            ReadyPasswords.Add(Item1);
            ReadyPasswords.Add(Item2);
            ReadyPasswords.Add(Item3);
            ReadyPasswords.Add(Item4);
            ReadyPasswords.Add(Item5);
            ReadyPasswords.Add(Item6);

            element = GameGlobal.GetXElement(xml, "ModelWords");
            FirstShow = GameGlobal.GetXElementAttributeStr(element, "FirstShow");

            element = GameGlobal.GetXElement(xml, "ModelWords_w");
            // Reads the attribute named FirstShow, not FirstShow_w, from the ModelWords_w element.
            FirstShow_w = GameGlobal.GetXElementAttributeStr(element, "FirstShow");

        }
        catch (System.Exception e)
		{
			// Logged rather than rethrown, so failures inside the try block do not reach callers
			// of InitConfigData.
			NKDebugTool.LogException(e);
		}

    }

    public void InitConfigData()
	{
        // Returns while the game is playing, so LoadConfig runs only outside play mode; at play
        // time the fields keep their serialized values.
        if (Application.isPlaying)
        { return; }
		LoadConfig();
	}
}
