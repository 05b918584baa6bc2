/*
 * Loads the guide step definitions and tracks their trigger conditions while the game runs. In the
 * editor, ConfigGuide.InitConfigData calls GuideNode.InitConfigItem on each node. That turns the
 * raw Condition, Rect, offset and Condition2 strings into vectors, a click rect, and serializable
 * conditionList and otherStateNeedList entries. In play mode it instead rebuilds each node's
 * non-serialized dictionaries from those lists, indexes nodes by ID and subscribes conditionCheck
 * to EVE_CONDITION_SET for nodes with conditions. Events update per-condition bArchieve flags; a
 * fully satisfied ungrouped node publishes EVE_CONDITION_OK with its ID, and ResetAll2 clears the
 * flags.
 */
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One guide step: the raw config strings plus the values InitConfigItem derives from them.
/// </summary>
[Serializable]
public class GuideNode
{
    public int ID;
    public int NextID;
    public int CanSkip;//can skip this step guide
    public int GroupID;//next guide in this group can execute
    public int IsCheckpoint;//chekcpoing
    public int sequence;

    public List<string> Condition1;
    public string Condition;
    public float[] Rect1;
    public string Rect;
    public string Condition2;
    public float[] TextOffset1;
    public string TextOffset;
    public int RolePos;
    public string Word;
    public int Openmap;
    public string Guidemusic;
    public int UseOther;
    public string MoveInfo;
    public float[] ArrowOffset1;
    public string ArrowOffset;
    public int CompleNeedView = -1;

    //other
    public Vector2 centerNormal;
    /// <summary>
    /// Built from Rect1[2..5] as x, y, width and height; Rect1[0..1] become centerNormal.
    /// </summary>
    public Rect clickRect;
    public Vector2 textOffsetVect;
    public Vector2 arrowOffsetVect;
    /// <summary>
    /// Third ArrowOffset value when exactly three are given, otherwise 0.
    /// </summary>
    public float arrowAngle;
    public int IsMask;
    public bool isCheckPointBl;
    public bool isOpenMapBl;
    public bool canSkipBl;
    public string con2ChildName;
    public int con2ChilldState;
    public int GuideLvLimit;
    public int GuideTaskLimit;
    /// <summary>
    /// Stays -1 unless Condition holds a "notShow,n" entry, which sets n here instead of adding a
    /// condition.
    /// </summary>
    public int notShowPanel = -1;

    /// <summary>
    /// Keyed by condition type, so a node holds at most one condition of each type; not serialized,
    /// so InitConfigData refills it from conditionList in play mode.
    /// </summary>
    [NonSerialized]
    public Dictionary<GuideCondition, GuideConditionNode> dicCondition = new Dictionary<GuideCondition, GuideConditionNode>();
    [NonSerialized]
    public Dictionary<string, int> otherObjStateNeed = new Dictionary<string, int>();

    /// <summary>
    /// Serialized copy of the parsed conditions that survives into play mode.
    /// </summary>
    public List<GuideConditionNode> conditionList = new List<GuideConditionNode>();
    [Serializable]
    public class OtherObj{
        public string key;
        public int value;

        public OtherObj(string v1, int v)
        {
            key = v1;
            value = v;
        }
    };
    /// <summary>
    /// Serialized copy of the Condition2 child states, replayed into otherObjStateNeed in play
    /// mode.
    /// </summary>
    public List<OtherObj> otherStateNeedList = new List<OtherObj>();

