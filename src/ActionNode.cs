/*
 * Holds one model's animation table: for each action kind it keeps configured text of the form
 * name@sound, turns it into ActionInfo records, and indexes them by Animation_Type for lookup. The
 * usual path is ParseFrom to read the XML attributes into the string fields, then InitConfigItem
 * to parse those strings into the underscore lists, then InitConfigItem2 to register the lists in
 * m_ActionContainer and record one animation name per type in m_ActionAnimNameContainer. That
 * order matters because parsing reads ActionPrefix and registration reads the lists. CopyFrom is a
 * shortcut that reads the XML straight into both dictionaries without filling the string fields or
 * the underscore lists. The lookup methods only read m_ActionContainer, and both dictionaries are
 * NonSerialized, so InitConfigItem2 or CopyFrom has to run after loading and before any lookup.
 */
using TeldeRia.Common.Data;

/// <summary>
/// Serializable so that the string fields and the underscore lists can be stored with the object;
/// ActionInfo carries the same attribute so that list entries serialize too.
/// </summary>
[System.Serializable]
public class ActionNode
{
    /// <summary>
    /// Model number read from the ModelId attribute, with -1 passed as the fallback by both
    /// ParseFrom and CopyFrom.
    /// </summary>
    public int ModelId;
    /// <summary>
    /// Joined in front of every parsed file name to form ActionInfo.m_AnimName, and also recorded
    /// as the name of a type whose list is empty. It must be set before any ExtractAction call
    /// because the join happens at extraction time, so changing it later does not rename entries
    /// already built.
    /// </summary>
    public string ActionPrefix;

    /// <summary>
    /// Raw attribute text for each action as read by ParseFrom: either empty, or a file name
    /// optionally followed by @ and a sound id, for example walk01@s5. InitConfigItem parses these,
    /// and an empty value yields an empty list.
    /// </summary>
    public string Idle;
    public string NpcIdleFree;
    public string FlyUp;
    public string FlyDown;
    public string FlyHurt;
    public string FlyDownGround;
    public string OnGround;
    public string Grab;
    public string CombatStand;
    public string CombatRun;
    public string Walk;
    public string Run;
    public string Born;
    public string Hurt_0;
    public string Hurt_1;
    public string Hurt_2;
    public string Dead;
    public string Taunt;
    public string Trans;
    public string Caiji;
    public string Wabao;
    public string GetUp;

    /// <summary>
    /// Stand/Run pairs per letter suffix; each string feeds the underscore list of the same name,
    /// which is registered under the matching AT_Stand_ or AT_Run_ key.
    /// </summary>
    public string Stand_A1;
    public string Run_A1;

    public string Stand_A;
    public string Run_A;

    public string Stand_B;
    public string Run_B;

    public string Stand_D;
    public string Run_D;

    public string Stand_E;
    public string Run_E;

    public string Stand_F;
    public string Run_F;

    public string Stand_H;
    public string Run_H;

    public string Stand_I;
    public string Run_I;

    /// <summary>
    /// These three feed AT_Caiji_1, AT_Fishing_1 and AT_Fishing_2 respectively; the last two keys
    /// do not share the field names, so that mapping is written out in InitConfigItem2 and
    /// CopyFrom.
    /// </summary>
    public string Caiji_1;
    public string diaoyu_01;
    public string diaoyu_02;

    public string Use;
 
    [System.NonSerialized]
    public ActionInfo m_Default;

