/*
 * Shows a small tooltip for a character or pet attribute, either as plain localized text that
 * closes itself after two seconds or as an attribute tip from an XML table that closes on the next
 * press over UI. The context carries a Par payload into the view. Awake caches the Text component
 * and loads the XML into a name-to-text dictionary once per view instance. OnEnter moves the panel
 * and either writes the text directly (index -1) or maps the index through PlayerInfo.Type to an
 * XML key. Update then runs one of two closing rules based on index.
 */
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Data;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine.EventSystems;

public class RoleInfoAttributeTipsViewContext : BaseContext
{
    /// <summary>
    /// Wraps the Par payload so the UI system can open this view. OnEnter casts the view's Data
    /// back to Par, so any other payload type makes that cast throw.
    /// </summary>
    public RoleInfoAttributeTipsViewContext(RoleInfoAttributeTipsView.Par data) : base(UIType.RoleInfoAttributeTipsView)
    {
        ViewType.Data = data;
    }
}

public class RoleInfoAttributeTipsView : BaseView
{
    Text msg;
    /// <summary>
    /// Mode switch read every frame: -1 selects timed plain-text mode, any other value is treated
    /// as a PlayerInfo.Type and selects click-to-close mode.
    /// </summary>
    int index;
    /// <summary>
    /// Seconds left before the plain-text tip closes; only counted down while index is -1.
    /// </summary>
    float timer;
    /// <summary>
    /// Tip texts keyed by the XML "name" attribute, filled once in Awake; an empty dictionary turns
    /// SetMessage into a no-op.
    /// </summary>
    Dictionary<string, string> xmlDic = new Dictionary<string, string>();
    /// <summary>
    /// Payload for one opening: index is -1 or a PlayerInfo.Type value, pos is the anchor in local
    /// space, and m_ExtraContent is a language key whose translation is shown alone or appended to
    /// the tip.
    /// </summary>
    public class Par
    {
        public int index;
        public Vector2 pos;
        public string m_ExtraContent;
    }

    public RoleInfoAttributeTipsView()
    {
    }

    void Awake()
    {
        // The child path must exist under this object; if Find returns null, GetComponent throws
        // NullReferenceException.
        msg = transform.Find("Image/Text").GetComponent<Text>();
        GetXml();
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        Par par = (Par)UItype.Data;
        // The panel is placed before any text is written, 50 units above the requested point (see
        // ChangePosition).
        ChangePosition(par.pos);
        index = par.index;

        if (index == -1)
        {
            // Reset on every opening, so reopening a timed tip restarts the full two seconds.
            timer = 2f;
            // In timed mode the translated extra content is the whole message and the XML table is
            // not used.
            msg.text = GameGlobal.GetLang(par.m_ExtraContent);
        }
        else
        {
            // The extra content is translated here, before SetMessage appends it after the XML
            // tip.
            SetMessage(par.index, GameGlobal.GetLang(par.m_ExtraContent));
        }
       
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        // Sets index off -1 so the countdown branch in Update no longer applies to this instance
        // after exit.
        index = 0;
    }