    public void InitConfigItem()
    {
        // Condition is a '|'-separated list of "Type,value" entries, e.g.
        // "levelBeyond,10|missionGot,10001" gives two entries.
        Condition1 = GameGlobal.GetStringList(Condition, "|");
        Rect1 = GameGlobal.GetFloatArray(Rect, ",");
        TextOffset1 = GameGlobal.GetFloatArray(TextOffset, ",");
        ArrowOffset1 = GameGlobal.GetFloatArray(ArrowOffset, ",");

        isCheckPointBl = IsCheckpoint == 1;
        isOpenMapBl = this.Openmap == 1;
        canSkipBl = this.CanSkip == 1;
        // -1 is normalized to 0 so the step counts as ungrouped, which is the only case
        // conditionCheck evaluates.
        if (GroupID == -1)
        {
            GroupID = 0;
        }
        if (UseOther == -1)
        {
            UseOther = 0;
        }
        // Rect must give six values; on a mismatch the method returns here, leaving the text
        // offset, arrow, conditions and Condition2 unparsed.
        if (Rect1.Length != 6)
        {
            NKDebugTool.Log("GuideNode CopyFrom [Rect] error with id: " + ID);
            return;
        }
        centerNormal = new Vector2(Rect1[0], Rect1[1]);
        clickRect = new Rect(Rect1[2], Rect1[3], Rect1[4], Rect1[5]);
        if (TextOffset1.Length != 2)
        {
            NKDebugTool.Log("GuideNode CopyFrom [TextOffset] error with id: " + ID);
            return;
        }
        textOffsetVect = new Vector2(TextOffset1[0], TextOffset1[1]);

        // The arrow is optional: any count other than three zeroes offset and angle.
        if (ArrowOffset1.Length == 3)
        {
            arrowOffsetVect = new Vector2(ArrowOffset1[0], ArrowOffset1[1]);
            arrowAngle = ArrowOffset1[2];
        }
        else
        {
            arrowOffsetVect = Vector2.zero;
            arrowAngle = 0;
        }

        for (int i = 0; i < Condition1.Count; i++)
        {
            string[] arr = Condition1[i].Split(new char[] { ',' });
            GuideConditionNode node = new GuideConditionNode();
            if (arr[0] == "notShow")
            {
                notShowPanel = int.Parse(arr[1]);
                continue;
            }
            // An unknown type name makes Enum.Parse throw, a non-numeric value makes int.Parse
            // throw, and an entry without a comma fails on arr[1].
            node.conditionType = (GuideCondition)Enum.Parse(typeof(GuideCondition), arr[0]); ;
            node.needValue = int.Parse(arr[1]);
            node.nodeID = ID;
  
            // Dictionary.Add throws if the same condition type appears twice in Condition.
            dicCondition.Add(node.conditionType, node);

            conditionList.Add(node);

            if (node.conditionType == GuideCondition.levelBeyond)
            {
                GuideLvLimit = node.needValue;
            }

            if (node.conditionType == GuideCondition.missionGot)
            {
                GuideTaskLimit = node.needValue;
            }
        }

        // All Condition2 entries ("childName,state") collapse into one ChildShow condition with
        // needValue 0; the per-child states go to otherObjStateNeed, where a repeated name keeps
        // its last state, and to otherStateNeedList, which keeps every entry.
        List<string> conList = GameGlobal.GetStringList(Condition2, "|");
        if (conList.Count > 0)
        {
            GuideConditionNode node = new GuideConditionNode();
            node.conditionType = GuideCondition.ChildShow;
            node.needValue = 0;
            node.nodeID = ID;

            // Throws if Condition already declared ChildShow.
            dicCondition.Add(GuideCondition.ChildShow, node);

            conditionList.Add(node);

            for (int i = 0; i < conList.Count; i++)
            {
                string[] arr = conList[i].Split(new char[] { ',' });
                otherObjStateNeed[arr[0]] = int.Parse(arr[1]);


                OtherObj obj = new OtherObj(arr[0], int.Parse(arr[1]));
                otherStateNeedList.Add(obj);
            }
        }

    }

    public static void Log(string content, bool isOut = false)
    {
    }