    /// <summary>
    /// Parsed forms of the strings above. The initializers give empty lists, and InitConfigItem
    /// replaces each with a new list from ExtractAction holding zero or one ActionInfo.
    /// InitConfigItem2 puts these very list objects into m_ActionContainer, so an edit made through
    /// either reference is seen through the other.
    /// </summary>
    public System.Collections.Generic.List<ActionInfo> _Idle = new System.Collections.Generic.List<ActionInfo>();
    public System.Collections.Generic.List<ActionInfo> _NpcIdleFree = new System.Collections.Generic.List<ActionInfo>();
    public System.Collections.Generic.List<ActionInfo> _FlyUp = new System.Collections.Generic.List<ActionInfo>();
    public System.Collections.Generic.List<ActionInfo> _FlyDown = new System.Collections.Generic.List<ActionInfo>();
    public System.Collections.Generic.List<ActionInfo> _FlyHurt = new System.Collections.Generic.List<ActionInfo>();
    public System.Collections.Generic.List<ActionInfo> _FlyDownGround = new System.Collections.Generic.List<ActionInfo>();
    public System.Collections.Generic.List<ActionInfo> _OnGround = new System.Collections.Generic.List<ActionInfo>();
    public System.Collections.Generic.List<ActionInfo> _Grab = new System.Collections.Generic.List<ActionInfo>();
    public System.Collections.Generic.List<ActionInfo> _CombatStand = new System.Collections.Generic.List<ActionInfo>();
    public System.Collections.Generic.List<ActionInfo> _CombatRun = new System.Collections.Generic.List<ActionInfo>();
    public System.Collections.Generic.List<ActionInfo> _Trans = new System.Collections.Generic.List<ActionInfo>();
    public System.Collections.Generic.List<ActionInfo> _Wabao = new System.Collections.Generic.List<ActionInfo>();
    public System.Collections.Generic.List<ActionInfo> _Caiji = new System.Collections.Generic.List<ActionInfo>();
    public System.Collections.Generic.List<ActionInfo> _Caiji_1 = new System.Collections.Generic.List<ActionInfo>();
    public System.Collections.Generic.List<ActionInfo> _diaoyu_01 = new System.Collections.Generic.List<ActionInfo>();
    public System.Collections.Generic.List<ActionInfo> _diaoyu_02 = new System.Collections.Generic.List<ActionInfo>();
    public System.Collections.Generic.List<ActionInfo> _Use = new System.Collections.Generic.List<ActionInfo>();
    public System.Collections.Generic.List<ActionInfo> _Walk = new System.Collections.Generic.List<ActionInfo>();
    public System.Collections.Generic.List<ActionInfo> _Run = new System.Collections.Generic.List<ActionInfo>();
    public System.Collections.Generic.List<ActionInfo> _Born = new System.Collections.Generic.List<ActionInfo>();
    public System.Collections.Generic.List<ActionInfo> _Hurt_0 = new System.Collections.Generic.List<ActionInfo>();
    public System.Collections.Generic.List<ActionInfo> _Hurt_1 = new System.Collections.Generic.List<ActionInfo>();
    public System.Collections.Generic.List<ActionInfo> _Hurt_2 = new System.Collections.Generic.List<ActionInfo>();
    public System.Collections.Generic.List<ActionInfo> _Dead = new System.Collections.Generic.List<ActionInfo>();
    public System.Collections.Generic.List<ActionInfo> _Taunt = new System.Collections.Generic.List<ActionInfo>();
    public System.Collections.Generic.List<ActionInfo> _GetUp = new System.Collections.Generic.List<ActionInfo>();

    /// <summary>
    /// Letter-suffixed Stand/Run lists; each is registered under the key with the same suffix, so
    /// the declaration order here has no effect.
    /// </summary>
    public System.Collections.Generic.List<ActionInfo> _Stand_A = new System.Collections.Generic.List<ActionInfo>();
    public System.Collections.Generic.List<ActionInfo> _Run_A = new System.Collections.Generic.List<ActionInfo>();

    public System.Collections.Generic.List<ActionInfo> _Stand_A1 = new System.Collections.Generic.List<ActionInfo>();
    public System.Collections.Generic.List<ActionInfo> _Run_A1 = new System.Collections.Generic.List<ActionInfo>();

    public System.Collections.Generic.List<ActionInfo> _Stand_B = new System.Collections.Generic.List<ActionInfo>();
    public System.Collections.Generic.List<ActionInfo> _Run_B = new System.Collections.Generic.List<ActionInfo>();

    public System.Collections.Generic.List<ActionInfo> _Stand_D = new System.Collections.Generic.List<ActionInfo>();
    public System.Collections.Generic.List<ActionInfo> _Run_D = new System.Collections.Generic.List<ActionInfo>();