    public void Update()
    {
        if (index == -1) //表示显示的文本
        {
            // Counts down by frame time; at a steady 60 fps the timer drops below zero after about
            // 120 frames and the view is popped.
            timer -= Time.deltaTime;
            if (timer < 0)
            {
                UISystem.Pop(UIType.RoleInfoAttributeTipsView, true);
            }

            // Returning here means presses are ignored while a timed tip is showing.
            return;
        }

        //精确坐标需要定位到物体
        if (Input.GetMouseButtonDown(0) ||
            (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
        {
            // A touch uses the first finger's id, while a mouse press passes -1, which EventSystem
            // treats as the left mouse button.
            int pointerId = Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1;
            // Closes only when the press lands on some UI object, which can be the tip itself or
            // any other UI. A press on empty world space leaves the tip open.
            if (EventSystem.current.IsPointerOverGameObject(pointerId))
            {
                UISystem.Pop(UIType.RoleInfoAttributeTipsView, true);
            }
            // Plays on every press in click mode, whether or not the tip was closed.
            GlobalMethod.PlayUISound("ui_8", "ui");
         
        }
    }

    void SetMessage(int index, string extraContent = "")
    {
        // With no XML data the Text keeps whatever it already held, such as the prefab text or the
        // previous tip.
        if (xmlDic.Count == 0)
        {
            return;
        }
        string str = string.Empty;
        string key = GetKeyNameByIndex(index);
        // If the key is not in the table, the message is also left unchanged.
        if (xmlDic.TryGetValue(key, out str))
        {
            // The XML stores line breaks as a literal backslash followed by n. For example
            // "Line1\nLine2" in the file becomes two lines on screen.
            str = str.Replace(@"\n", "\n");
            // The stored value is itself a language key, translated by GetLang. The extra content
            // is appended directly with no separator.
            msg.text = GameGlobal.GetLang(str) + extraContent;
           
        }
    }

    void GetXml()
    {
        // On a missing or unreadable file the error is logged and the dictionary stays empty for
        // this instance's lifetime.
        XElement xml = GameGlobal.GetGameResXml("Config/Roleattribute/attributetips.xml");
        if (null == xml)
        {
            NKDebugTool.LogError("null == xml");
            return;
        }

        var xlist = GameGlobal.GetXElementList(xml, "Value");
        foreach (var iter in xlist)
        {
            // A missing attribute falls back to an empty string instead of failing.
            string name = GameGlobal.GetXElementAttributeStr(iter, "name", string.Empty, false);
            string val = GameGlobal.GetXElementAttributeStr(iter, "value", string.Empty, false);
            // The indexer assignment means a repeated name overwrites the earlier entry, so the
            // last Value element with that name wins.
            xmlDic[name] = val;
        }
    }

    /// <summary>
    /// Converts an attribute index into the XML key for its tip. Several types share one key: Hp
    /// and MaxHp both use MaxLifeV, Mp and MaxMp use MaxMagicV, pAttack and pMinAttack use
    /// MinAttack, mAttack and mMinAttack use MinMAttack, and the four min/max attack-percent types
    /// all use Strength.
    /// </summary>
    string GetKeyNameByIndex(int index)
    {
        string keyName = string.Empty;
        // The int is cast with no range check, so any value without a matching case reaches the
        // default branch.
        switch((PlayerInfo.Type)index)
        {
            case PlayerInfo.Type.PkPoint:
                keyName = "PKPointV";
                break;
            case PlayerInfo.Type.Exp:
                keyName = "ExpV";
                break;

            case PlayerInfo.Type.Hp:
            case PlayerInfo.Type.MaxHp:
                keyName = "MaxLifeV";
                break;

            case PlayerInfo.Type.Mp:
            case PlayerInfo.Type.MaxMp:
                keyName = "MaxMagicV";
                break;

            case PlayerInfo.Type.HpRecover:
                keyName = "LifeRecover";
                break;

            case PlayerInfo.Type.MpRecover:
                keyName = "MagicRecover";
                break;

            case PlayerInfo.Type.STR:
                keyName = "Strength";
                break;

            case PlayerInfo.Type.INT:
                keyName = "Intelligence";
                break;

            case PlayerInfo.Type.DEX:
                keyName = "Dexterity";
                break;

            case PlayerInfo.Type.VIT:
                keyName = "Constitution";
                break;

            case PlayerInfo.Type.Xiuwei:
                keyName = "CultivationV"; //修为
                break;

            case PlayerInfo.Type.Xiulian:
                keyName = "PracticeV"; //修炼
                break;

            case PlayerInfo.Type.Lucky:
                keyName = "EXCELLENCEPORPLUCK";
                break;

            case PlayerInfo.Type.pAttack:
            case PlayerInfo.Type.pMinAttack:
                keyName = "MinAttack";
                break;

            case PlayerInfo.Type.pMaxAttack:
                keyName = "MaxAttack";
                break;

            case PlayerInfo.Type.pMinAttackPercent:
                keyName = "Strength";
                break;

            case PlayerInfo.Type.pMaxAttackPercent:
                keyName = "Strength";
                break;

            case PlayerInfo.Type.pDefense:
                keyName = "MinDefense";
                break;

            case PlayerInfo.Type.pHit:
                keyName = "EXCELLENCEPORP6";
                break;

            case PlayerInfo.Type.pCrit:
                keyName = "PHCriV_param";
                break;

            case PlayerInfo.Type.pCritDamage:
                keyName = "AddPHCriPercent_param";
                break;

            case PlayerInfo.Type.pCritResistance:
                keyName = "DePHCriV_param";
                break;
            case PlayerInfo.Type.pCritResistanceDatage:
                keyName = "DePHCriPercent_param";
                break;

            case PlayerInfo.Type.pDodge:
                keyName = "EXCELLENCEPORP12";
                break;

            case PlayerInfo.Type.mAttack:
            case PlayerInfo.Type.mMinAttack:
                keyName = "MinMAttack";
                break;

            case PlayerInfo.Type.mMaxAttack:
                keyName = "MaxMAttack";
                break;

            case PlayerInfo.Type.mMinAttackPercent:
                keyName = "Strength";
                break;

            case PlayerInfo.Type.mMaxAttackPercent:
                keyName = "Strength";
                break;

            case PlayerInfo.Type.mDefense:
                keyName = "MinMDefense";
                break;

            case PlayerInfo.Type.mHit:
                keyName = "EXCELLENCEPORP19";
                break;

            case PlayerInfo.Type.mCrit:
                keyName = "MGCriV_param";
                break;

            case PlayerInfo.Type.mCritDamage:
                keyName = "AddMGCriPercent_param";
                break;
            case PlayerInfo.Type.mCritResistance:
                keyName = "DeMGCriV_param";
                break;
            case PlayerInfo.Type.mCritResistanceDatage:
                keyName = "DeMGCriPercent_param";
                break;
            case PlayerInfo.Type.mDodge:
                keyName = "EXCELLENCEPORP25";
                break;

            case PlayerInfo.Type.Fire:
                keyName = "FireDamageV";
                break;

            case PlayerInfo.Type.Lightning:
                keyName = "ElectricityDamageV";
                break;

            case PlayerInfo.Type.Wind:
                keyName = "WindDamageV";
                break;

            case PlayerInfo.Type.Ice:
                keyName = "IceDamageV";
                break;

            case PlayerInfo.Type.Drug:
                keyName = "PoisonDamageV";
                break;

            case PlayerInfo.Type.FireResistance:
                keyName = "DeFireV_param";
                break;

            case PlayerInfo.Type.LightningResistance:
                keyName = "DeElectricityV_param";
                break;

            case PlayerInfo.Type.WindResistance:
                keyName = "DeWindV_param";
                break;

            case PlayerInfo.Type.IceResistance:
                keyName = "DeIceV_param";
                break;

            case PlayerInfo.Type.DrugResistance:
                keyName = "DePoisonV_param";
                break;
            case PlayerInfo.Type.ActivityValue:
                keyName = "ActivityValue";
                break;
            case PlayerInfo.Type.PetQuality:
                keyName = "PetQuality";
                break;
            case PlayerInfo.Type.PetStage:
                keyName = "PetStage";
                break;
            case PlayerInfo.Type.PetSexMale:
                keyName = "PetSexMale";
                break;
            case PlayerInfo.Type.PetSexFemale:
                keyName = "PetSexFemale";
                break;        
            case PlayerInfo.Type.PetCharacter:
                keyName = "PetCharacter";
                break;
            case PlayerInfo.Type.PetAptitue:
                keyName = "PetAptitue";
                break;
            case PlayerInfo.Type.PetGrowth:
                keyName = "PetGrowth";
                break;
            case PlayerInfo.Type.PetAttack:
                keyName = "PetAttack";
                break;
            case PlayerInfo.Type.PetMAttack:
                keyName = "PetMAttack";
                break;
            case PlayerInfo.Type.PetLife:
                keyName = "PetLife";
                break;
            case PlayerInfo.Type.PetCultivation:
                keyName = "PetCultivation";
                break;
            case PlayerInfo.Type.PetComprehend:
                keyName = "PetComprehend";
                break;
            case PlayerInfo.Type.PetDefense:
                keyName = "PetDefense";
                break;
            case PlayerInfo.Type.PetMDefense:
                keyName = "PetMDefense";
                break;
            case PlayerInfo.Type.PetCarryLev:
                keyName = "PetCarryLev";
                break;
            case PlayerInfo.Type.PetExp:
                keyName = "PetExp";
                break;
            case PlayerInfo.Type.PetEnergy:
                keyName = "PetEnergy";
                break;
            case PlayerInfo.Type.PetLifeTime:
                keyName = "PetLifeTime";
                break;
            case PlayerInfo.Type.PetStrengthAptitue:
                keyName = "PetStrengthAptitue";
                break;
            case PlayerInfo.Type.PetIntelligenceAptitue:
                keyName = "PetIntelligenceAptitue";
                break;
            case PlayerInfo.Type.PetDexterityAptitue:
                keyName = "PetDexterityAptitue";
                break;
            case PlayerInfo.Type.PetConstitutionAptitue:
                keyName = "PetConstitutionAptitue";
                break;
            case PlayerInfo.Type.PetStrength:
                keyName = "PetStrength";
                break;
            case PlayerInfo.Type.PetIntelligence:
                keyName = "PetIntelligence";
                break;
            case PlayerInfo.Type.PetDexterity:
                keyName = "PetDexterity";
                break;
            case PlayerInfo.Type.PetConstitution:
                keyName = "PetConstitution";
                break;      
            case PlayerInfo.Type.PetPHHit:
                keyName = "PetPHHit";
                break;
            case PlayerInfo.Type.PetMHit:
                keyName = "PetMHit";
                break;
            case PlayerInfo.Type.PetPHDoge:
                keyName = "PetPHDoge";
                break;
            case PlayerInfo.Type.PetMDoge:
                keyName = "PetMDoge";
                break;
            case PlayerInfo.Type.PetPHCrit:
                keyName = "PetPHCrit";
                break;
            case PlayerInfo.Type.PetMCrit:
                keyName = "PetMCrit";
                break;

            case PlayerInfo.Type.DeDizziness:
                keyName = "DeDizziness";
                break;
            case PlayerInfo.Type.DeImmobilize:
                keyName = "DeImmobilize";
                break;
            case PlayerInfo.Type.DeSlowDown:
                keyName = "DeSlowDown";
                break;
            case PlayerInfo.Type.ReinfDizziness:
                keyName = "ReinfDizziness";
                break;
            case PlayerInfo.Type.ReinfImmobilize:
                keyName = "ReinfImmobilize";
                break;
            case PlayerInfo.Type.ReinfSlowDown:
                keyName = "ReinfSlowDown";
                break;
            case PlayerInfo.Type.IgnoreDeFireV:
                keyName = "IgnoreDeFireV";
                break;
            case PlayerInfo.Type.IgnoreDeElectricityV:
                keyName = "IgnoreDeElectricityV";
                break;
            case PlayerInfo.Type.IgnoreDeWindV:
                keyName = "IgnoreDeWindV";
                break;
            case PlayerInfo.Type.IgnoreDeIceV:
                keyName = "IgnoreDeIceV";
                break;
            case PlayerInfo.Type.IgnoreDePoisonV:
                keyName = "IgnoreDePoisonV";
                break;
            case PlayerInfo.Type.CombatForce:
                keyName = "CombatForce";
                break;
            default:
                // Unlisted types are logged and the method returns the initial empty keyName.
                NKDebugTool.LogErrorFormat("未知类型: {0}", (PlayerInfo.Type)index);
                break;

        }
        return keyName;
    }

    void ChangePosition(Vector2 pos)
    {
        // Only the local position is changed, and z is kept. For example, pos (100, -20) puts the
        // panel at (100, 30, z).
        transform.localPosition = new Vector3(pos.x, pos.y + 50, transform.localPosition.z);
    }
}