    /// <summary>
    /// Handler for EVE_CONDITION_SET: updates the flag of the condition matching guideCon from val,
    /// then checks whether every condition of this node is now satisfied.
    /// </summary>
    public void conditionCheck(GuideCondition guideCon, int val)
    {
        Log("guideCon:" + guideCon + " val:" + val, ID == 2001);
        if (GameGlobal.Data.roleData == null)
            return;

        if (guideCon == GuideCondition.FirstInmap)
        {
            if (GameGlobal.Data.roleData == null)
                return;
            // A step is ignored once newPlayerGuide contains ID / 100; e.g. ID 2001 and 2005 both
            // map to 20.
            if (GameGlobal.Data.roleData.newPlayerGuide != null)
            {
                if (GameGlobal.Data.roleData.newPlayerGuide.Contains(ID / 100))
                {
                    return;
                }
            }
        }
        else
        {
            if (GameGlobal.Data.roleData.newPlayerGuide != null)
            {
                if (GameGlobal.Data.roleData.newPlayerGuide.Contains(ID / 100))
                {
                    return;
                }
            }
        }

        if (dicCondition.Count == 0)
        {
            return;
        }
        // Grouped steps never evaluate or publish here.
        if (GroupID == 0)
        {
            //check self,and notice group
            bool allFullFill = true;
            bool bUpdateSelf = false;
            // Every condition is visited, but only the one matching guideCon is updated; the
            // others keep flags set by earlier events, so allFullFill reflects accumulated state.
            foreach (GuideCondition guiEnum in dicCondition.Keys)
            {
                if (dicCondition[guiEnum].conditionType == guideCon)
                {
                    bUpdateSelf = true;
                    switch (guideCon)
                    {
                        // Exact match sets the flag; any other value clears it again.
                        case GuideCondition.levelBeyond:
                        case GuideCondition.missionCompleted:
                            if (val == dicCondition[guiEnum].needValue)
                            {
                                NKDebugTool.Log(guideCon + "+++++条件满足++++" + ID);
                                dicCondition[guiEnum].bArchieve = true;
                            }
                            else
                            {
                                dicCondition[guiEnum].bArchieve = false;
                            }
                            break;
                        case GuideCondition.missionGot:
                            {
                                int beyondNum = dicCondition[guiEnum].needValue;
                                // Compares only when both values are 10000 or more, or both below;
                                // e.g. needValue 10001 with val 5001 (10 vs 5) leaves the flag
                                // unchanged.
                                if (beyondNum / 1000 >= 10 && val / 1000 >= 10 || beyondNum / 1000 < 10 && val / 1000 < 10)
                                {
                                    if (val == dicCondition[guiEnum].needValue)
                                    {
                                        NKDebugTool.Log(guideCon + "+++++条件满足++++" + ID);
                                        dicCondition[guiEnum].bArchieve = true;
                                    }
                                    else
                                    {
                                        dicCondition[guiEnum].bArchieve = false;
                                    }
                                }

                            }
                            break;
                        case GuideCondition.mainIconExpanded:
                        case GuideCondition.currentView:
                
                        case GuideCondition.normalLayer:
                        case GuideCondition.npcDialog:
                        case GuideCondition.teamState:
                        case GuideCondition.FirstInmap:
                        case GuideCondition.GetItem:
                        case GuideCondition.firstOpenPetPanel:
                        case GuideCondition.YTLTeam:
                            if (val == dicCondition[guiEnum].needValue)
                            {
                                NKDebugTool.Log(guideCon + "+++++条件满足++222++" + ID);
                                dicCondition[guiEnum].bArchieve = true;
                            }
                            else
                            {
                                dicCondition[guiEnum].bArchieve = false;
                            }
                            break;
                        // Both values pack x*10000+y in tenths; e.g. 1230456 gives (12.3, 45.6),
                        // and the flag is set when the two points are under 5 units apart.
                        case GuideCondition.agentDes:
                            {
                                int srcX = val / 10000;
                                int srcY = val % 10000;

                                float conX = (float)(srcX) / 10;
                                float conY = (float)(srcY) / 10;

                                int dirX = dicCondition[guiEnum].needValue / 10000;
                                int dirY = dicCondition[guiEnum].needValue % 10000;

                                float dirXFloat = (float)(dirX) / 10;
                                float dirYFloat = (float)(dirY) / 10;
                                if (Vector2.Distance(new Vector2(conX, conY), new Vector2(dirXFloat, dirYFloat)) < 5)
                                {
                                    dicCondition[guiEnum].bArchieve = true;
                                }
                                else
                                {
                                    dicCondition[guiEnum].bArchieve = false;
                                }
                            }
                            break;
                        // Set true whatever val carries.
                        case GuideCondition.firstGetPet:
                            dicCondition[guiEnum].bArchieve = true;
                            break;
                    }

                }
                if (!dicCondition[guiEnum].bArchieve)
                {
                    allFullFill = false;
                }
            }
            Log("End fullfill:" + allFullFill + " bUpdateSelf:" + bUpdateSelf, ID == 2001);
            // Requiring bUpdateSelf means an unrelated event cannot re-publish a node that was
            // already complete.
            if (allFullFill && bUpdateSelf)
            {
                //publish group check
                {
                    LogicEvnetSystem.Publish(LogicEventName.EVE_CONDITION_OK, LogicEventName.GROUP_GUIDE, ID);
                }
            }
        }
    }