    public System.Collections.Generic.List<ActionInfo> _Stand_E = new System.Collections.Generic.List<ActionInfo>();
    public System.Collections.Generic.List<ActionInfo> _Run_E = new System.Collections.Generic.List<ActionInfo>();

    public System.Collections.Generic.List<ActionInfo> _Stand_F = new System.Collections.Generic.List<ActionInfo>();
    public System.Collections.Generic.List<ActionInfo> _Run_F = new System.Collections.Generic.List<ActionInfo>();

    public System.Collections.Generic.List<ActionInfo> _Stand_H = new System.Collections.Generic.List<ActionInfo>();
    public System.Collections.Generic.List<ActionInfo> _Run_H = new System.Collections.Generic.List<ActionInfo>();

    public System.Collections.Generic.List<ActionInfo> _Stand_I = new System.Collections.Generic.List<ActionInfo>();
    public System.Collections.Generic.List<ActionInfo> _Run_I = new System.Collections.Generic.List<ActionInfo>();

    /// <summary>
    /// Lookup from Animation_Type to its action list, built by InitConfigItem2 or CopyFrom. It
    /// stays null until one of them runs, and because it is NonSerialized it is skipped by
    /// serializers that honor the attribute. If the getters are called while it is null, the
    /// TryGetValue call throws NullReferenceException.
    /// </summary>
    [System.NonSerialized]
    public System.Collections.Generic.Dictionary<TeldeRia.Common.Enum.Animation_Type,
        System.Collections.Generic.List<ActionInfo>> m_ActionContainer;

    /// <summary>
    /// Animation name per type: the first entry's m_AnimName, or ActionPrefix when the list is
    /// empty. AddActionAnimName fills it for every key that gets a list, so both dictionaries end
    /// up with the same key set.
    /// </summary>
    [System.NonSerialized]
    public System.Collections.Generic.Dictionary<TeldeRia.Common.Enum.Animation_Type,
    string> m_ActionAnimNameContainer;

    /// <summary>
    /// One playable action: the full animation name (ActionPrefix plus parsed file name) and the
    /// sound id taken from after the @ separator.
    /// </summary>
    [System.Serializable]
    public class ActionInfo
    {
        /// <summary>
        /// For prefix hero_ and text atk01@s9 this holds hero_atk01.
        /// </summary>
        public string m_AnimName;
        /// <summary>
        /// The text between the first and second @, or empty when there is no @; for atk01@s9 it is
        /// s9.
        /// </summary>
        public string m_SoundId;
    }