    /// <summary>
    /// Clears every flag so the conditions must be met again by new events.
    /// </summary>
    public void ResetCondition()
    {
        if (dicCondition.Count == 0)
        {
            return;
        }
        foreach (GuideCondition guiEnum in dicCondition.Keys)
        {
            dicCondition[guiEnum].bArchieve = false;
        }
    }
}

/// <summary>
/// ScriptableObject holding every GuideNode, with an ID lookup filled only in play mode.
/// </summary>
public class ConfigGuide : ScriptableObject, INodeData<GuideNode>, IConfigBaseData
{
    public GuideNode[] _NodeList;

    [HideInInspector]
    public string _pathAsset;
    public string NK_CONFIG_GUIDE_FILE = "Config/GuideConfig.xml";

    public bool RuntimeInit
    {
        get { return true; }
    }

    public GuideNode[] NodeList
    {
        set { _NodeList = value; }
        get { return _NodeList; }
    }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/GuideConfig.xml"; }
    }


    public string PathAsset
    {
        set { _pathAsset = value; }
        get { return _pathAsset; }
    }

    public Dictionary<int, GuideNode> dicGuideNodes = new Dictionary<int, GuideNode>();

    public int theLastestOne = -1;

    /// <summary>
    /// Meant to run once per load: the editor branch parses strings, the play branch wires up the
    /// already parsed nodes.
    /// </summary>
    public void InitConfigData()
    {
        GuideNode node = null;
        if (!Application.isPlaying)
        {
            for (int i = 0; i < NodeList.Length; i++)
            {
                node = NodeList[i];
                node.InitConfigItem();
            }
        }
        else
        {
            for (int i = 0; i < NodeList.Length; i++)
            {
                node = NodeList[i];
                int key = node.ID;
                // A repeated ID overwrites the earlier node, so only the last one is looked up and
                // reset.
                dicGuideNodes[key] = node;
                for (int j = 0; j < node.otherStateNeedList.Count; j++)
                {
                    node.otherObjStateNeed[node.otherStateNeedList[j].key] = node.otherStateNeedList[j].value;
                }

                for (int j = 0; j < node.conditionList.Count; j++)
                {
                    node.dicCondition[node.conditionList[j].conditionType] = node.conditionList[j];
                }

                // Only nodes with conditions are subscribed; each gets its own handler on the
                // GROUP_GUIDE channel.
                if (node.dicCondition.Count != 0)
                {
                    LogicEvnetSystem.Subscribe<GuideCondition, int>(LogicEventName.EVE_CONDITION_SET, LogicEventName.GROUP_GUIDE,
                        new LogicEvnetSystem.MyAction<GuideCondition, int>(node.conditionCheck));

                }
            }

            // After this the nodes are reachable only through dicGuideNodes; a second play-mode
            // call would fail on the null NodeList.
            NodeList = null;
        }
    }

    public void Init()
    {

    }


    public void PreCacheGuideXmlNodes()
    {
     
    }

    public void ResetAll()
    {
    }

    /// <summary>
    /// Works only on dicGuideNodes, so it does nothing before the play-mode InitConfigData has run.
    /// </summary>
    public void ResetAll2()
    {
        foreach (int id in dicGuideNodes.Keys)
        {
            dicGuideNodes[id].ResetCondition();
        }
    }
}