    /// <summary>
    /// Copies each action attribute from the element into the matching string field without parsing
    /// it. Only strings are stored, so InitConfigItem and then InitConfigItem2 have to follow
    /// before the getters can see these actions. Attribute names match the field names exactly,
    /// including diaoyu_01 and diaoyu_02.
    /// </summary>
    public void ParseFrom(System.Xml.Linq.XElement xml)
    {
        ModelId = GameGlobal.GetXElementAttributeInt(xml, "ModelId", -1, false);
        // ActionPrefix is read here, so it is already in place when InitConfigItem joins it into
        // each m_AnimName.
        ActionPrefix = GameGlobal.GetXElementAttributeStr(xml, "ActionPrefix", string.Empty, false);
        Idle = GameGlobal.GetXElementAttributeStr(xml, "Idle", string.Empty, false);
        NpcIdleFree = GameGlobal.GetXElementAttributeStr(xml, "NpcIdleFree", string.Empty, false);
        FlyUp = GameGlobal.GetXElementAttributeStr(xml, "FlyUp", string.Empty, false);
        FlyDown = GameGlobal.GetXElementAttributeStr(xml, "FlyDown", string.Empty, false);
        FlyHurt = GameGlobal.GetXElementAttributeStr(xml, "FlyHurt", string.Empty, false);
        FlyDownGround = GameGlobal.GetXElementAttributeStr(xml, "FlyDownGround", string.Empty, false);
        OnGround = GameGlobal.GetXElementAttributeStr(xml, "OnGround", string.Empty, false);
        Grab = GameGlobal.GetXElementAttributeStr(xml, "Grab", string.Empty, false);
        CombatStand = GameGlobal.GetXElementAttributeStr(xml, "CombatStand", string.Empty, false);
        CombatRun = GameGlobal.GetXElementAttributeStr(xml, "CombatRun", string.Empty, false);
        Walk = GameGlobal.GetXElementAttributeStr(xml, "Walk", string.Empty, false);
        Run = GameGlobal.GetXElementAttributeStr(xml, "Run", string.Empty, false);
        Born = GameGlobal.GetXElementAttributeStr(xml, "Born", string.Empty, false);
        Hurt_0 = GameGlobal.GetXElementAttributeStr(xml, "Hurt_0", string.Empty, false);
        Hurt_1 = GameGlobal.GetXElementAttributeStr(xml, "Hurt_1", string.Empty, false);
        Hurt_2 = GameGlobal.GetXElementAttributeStr(xml, "Hurt_2", string.Empty, false);
        Dead = GameGlobal.GetXElementAttributeStr(xml, "Dead", string.Empty, false);
        Taunt = GameGlobal.GetXElementAttributeStr(xml, "Taunt", string.Empty, false);
        Trans = GameGlobal.GetXElementAttributeStr(xml, "Trans", string.Empty, false);
        Caiji = GameGlobal.GetXElementAttributeStr(xml, "Caiji", string.Empty, false);
        Wabao = GameGlobal.GetXElementAttributeStr(xml, "Wabao", string.Empty, false);
        GetUp = GameGlobal.GetXElementAttributeStr(xml, "GetUp", string.Empty, false);
        Stand_A1 = GameGlobal.GetXElementAttributeStr(xml, "Stand_A1", string.Empty, false);
        Run_A1 = GameGlobal.GetXElementAttributeStr(xml, "Run_A1", string.Empty, false);
        Stand_A = GameGlobal.GetXElementAttributeStr(xml, "Stand_A", string.Empty, false);
        Run_A = GameGlobal.GetXElementAttributeStr(xml, "Run_A", string.Empty, false);
        Stand_B = GameGlobal.GetXElementAttributeStr(xml, "Stand_B", string.Empty, false);
        Run_B = GameGlobal.GetXElementAttributeStr(xml, "Run_B", string.Empty, false);
        Stand_D = GameGlobal.GetXElementAttributeStr(xml, "Stand_D", string.Empty, false);
        Run_D = GameGlobal.GetXElementAttributeStr(xml, "Run_D", string.Empty, false);
        Stand_E = GameGlobal.GetXElementAttributeStr(xml, "Stand_E", string.Empty, false);
        Run_E = GameGlobal.GetXElementAttributeStr(xml, "Run_E", string.Empty, false);
        Stand_F = GameGlobal.GetXElementAttributeStr(xml, "Stand_F", string.Empty, false);
        Run_F = GameGlobal.GetXElementAttributeStr(xml, "Run_F", string.Empty, false);
        Stand_H = GameGlobal.GetXElementAttributeStr(xml, "Stand_H", string.Empty, false);
        Run_H = GameGlobal.GetXElementAttributeStr(xml, "Run_H", string.Empty, false);
        Stand_I = GameGlobal.GetXElementAttributeStr(xml, "Stand_I", string.Empty, false);
        Run_I = GameGlobal.GetXElementAttributeStr(xml, "Run_I", string.Empty, false);
        Caiji_1 = GameGlobal.GetXElementAttributeStr(xml, "Caiji_1", string.Empty, false);
        diaoyu_01 = GameGlobal.GetXElementAttributeStr(xml, "diaoyu_01", string.Empty, false);
        diaoyu_02 = GameGlobal.GetXElementAttributeStr(xml, "diaoyu_02", string.Empty, false);
        Use = GameGlobal.GetXElementAttributeStr(xml, "Use", string.Empty, false);
    }
    /// <summary>
    /// Turns every raw string field into its underscore list through ExtractAction. ParseFrom (or
    /// some other assignment of ActionPrefix and the strings) must come first, because each name is
    /// built as ActionPrefix plus file name at this moment. Each call replaces the lists with new
    /// objects, so a dictionary filled by an earlier InitConfigItem2 still points at the old lists
    /// until InitConfigItem2 runs again.
    /// </summary>
    public void InitConfigItem()
    {
        // An empty string gives an empty list; text such as idle01@s3 gives one entry.
        _Idle = ExtractAction(Idle);
        _NpcIdleFree = ExtractAction(NpcIdleFree);
        _FlyUp = ExtractAction(FlyUp);
        _FlyDown = ExtractAction(FlyDown);
        _FlyHurt = ExtractAction(FlyHurt);
        _FlyDownGround = ExtractAction(FlyDownGround);
        _OnGround = ExtractAction(OnGround);
        _Grab = ExtractAction(Grab);
        _CombatStand = ExtractAction(CombatStand);
        _CombatRun = ExtractAction(CombatRun);
        _Trans = ExtractAction(Trans);
        _Wabao = ExtractAction(Wabao);
        _Caiji = ExtractAction(Caiji);
        _Caiji_1 = ExtractAction(Caiji_1);
        _diaoyu_01 = ExtractAction(diaoyu_01);
        _diaoyu_02 = ExtractAction(diaoyu_02);
        _Use = ExtractAction(Use);
        _Walk = ExtractAction(Walk);
        _Run = ExtractAction(Run);
        _Born = ExtractAction(Born);
        _Hurt_0 = ExtractAction(Hurt_0);
        _Hurt_1 = ExtractAction(Hurt_1);
        _Hurt_2 = ExtractAction(Hurt_2);
        _Dead = ExtractAction(Dead);
        _Taunt = ExtractAction(Taunt);
        _GetUp = ExtractAction(GetUp);
        _Stand_A = ExtractAction(Stand_A);
        _Run_A = ExtractAction(Run_A);
        _Stand_A1 = ExtractAction(Stand_A1);
        _Run_A1 = ExtractAction(Run_A1);
        _Stand_B = ExtractAction(Stand_B);
        _Run_B = ExtractAction(Run_B);
        _Stand_D = ExtractAction(Stand_D);
        _Run_D = ExtractAction(Run_D);
        _Stand_E = ExtractAction(Stand_E);
        _Run_E = ExtractAction(Run_E);
        _Stand_F = ExtractAction(Stand_F);
        _Run_F = ExtractAction(Run_F);
        _Stand_H = ExtractAction(Stand_H);
        _Run_H = ExtractAction(Run_H);
        _Stand_I = ExtractAction(Stand_I);
        _Run_I = ExtractAction(Run_I);
    }

    /// <summary>
    /// Builds both lookup dictionaries from the underscore lists, so it must follow InitConfigItem.
    /// Each key is stored before AddActionAnimName runs for it, because that helper reads the entry
    /// back with the indexer and would throw KeyNotFoundException otherwise.
    /// </summary>
    public void InitConfigItem2()
    {
        // Both dictionaries are recreated rather than cleared, which discards every entry from an
        // earlier call or from CopyFrom; dictionary objects already handed out keep their old
        // contents.
        m_ActionContainer = new System.Collections.Generic.Dictionary<TeldeRia.Common.Enum.Animation_Type, System.Collections.Generic.List<ActionInfo>>();
        m_ActionAnimNameContainer = new System.Collections.Generic.Dictionary<TeldeRia.Common.Enum.Animation_Type, string>();
        // The list object itself is stored, not a copy.
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Idle] = _Idle;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Idle);
        // The key spelled AT_NpcIdelFree receives the NpcIdleFree list.
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_NpcIdelFree] = _NpcIdleFree;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_NpcIdelFree);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_FlyUp] = _FlyUp;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_FlyUp);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_FlyDown] = _FlyDown;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_FlyDown);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_FlyHurt] = _FlyHurt;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_FlyHurt);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_FlyDownGround] = _FlyDownGround;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_FlyDownGround);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_OnGround] = _OnGround;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_OnGround);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Grab] = _Grab;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Grab);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_CombatStand] = _CombatStand;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_CombatStand);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_CombatRun] = _CombatRun;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_CombatRun);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Trans] = _Trans;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Trans);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Wabao] = _Wabao;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Wabao);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Caiji] = _Caiji;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Caiji);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Caiji_1] = _Caiji_1;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Caiji_1);
        // The fishing keys take the diaoyu_01 and diaoyu_02 lists.
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Fishing_1] = _diaoyu_01;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Fishing_1);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Fishing_2] = _diaoyu_02;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Fishing_2);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Use] = _Use;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Use);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Walk] = _Walk;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Walk);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Run] = _Run;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Run);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Born] = _Born;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Born);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Hurt0] = _Hurt_0;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Hurt0);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Hurt1] = _Hurt_1;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Hurt1);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Hurt2] = _Hurt_2;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Hurt2);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Dead] = _Dead;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Dead);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Taunt] = _Taunt;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Taunt);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_GetUp] = _GetUp;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_GetUp);

        // Letter-suffixed Stand/Run lists, each under the key with the same suffix.
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Stand_A] = _Stand_A;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Stand_A);

        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Run_A] = _Run_A;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Run_A);

        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Stand_A1] = _Stand_A1;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Stand_A1);

        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Run_A1] = _Run_A1;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Run_A1);

        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Stand_B] = _Stand_B;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Stand_B);

        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Run_B] = _Run_B;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Run_B);

        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Stand_D] = _Stand_D;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Stand_D);

        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Run_D] = _Run_D;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Run_D);

        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Stand_E] = _Stand_E;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Stand_E);

        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Run_E] = _Run_E;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Run_E);

        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Stand_F] = _Stand_F;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Stand_F);

        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Run_F] = _Run_F;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Run_F);

        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Stand_H] = _Stand_H;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Stand_H);

        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Run_H] = _Run_H;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Run_H);

        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Stand_I] = _Stand_I;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Stand_I);

        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Run_I] = _Run_I;
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Run_I);
    }

    /// <summary>
    /// Records the animation name for one type from the list already stored under that key.
    /// Example: with ActionPrefix hero_ and Dead set to die01, the entry is hero_die01; with Dead
    /// empty, the list is empty and the entry is just hero_.
    /// </summary>
    private void AddActionAnimName(TeldeRia.Common.Enum.Animation_Type at)
    {
        // Only the first entry is used; lists built by ExtractAction hold at most one.
        if(m_ActionContainer[at].Count > 0)
        {
            m_ActionAnimNameContainer[at] = m_ActionContainer[at][0].m_AnimName;
        }
        else
        {
            // Empty list: fall back to the bare prefix, which is itself empty when no ActionPrefix
            // was configured.
            m_ActionAnimNameContainer[at] = ActionPrefix;
        }
    }

    /// <summary>
    /// Returns one entry of the type's list, with the index drawn from Helper.Random. Returns null
    /// when the type has no entries or was never registered. m_ActionContainer must already be
    /// built.
    /// </summary>
    public ActionInfo GetRandomActionByType(TeldeRia.Common.Enum.Animation_Type type)
    {
        // Going through the count check means a missing key and an empty list both end in the null
        // return, instead of an indexer exception.
        int iMax = GetActionCountByType(type);
        if(iMax > 0)
        {
            // The count is passed as the bound of Next; with lists as built by ExtractAction, the
            // count here is 1.
            int index = TeldeRia.Util.Helper.Random.Next(iMax);
            return m_ActionContainer[type][index];
        }
        return null;
    }

    /// <summary>
    /// Returns the type's first entry, or null when the list is empty or the key is absent, so
    /// callers must handle null.
    /// </summary>
    public ActionInfo GetFirstActionByType(TeldeRia.Common.Enum.Animation_Type type)
    {
        int iMax = GetActionCountByType(type);
        if (iMax > 0)
        {
            return m_ActionContainer[type][0];
        }
        return null;
    }

    /// <summary>
    /// Number of entries stored for the type, or 0 when the key is missing. m_ActionContainer must
    /// be non-null, so call this after InitConfigItem2 or CopyFrom.
    /// </summary>
    public int GetActionCountByType(TeldeRia.Common.Enum.Animation_Type type)
    {
        System.Collections.Generic.List<ActionInfo> actions;
        // TryGetValue avoids the KeyNotFoundException that the indexer would raise for a type that
        // was never registered.
        if(!m_ActionContainer.TryGetValue(type, out actions))
        {
            return 0;
        }
        return actions.Count;
    }

    /// <summary>
    /// Single-step alternative to ParseFrom, InitConfigItem and InitConfigItem2: reads ModelId,
    /// ActionPrefix and each action attribute straight from the element into fresh dictionaries.
    /// The raw string fields and the underscore lists are left as they were, so afterwards they may
    /// not match what the getters return. A later InitConfigItem2 would rebuild the dictionaries
    /// from those older lists.
    /// </summary>
    internal void CopyFrom(System.Xml.Linq.XElement xml)
    {
        // Replacing both dictionaries discards every registration from earlier calls.
        m_ActionContainer = new System.Collections.Generic.Dictionary<TeldeRia.Common.Enum.Animation_Type, System.Collections.Generic.List<ActionInfo>>();
        m_ActionAnimNameContainer = new System.Collections.Generic.Dictionary<TeldeRia.Common.Enum.Animation_Type, string>();
        ModelId = GameGlobal.GetXElementAttributeInt(xml, "ModelId", -1, false);
        // Must stay ahead of the ExtractAction calls below, which read ActionPrefix when forming
        // each m_AnimName.
        ActionPrefix = GameGlobal.GetXElementAttributeStr(xml, "ActionPrefix", string.Empty, false);
        // Each attribute is parsed into a new list and registered at once, and then its name is
        // recorded; the attribute names are the same as those read by ParseFrom.
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Idle] = ExtractAction(xml, "Idle");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Idle);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_NpcIdelFree] = ExtractAction(xml, "NpcIdleFree");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_NpcIdelFree);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_FlyUp] = ExtractAction(xml, "FlyUp");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_FlyUp);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_FlyDown] = ExtractAction(xml, "FlyDown");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_FlyDown);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_FlyHurt] = ExtractAction(xml, "FlyHurt");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_FlyHurt);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_FlyDownGround] = ExtractAction(xml, "FlyDownGround");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_FlyDownGround);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_OnGround] = ExtractAction(xml, "OnGround");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_OnGround);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Grab] = ExtractAction(xml, "Grab");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Grab);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_CombatStand] = ExtractAction(xml, "CombatStand");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_CombatStand);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_CombatRun] = ExtractAction(xml, "CombatRun");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_CombatRun);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Trans] = ExtractAction(xml, "Trans");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Trans);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Wabao] = ExtractAction(xml, "Wabao");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Wabao);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Caiji] = ExtractAction(xml, "Caiji");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Caiji);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Caiji_1] = ExtractAction(xml, "Caiji_1");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Caiji_1);
        // Same key mapping as InitConfigItem2: diaoyu_01 and diaoyu_02 go to AT_Fishing_1 and
        // AT_Fishing_2.
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Fishing_1] = ExtractAction(xml, "diaoyu_01");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Fishing_1);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Fishing_2] = ExtractAction(xml, "diaoyu_02");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Fishing_2);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Use] = ExtractAction(xml, "Use");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Use);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Walk] = ExtractAction(xml, "Walk");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Walk);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Run] = ExtractAction(xml, "Run");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Run);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Born] = ExtractAction(xml, "Born");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Born);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Hurt0] = ExtractAction(xml, "Hurt_0");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Hurt0);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Hurt1] = ExtractAction(xml, "Hurt_1");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Hurt1);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Hurt2] = ExtractAction(xml, "Hurt_2");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Hurt2);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Dead] = ExtractAction(xml, "Dead");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Dead);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Taunt] = ExtractAction(xml, "Taunt");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Taunt);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_GetUp] = ExtractAction(xml, "GetUp");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_GetUp);

        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Stand_A] = ExtractAction(xml, "Stand_A");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Stand_A);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Run_A] = ExtractAction(xml, "Run_A");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Run_A);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Stand_A1] = ExtractAction(xml, "Stand_A1");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Stand_A1);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Run_A1] = ExtractAction(xml, "Run_A1");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Run_A1);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Stand_B] = ExtractAction(xml, "Stand_B");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Stand_B);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Run_B] = ExtractAction(xml, "Run_B");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Run_B);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Stand_D] = ExtractAction(xml, "Stand_D");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Stand_D);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Run_D] = ExtractAction(xml, "Run_D");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Run_D);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Stand_E] = ExtractAction(xml, "Stand_E");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Stand_E);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Run_E] = ExtractAction(xml, "Run_E");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Run_E);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Stand_F] = ExtractAction(xml, "Stand_F");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Stand_F);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Run_F] = ExtractAction(xml, "Run_F");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Run_F);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Stand_H] = ExtractAction(xml, "Stand_H");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Stand_H);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Run_H] = ExtractAction(xml, "Run_H");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Run_H);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Stand_I] = ExtractAction(xml, "Stand_I");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Stand_I);
        m_ActionContainer[TeldeRia.Common.Enum.Animation_Type.AT_Run_I] = ExtractAction(xml, "Run_I");
        AddActionAnimName(TeldeRia.Common.Enum.Animation_Type.AT_Run_I);
    }
    /// <summary>
    /// Parses one raw action string into a list of zero or one ActionInfo. Null or empty input
    /// returns an empty list. Otherwise the text is split at @, the part before it is appended to
    /// ActionPrefix, and the part after it becomes the sound id. For prefix npc_ and text wave@s2,
    /// the entry is npc_wave with sound s2.
    /// </summary>
    System.Collections.Generic.List<ActionInfo> ExtractAction(string child)
    {
        System.Collections.Generic.List<ActionInfo> actions = new System.Collections.Generic.List<ActionInfo>();
        // A new empty list is returned rather than null, so callers can read Count directly.
        if (string.IsNullOrEmpty(child))
        {
            return actions;
        }
        string fileName;
        string soundId;
        // A false result from _ParseModelPath becomes an exception that carries the offending
        // text.
        if(!_ParseModelPath(child,out fileName, out soundId))
        {
            var errmsg = "[Err]:ActionConfigProvider.ExtractAction anim name error:" + child;
            throw new System.Exception(errmsg);
        }
        ActionInfo modelConfig = new ActionInfo();
        // Prefix and file name are joined with no separator, so any delimiter has to be part of
        // ActionPrefix.
        modelConfig.m_AnimName = ActionPrefix + fileName;
        modelConfig.m_SoundId = soundId;
        actions.Add(modelConfig);
        return actions;
    }
    /// <summary>
    /// Same parsing as the string overload, but it first reads the attribute named by the prefix
    /// parameter, such as Idle; ActionPrefix is still what gets prepended to the file name.
    /// </summary>
    System.Collections.Generic.List<ActionInfo> ExtractAction(System.Xml.Linq.XElement xml, string prefix)
    {
        System.Collections.Generic.List<ActionInfo> actions = new System.Collections.Generic.List<ActionInfo>();
        // Null or empty text from this read leads to the empty list below.
        string child = GameGlobal.GetXElementAttributeStr(xml, prefix, string.Empty, false);
        if(string.IsNullOrEmpty(child))
        {
            return actions;
        }
        string fileName;
        string soundId;
        if(!_ParseModelPath(child,out fileName, out soundId))
        {
            var errmsg = "[Err]:ActionConfigProvider.ExtractAction anim name error:" + child;
            throw new System.Exception(errmsg);
        }
        ActionInfo modelConfig = new ActionInfo();
        modelConfig.m_AnimName = ActionPrefix + fileName;
        modelConfig.m_SoundId = soundId;
        actions.Add(modelConfig);
        return actions;
    }

    static bool _ParseModelPath(string path, out string outModelPath, out string outSoundId)
    {
        // Split yields at least one element for a non-null string, so paths[0] is the text before
        // the first @, or the whole text when there is no @.
        var paths = path.Split(new string[] { "@" }, System.StringSplitOptions.None);
        if(paths != null)
        {
            // Only the first two pieces are used; any further @-separated text is ignored.
            outModelPath = paths.Length <= 0 ? string.Empty : paths[0];
            outSoundId = paths.Length <= 1 ? string.Empty : paths[1];
        }
        else
        {
            outModelPath = string.Empty;
            outSoundId = string.Empty;
        }
        return true;
    }
}
