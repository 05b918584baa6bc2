using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Enum;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Resource;
using TeldeRia.Util;
using UnityEngine;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// The game's shared state and helpers: text in the current language, the XML data files and
    /// their attribute readers (also usable as XElement extensions), the server-corrected clock,
    /// the player's goods, maps, cameras and audio sources.
    /// </summary>
    public static class GameGlobal
    {
        public const string GAME_ROOT_NAME = "TeldeRiaRoot";
        public const string COLOR_WHITE = "ffffff";
        public const string COLOR_GREEN = "00ff00";
        public const string COLOR_BLUE = "00a2ff";
        public const string COLOR_PURPLE = "c800ff";
        public const string COLOR_ORANGE = "ff8a00";
        public const string COLOR_YELLOW = "ffff00";
        public const string COLOR_RED = "ff0000";
        public const string OfficialWebsiteURL = "http://127.0.0.1/";
        // The shortest time, in milliseconds, between two automatic potion uses.
        public const long MinAutoDrinkInterval = 3000;

        public static GameGlobalData Data = new GameGlobalData();
        public static string currentLanguage = "ChineseSimplified";
        public static bool AutoDistinguishSystemLanguage = true;
        public static Dictionary<string, string> RootParams = new Dictionary<string, string>();
        public static Dictionary<string, string> AllFilePath = new Dictionary<string, string>();
        public static bool EditorSkillModel;
        public static bool ISLowMemory = SystemInfo.systemMemorySize > 0 && SystemInfo.systemMemorySize < 2048;

        public static Camera MainCamera;
        public static Camera UICamera;
        public static NetAudioSrc BackgroundAudio43D;
        public static NetAudioSrc NPCAudioSrc;
        public static NetAudioSrc UIAudioSrc;
        public static NetAudioSrc AnnouncerSrc;
        public static NetAudioSrc DyingAudioSrc;
        public static AudioSource audioSouce;
        public static bool NPCAudioPlaying;
        public static AssetBundle currentSceneAB;
        public static AssetBundle currentSceneConfigAB;
        public static AssetBundle currentMapSettingsAB;

        public static int loginVerifyState;
        public static bool bInitGameState;
        public static bool m_IsChangingMap;
        public static bool InNpcDialog;
        public static bool bossBattleView;
        public static bool AddDressByByBag;
        public static int isTriggerOneTime;
        public static int PKID = -1;
        public static int curWorldBossMiniTask;
        public static Vector3 ClickNPCPos;
        public static WelfarePackgeDataListResData netMsg;
        public static List<int> cantMoveSkills = new List<int>();
        public static List<long> HasGotSoloReward = new List<long>();
        public static Dictionary<int, int> DicRoleIdMountId = new Dictionary<int, int>();
        public static int CurrentRoleTaoZhuangIndex;
        public static string CurrentRoleTaoZhuangEffName = string.Empty;

        private static readonly List<SoloAwardOpenData> soloAwardOpenDataList = new List<SoloAwardOpenData>();
        private static readonly List<SoloAwardData> soloAwardList = new List<SoloAwardData>();
        private static Dictionary<int, XElement> mapNodes;

        #region Text

        // The text for a key (its Simplified Chinese source) in the current language; a key the
        // language's table lacks, or the source language itself, gives the key.
        public static string GetLang(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return key;
            }
            switch (currentLanguage)
            {
                case "ChineseTraditional":
                    return DataTableManager.Get<ConfigTraditionData>().GetTargetLang(key);
                case "English":
                case "Thai":
                    return DataTableManager.Get<ConfigEnglishData>().GetTargetLang(key);
                case "Korean":
                    return DataTableManager.Get<ConfigKoreanLang>().GetTargetLang(key);
                default:
                    return key;
            }
        }

        // The source text with the given id in the language table, or empty.
        public static string GetLangByID(int id)
        {
            return DataTableManager.Get<ConfigLanguage>().GetValueByID(id, LanguageType.WrittenWords);
        }

        // A numeric key is looked up by id first; the text is then given in the current language.
        public static string GetIDLang(string key)
        {
            int id;
            if (int.TryParse(key, out id))
            {
                string text = GetLangByID(id);
                if (!string.IsNullOrEmpty(text))
                {
                    return GetLang(text);
                }
            }
            return GetLang(key);
        }

        // The text in the language whose SystemLanguages code is langId (a mail keeps its sender's).
        public static string GetLangWithId(string key, int langId)
        {
            string saved = currentLanguage;
            switch ((SystemLanguages)langId)
            {
                case SystemLanguages.ChineseTraditional: currentLanguage = "ChineseTraditional"; break;
                case SystemLanguages.English: currentLanguage = "English"; break;
                case SystemLanguages.Thai: currentLanguage = "Thai"; break;
                case SystemLanguages.Korean: currentLanguage = "Korean"; break;
                default: currentLanguage = "ChineseSimplified"; break;
            }
            try
            {
                return GetLang(key);
            }
            finally
            {
                currentLanguage = saved;
            }
        }

        // Reports a broken expectation; returns the condition so callers can stop.
        public static bool AssertException(bool condition, string message)
        {
            if (!condition)
            {
                NKDebugTool.LogError(message);
            }
            return condition;
        }

        public static string FormatRoleName(RoleData roleData)
        {
            return roleData == null ? string.Empty : roleData.RoleName;
        }

        public static string FormatShowName(RoleData roleData)
        {
            return FormatRoleName(roleData);
        }

        // "need/has" in the colour that says whether enough is held.
        public static string GetItemNeedAndHasInfo(int needNum, int hasNum, string enoughColor, string lackColor)
        {
            return (hasNum >= needNum ? enoughColor : lackColor) + hasNum + "/" + needNum + "</color>";
        }

        public static string GetBHZhiWu(int zhiWu)
        {
            switch (zhiWu)
            {
                case 1: return GetLang("帮主");
                case 2: return GetLang("副帮主");
                case 3: return GetLang("长老");
                case 4: return GetLang("堂主");
                default: return GetLang("帮众");
            }
        }

        #endregion

        #region XML files

        // A name with no extension means Config/<name>.xml.
        private static string ConfigName(string name)
        {
            return Path.HasExtension(name) ? name : "Config/" + name + ".xml";
        }

        public static XElement GetGameResXml(string name)
        {
            return GameXmlManager.GetGameXml(ConfigName(name));
        }

        public static XElement GetGameXml(string name)
        {
            return GetGameResXml(name);
        }

        public static XElement GetIsolateResXml(string name)
        {
            return GameXmlManager.GetIsolateResXml(ConfigName(name));
        }

        public static XElement GetGameIsoXml(string name)
        {
            return GetIsolateResXml(name);
        }

        // A map's file from the settings bundle registered by GameXmlManager.SetMapConfigs.
        public static XElement GetGameMapSettingsXml(int mapCode, string fileName)
        {
            return GameXmlManager.GetMapConfig(mapCode, fileName);
        }

        // An XML file shipped under Resources (path without extension).
        public static XElement GetResXml(string path)
        {
            TextAsset text = Resources.Load<TextAsset>(path);
            return text == null ? null : XElement.Parse(text.text);
        }

        // The bytes of a data file under gameres; null when it is missing.
        public static MemoryStream GetGameStream(string name)
        {
            string path = GameXmlManager.ConfigRoot + "gameres/" + name.TrimStart('/');
            return File.Exists(path) ? new MemoryStream(File.ReadAllBytes(path)) : null;
        }

        public static Stream GetStream(string name)
        {
            return GetGameStream(name);
        }

        // The first element named name, xml itself included; null for a null xml.
        public static XElement GetXElement(this XElement xml, string name)
        {
            return xml == null ? null : xml.DescendantsAndSelf(name).FirstOrDefault();
        }

        // The first element named name whose attribute attr has the value value.
        public static XElement GetXElement(this XElement xml, string name, string attr, string value)
        {
            return xml == null ? null : xml.DescendantsAndSelf(name).FirstOrDefault(e => (string)e.Attribute(attr) == value);
        }

        // Every element named name under xml ("*": its children); empty for a null xml.
        public static List<XElement> GetXElementList(this XElement xml, string name)
        {
            if (xml == null)
            {
                return new List<XElement>();
            }
            return name == "*" ? xml.Elements().ToList() : xml.Descendants(name).ToList();
        }

        private static string Attr(XElement xml, string attr)
        {
            XAttribute a = xml == null ? null : xml.Attribute(attr);
            return a == null ? null : a.Value;
        }

        // The attribute readers give defValue when the attribute is missing or empty (the string reader only when
        // missing); required only marks attributes the data must carry.
        public static string GetXElementAttributeStr(this XElement xml, string attr, string defValue = "", bool required = false)
        {
            string s = Attr(xml, attr);
            return s ?? defValue;
        }

        public static int GetXElementAttributeInt(this XElement xml, string attr, int defValue = -1, bool required = false)
        {
            string s = Attr(xml, attr);
            return string.IsNullOrEmpty(s) ? defValue : (int)double.Parse(s, CultureInfo.InvariantCulture);
        }

        public static long GetXElementAttributeLong(this XElement xml, string attr, long defValue = -1, bool required = false)
        {
            string s = Attr(xml, attr);
            return string.IsNullOrEmpty(s) ? defValue : long.Parse(s, CultureInfo.InvariantCulture);
        }

        public static float GetXElementAttributeFloat(this XElement xml, string attr, float defValue = -1, bool required = false)
        {
            string s = Attr(xml, attr);
            return string.IsNullOrEmpty(s) ? defValue : float.Parse(s, CultureInfo.InvariantCulture);
        }

        public static double GetXElementAttributeDouble(this XElement xml, string attr, double defValue = -1, bool required = false)
        {
            string s = Attr(xml, attr);
            return string.IsNullOrEmpty(s) ? defValue : double.Parse(s, CultureInfo.InvariantCulture);
        }

        // "1", "true" and "True" are true.
        public static bool GetXElementAttributeBool(this XElement xml, string attr, bool defValue = false, bool required = false)
        {
            string s = Attr(xml, attr);
            if (string.IsNullOrEmpty(s))
            {
                return defValue;
            }
            return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        // Null when the attribute is missing; an empty value gives an empty array.
        public static int[] GetXElementAttributeIntArray(this XElement xml, string attr, string separator = ",")
        {
            string s = Attr(xml, attr);
            if (s == null)
            {
                return null;
            }
            return SplitTrim(s, separator).Select(p => int.Parse(p, CultureInfo.InvariantCulture)).ToArray();
        }

        public static float[] GetXElementAttributeFloatArra(this XElement xml, string attr, char separator)
        {
            string s = Attr(xml, attr);
            return s == null ? null : GetFloatArray(s, separator.ToString());
        }

        public static List<int> GetXElementAttributeStrToList(this XElement xml, string attr, string separator = "|")
        {
            string s = Attr(xml, attr);
            return s == null ? new List<int>() : SplitTrim(s, separator).Select(p => int.Parse(p, CultureInfo.InvariantCulture)).ToList();
        }

        public static List<string> GetXElementAttributeStrList(this XElement xml, string attr, string separator = "|")
        {
            string s = Attr(xml, attr);
            return s == null ? new List<string>() : SplitTrim(s, separator).ToList();
        }

        public static string[] GetXElementAttributeStrArray(this XElement xml, string attr, string defValue = "", char separator = '|')
        {
            string s = Attr(xml, attr) ?? defValue;
            return string.IsNullOrEmpty(s) ? new string[0] : s.Split(separator);
        }

        // The attribute attr of the element as ints, split at '*', ',' or '|': "2*3" gives {2,3}, missing gives {}.
        // xmlName names the file in the error for a value that is not a number.
        public static int[] StrToIntGroup(XElement xml, string xmlName, string attr)
        {
            string s = Attr(xml, attr);
            if (string.IsNullOrEmpty(s))
            {
                return new int[0];
            }
            try
            {
                return s.Split(new[] { '*', ',', '|' }, StringSplitOptions.RemoveEmptyEntries).Select(p => int.Parse(p.Trim())).ToArray();
            }
            catch (FormatException)
            {
                NKDebugTool.LogErrorFormat("{0}: {1}=\"{2}\" is not a number list", xmlName, attr, s);
                return new int[0];
            }
        }

        public static float[] GetFloatArray(string str, string separator)
        {
            if (string.IsNullOrEmpty(str))
            {
                return new float[0];
            }
            return SplitTrim(str, separator).Select(p => float.Parse(p, CultureInfo.InvariantCulture)).ToArray();
        }

        public static List<string> GetStringList(string str, string separator)
        {
            return string.IsNullOrEmpty(str) ? new List<string>() : str.Split(new[] { separator }, StringSplitOptions.None).ToList();
        }

        private static IEnumerable<string> SplitTrim(string s, string separator)
        {
            return s.Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()).Where(p => p.Length > 0);
        }

        #endregion

        #region System parameters

        public static string GetSystemParamByName(string name)
        {
            NodeSystemParams node;
            return DataTableManager.Get<ConfigSystemParams>().Dict.TryGetValue(name, out node) ? node.Value : null;
        }

        public static long GetSystemParamIntByName(string name)
        {
            string value = GetSystemParamByName(name);
            return string.IsNullOrEmpty(value) ? -1 : long.Parse(value);
        }

        public static int[] GetSystemParamIntArrayByName(string name, char separator = ',')
        {
            return NKConvert.String2IntArray(GetSystemParamByName(name), separator) ?? new int[0];
        }

        #endregion

        #region Time

        public static DateTime GetCorrectDateTime()
        {
            return TimeManager.GetCorrectDateTime();
        }

        public static long GetCorrectLocalTime()
        {
            return TimeManager.GetCorrectLocalTime();
        }

        public static long GetCorrectLocalTimeTick()
        {
            return TimeManager.GetCorrectLocalTimeTick();
        }

        // The clock cool-downs run on: server time, so a faster local clock gains nothing.
        public static long GetFangZhiJiaSuTime()
        {
            return TimeManager.GetCorrectLocalTime();
        }

        public static long DateTimeTicks(string dateTime)
        {
            return DateTime.Parse(dateTime, CultureInfo.InvariantCulture).Ticks;
        }

        #endregion

        #region Role

        public static bool IsRoleExist()
        {
            return Data != null && Data.roleData != null;
        }

        public static bool IsAutoFighting()
        {
            return Data.AutoFightData != null && Data.AutoFightData.Fighting;
        }

        // The level counted with rebirths (each is worth 100 levels); -1 takes the player's own.
        public static int GetUnionLevel(int changeLifeCount = -1, int level = -1)
        {
            if (IsRoleExist())
            {
                changeLifeCount = changeLifeCount < 0 ? Data.roleData.ChangeLifeCount : changeLifeCount;
                level = level < 0 ? Data.roleData.Level : level;
            }
            return Math.Max(0, changeLifeCount) * 100 + Math.Max(0, level);
        }

        public static int GetChengJiuLevel(int roleId)
        {
            RoleData role = RoleById(roleId);
            return role == null ? 0 : role.ChengJiuLevel;
        }

        // Occupations past the first three are their advanced forms: 3 is 0 again, 4 is 1, ...
        public static int CalcOriginalOccupationID(int occupation)
        {
            return occupation < 0 ? occupation : occupation % 3;
        }

        // The role data of roleId: 0 or the player's own id gives the player's.
        private static RoleData RoleById(int roleId)
        {
            if (roleId == 0 || (IsRoleExist() && roleId == Data.roleData.RoleID))
            {
                return Data.roleData;
            }
            RoleData role;
            Data.OtherRoles.TryGetValue(roleId, out role);
            return role;
        }

        // The transfiguration the role is in, or 0.
        public static int GetTransfigrationId(int roleId = 0, RoleData roleData = null)
        {
            RoleData role = roleData ?? RoleById(roleId);
            return role == null || role.Transfiguration == null ? 0 : role.Transfiguration.ID;
        }

        // The stand (or run) pose that fits the mount: each mount model id has one of the poses.
        public static Animation_Type GetMountActionWithRoleId(int roleId, bool stand, int mountId = -1)
        {
            if (mountId < 0 && !DicRoleIdMountId.TryGetValue(roleId, out mountId))
            {
                mountId = 0;
            }
            Animation_Type[] stands = { Animation_Type.AT_Stand_A, Animation_Type.AT_Stand_A1, Animation_Type.AT_Stand_B, Animation_Type.AT_Stand_D, Animation_Type.AT_Stand_E, Animation_Type.AT_Stand_F, Animation_Type.AT_Stand_H, Animation_Type.AT_Stand_I };
            Animation_Type[] runs = { Animation_Type.AT_Run_A, Animation_Type.AT_Run_A1, Animation_Type.AT_Run_B, Animation_Type.AT_Run_D, Animation_Type.AT_Run_E, Animation_Type.AT_Run_F, Animation_Type.AT_Run_H, Animation_Type.AT_Run_I };
            int pose = Math.Max(mountId - 1, 0) % stands.Length;
            return stand ? stands[pose] : runs[pose];
        }

        public static Animation_Type GetMountActionWithRoleId(GameObject actor, bool stand)
        {
            RoleInfo role = DictionaryExtension.FindValue(WorldSystem.Instance.Roles, r => r.GameObj == actor);
            return GetMountActionWithRoleId(role == null ? 0 : role.RoleData.RoleID, stand);
        }

        // Role data with the fields a role sprite needs, built from the short form.
        public static RoleData ClientDataToRoleDataMini(RoleDataMini mini)
        {
            return new RoleData
            {
                RoleID = mini.RoleID,
                RoleSex = mini.RoleSex,
                Occupation = mini.Occupation,
                GoodsDataList = mini.GoodsDataList,
                DressList = mini.DressList,
                DressShowList = mini.DressShowList,
                IsKeyGoods = mini.IsKeyGoods,
            };
        }

        // Whether the player's position is within distance (world units) of pos; by default the 2 units at which a walk
        // to an NPC ends (AutoFindRoad's 2000), so the NPC's answer finds the player there.
        public static bool GetTargetDistance(Vector3 pos, float distance = 2f)
        {
            if (WorldSystem.Instance == null || WorldSystem.Instance.PlayerSelf == null)
            {
                return false;
            }
            Vector3 self = WorldSystem.Instance.PlayerSelf.Pos;
            return new Vector2(self.x - pos.x, self.z - pos.z).magnitude <= distance;
        }

        // Clears the globals of a session; with clearLogin the login state goes too.
        public static void ResetGlobalData(bool clearLogin = true)
        {
            Data.ResetData();
            m_IsChangingMap = false;
            InNpcDialog = false;
            PKID = -1;
            DicRoleIdMountId.Clear();
            HasGotSoloReward.Clear();
            soloAwardOpenDataList.Clear();
            soloAwardList.Clear();
            if (clearLogin)
            {
                loginVerifyState = 0;
                Data.PlayGame = false;
            }
        }

        #endregion

        #region Maps

        // The Map elements of Config/Settings.xml by Code.
        private static XElement MapNode(int mapCode)
        {
            if (mapNodes == null)
            {
                mapNodes = new Dictionary<int, XElement>();
                foreach (XElement map in GetXElementList(GetXElement(GetGameResXml("Config/Settings.xml"), "Maps"), "Map"))
                {
                    mapNodes[GetXElementAttributeInt(map, "Code")] = map;
                }
            }
            if (mapCode == -1 && IsRoleExist())
            {
                mapCode = Data.roleData.MapCode;
            }
            XElement node;
            mapNodes.TryGetValue(mapCode, out node);
            return node;
        }

        // The scene class of a map (-1: the player's map), from its SceneUIClass attribute.
        public static SceneUIClasses GetMapSceneUIClass(int mapCode = -1)
        {
            return (SceneUIClasses)Math.Max(0, GetXElementAttributeInt(MapNode(mapCode), "SceneUIClass", 0));
        }

        public static MapType GetMapType(int mapCode)
        {
            return GetMapSceneUIClass(mapCode) == SceneUIClasses.MainCity ? MapType.City : MapType.NORMAL;
        }

        // Only the open world can be reached by ordinary travel; copies and special scenes cannot.
        public static bool CanTransNewMapScene(int mapCode)
        {
            SceneUIClasses kind = GetMapSceneUIClass(mapCode);
            return kind == SceneUIClasses.Normal || kind == SceneUIClasses.MainCity || kind == SceneUIClasses.MainMap;
        }

        public static string GetMapNameByCode(int mapCode)
        {
            return GetXElementAttributeStr(MapNode(mapCode), "Name", string.Empty);
        }

        public static int GetMapPicCodeByCode(int mapCode)
        {
            return GetXElementAttributeInt(MapNode(mapCode), "PicCode", mapCode);
        }

        // The scene bundle name of the map, its ResName or else its code.
        public static string GetMap3DResNameByCode(int mapCode)
        {
            string res = GetXElementAttributeStr(MapNode(mapCode), "ResName", string.Empty);
            return string.IsNullOrEmpty(res) ? mapCode.ToString() : res;
        }

        public static string GetMapMusicFileByCode(int mapCode, bool fight = false)
        {
            return GetXElementAttributeStr(MapNode(mapCode), "Music", string.Empty);
        }

        public static void GetMapMinLevelAndZhuanSheng(int mapCode, out int level, out int zhuanSheng)
        {
            XElement node = MapNode(mapCode);
            level = Math.Max(0, GetXElementAttributeInt(node, "Level", 0));
            zhuanSheng = Math.Max(0, GetXElementAttributeInt(node, "ZhuanSheng", 0));
        }

        // An attribute of a map's Settings.xml entry, for the map helpers of GlobalMethod.
        internal static int GetMapAttributeInt(int mapCode, string attr, int defValue)
        {
            return GetXElementAttributeInt(MapNode(mapCode), attr, defValue);
        }

        // The URL of a downloadable resource: the downloaded copy when there is one, else the packaged one.
        public static string WebPath(string path)
        {
            string local = GamePathUtility.GetPersistentPath(path, false);
            return File.Exists(local) ? "file://" + local : GamePathUtility.GetWWWPath(GamePathUtility.FileSteamingAssetsPath(path));
        }

        // A teleport from its teleports.xml element (Key, X, Y, Radius, To, ToX, ToY, ToDirection).
        public static GameTeleportObj GetTeleport(XElement item, int type)
        {
            return new GameTeleportObj
            {
                Key = GetXElementAttributeInt(item, "Key"),
                X = GetXElementAttributeInt(item, "X", 0),
                Y = GetXElementAttributeInt(item, "Y", 0),
                Radius = GetXElementAttributeInt(item, "Radius", 1000),
                To = GetXElementAttributeInt(item, "To"),
                ToX = GetXElementAttributeInt(item, "ToX", 0),
                ToY = GetXElementAttributeInt(item, "ToY", 0),
                ToDirection = GetXElementAttributeDouble(item, "ToDirection", 0),
            };
        }

        public static IGameObject FindSprite(string name)
        {
            return GameObjectManager.FindSprite(name);
        }

        // The sprite whose running move (its path) is wanted, by the sprite's name; null when none.
        public static GameObject FindStoryboard(string name)
        {
            return string.IsNullOrEmpty(name) ? null : GameObject.Find(name);
        }

        // How many moves there are to stop for the sprite (the caller stops its agent).
        public static int StopStoryboard(string name)
        {
            return FindStoryboard(name) != null ? 1 : 0;
        }

        public static void enbaleMainCamera(bool enable)
        {
            if (MainCamera != null)
            {
                MainCamera.enabled = enable;
            }
        }

        #endregion

        #region Goods

        private static List<GoodsData> Bag
        {
            get { return IsRoleExist() && Data.roleData.GoodsDataList != null ? Data.roleData.GoodsDataList : new List<GoodsData>(); }
        }

        // The good with this database id in list (the bag when null), at site (-1: any).
        public static GoodsData GetGoodsDataByDbID(long dbId, List<GoodsData> list = null, int site = -1)
        {
            return (list ?? Bag).Find(g => g.Id == dbId && (site < 0 || g.Site == site));
        }

        // In the bag itself (not worn).
        public static GoodsData GetGoodsDataInPackByDbID(long dbId)
        {
            return Bag.Find(g => g.Id == dbId && g.Using <= 0);
        }

        public static GoodsData GetGoodsDataByID(int goodsId)
        {
            return Bag.Find(g => g.GoodsID == goodsId && g.GCount > 0);
        }

        // The first bound one of goodsId, else any.
        public static GoodsData GetGoodsDataFristBindingGoodsByID(int goodsId)
        {
            return Bag.Find(g => g.GoodsID == goodsId && g.GCount > 0 && g.Binding > 0) ?? GetGoodsDataByID(goodsId);
        }

        // How many of goodsId the player carries in the bag (worn items excluded).
        public static int GetTotalGoodsCountByID(int goodsId)
        {
            int count = 0;
            foreach (GoodsData g in Bag)
            {
                if (g.GoodsID == goodsId && g.Using <= 0)
                {
                    count += g.GCount;
                }
            }
            return count;
        }

        public static void RemoveGoodsData(GoodsData goods)
        {
            Bag.Remove(goods);
        }

        // Replaces the held copies of the given goods (same Id) by the new data.
        public static void AlterGoodsDataByDbID(List<GoodsData> dataList)
        {
            List<GoodsData> bag = Bag;
            foreach (GoodsData data in dataList)
            {
                int i = bag.FindIndex(g => g.Id == data.Id);
                if (i >= 0)
                {
                    bag[i] = data;
                }
            }
        }

        // A one-piece goods record of goodsId, not held by anyone, for tips and icons.
        public static GoodsData GetDummyGoodsData(int goodsId)
        {
            return GetDummyGoodsDataMu(goodsId, 0, 0, 0, 0, 0, 1);
        }

        // A goods record built from the fields of an award line (not held by anyone).
        public static GoodsData GetDummyGoodsDataMu(int goodsId, int forgeLevel = 0, int appendPropLev = 0, int excellenceInfo = 0, int lucky = 0,
            int binding = 0, int gCount = 1, int changeLifeLev = 0, string props = null, string startTime = "1900-01-01 12:00:00",
            string endTime = "1900-01-01 12:00:00", long strong = 0)
        {
            return new GoodsData
            {
                Id = -1,
                GoodsID = goodsId,
                GCount = gCount,
                Forge_level = forgeLevel,
                AppendPropLev = appendPropLev,
                ExcellenceInfo = excellenceInfo,
                Lucky = lucky,
                Binding = binding,
                ChangeLifeLevForEquip = changeLifeLev,
                Props = props,
                Starttime = DateTimeTicks(startTime),
                Endtime = DateTimeTicks(endTime),
                Strong = (int)strong,
            };
        }

        public static string GetGoodsNameByID(int goodsId, bool withColor = false)
        {
            if (withColor)
            {
                return GlobalMethod.GetGoodsNameByID(goodsId, true);
            }
            GoodNode node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsId);
            return node == null ? string.Empty : GetLang(node.Title);
        }

        public static int GetCategoriyByGoodsID(int goodsId)
        {
            GoodNode node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsId);
            return node == null ? -1 : node.Categoriy;
        }

        // The number of excellence attributes: the set bits of the flags.
        public static int GetZhuoyueAttributeCount(int excellenceInfo)
        {
            int count = 0;
            for (uint bits = (uint)excellenceInfo; bits != 0; bits &= bits - 1)
            {
                count++;
            }
            return count;
        }

        #endregion

        #region Clothes

        private static List<GoodsData> Dresses
        {
            get
            {
                if (!IsRoleExist())
                {
                    return new List<GoodsData>();
                }
                if (Data.roleData.DressList == null)
                {
                    Data.roleData.DressList = new List<GoodsData>();
                }
                return Data.roleData.DressList;
            }
        }

        public static GoodsData GetClothesDataByDbID(long dbId, out GoodsData data)
        {
            data = Dresses.Find(g => g.Id == dbId);
            return data;
        }

        public static void AddClothesData(GoodsData goods)
        {
            if (!Dresses.Contains(goods))
            {
                Dresses.Add(goods);
            }
        }

        public static void RemoveClothesData(GoodsData goods)
        {
            Dresses.Remove(goods);
        }

        // The dress goods still in the bag (not yet moved to the wardrobe).
        public static List<GoodsData> GetAllDressInBag()
        {
            ConfigGoods config = DataTableManager.Get<ConfigGoods>();
            return Bag.FindAll(g => IsDressCategory(config, GetCategoriyByGoodsID(g.GoodsID)));
        }

        private static bool IsDressCategory(ConfigGoods config, int category)
        {
            return category == config.DRESS_HEAD_CATEGORY || category == config.DRESS_BODY_CATEGORY || category == config.DRESS_WEAPON_CATEGORY;
        }

        // The wardrobe dresses whose time has run out (only those with a time limit).
        public static List<GoodsData> GetAllOutTimeDress(bool onlyTimed)
        {
            long now = GetCorrectLocalTimeTick() / 1000;
            return Dresses.FindAll(g => (!onlyTimed || g.dressEndTime > 0) && g.dressEndTime <= now);
        }

        // Whether a dress of the category is worn.
        public static bool GetUseCategoryClothe(int category)
        {
            return Dresses.Exists(g => g.Using > 0 && GetCategoriyByGoodsID(g.GoodsID) == category);
        }

        // Whether the player shows the dress part (category) rather than the equipment under it.
        public static bool GetClothePartIsOpen(int category)
        {
            return IsRoleExist() && Data.roleData.DressShowList != null && Data.roleData.DressShowList.Contains(category);
        }

        // The clothes worn and shown: worn dresses whose part is open.
        public static List<ClothesNode> GetOpenClothesByGoodsData(List<GoodsData> dressList, List<int> dressShowList)
        {
            List<ClothesNode> result = new List<ClothesNode>();
            if (dressList == null)
            {
                return result;
            }
            foreach (GoodsData g in dressList)
            {
                int category = GetCategoriyByGoodsID(g.GoodsID);
                if (g.Using > 0 && (dressShowList == null || dressShowList.Contains(category)))
                {
                    ClothesNode node;
                    if (DataTableManager.Get<ConfigClothes>().ClothesXmlNodeDictByGoogsID.TryGetValue(g.GoodsID, out node))
                    {
                        result.Add(node);
                    }
                }
            }
            return result;
        }

        // The resource of a dress for an occupation and sex; resName may hold {0} (occupation) and {1} (sex).
        public static string GetClothesByOccAndGender(int occupation, int sex, string resName)
        {
            return string.Format(resName, CalcOriginalOccupationID(occupation), sex);
        }

        public static string GetClothesWeaponByOccAndGender(int occupation, int sex, string resName)
        {
            return GetClothesByOccAndGender(occupation, sex, resName);
        }

        // The default head and chest of an occupation and sex (sex 0: male).
        public static string[] GetNakePartsList(int occupation, int sex)
        {
            PlayerNode node = DataTableManager.Get<ConfigPlayer>().GetPlayerXmlNodeByOccupation(occupation);
            if (node == null)
            {
                return null;
            }
            return sex == 0 ? new[] { node.MaleHead, node.MaleChest } : new[] { node.FemaleHead, node.FemaleChest };
        }

        public static string[] GetWeapoonsList(int occupation)
        {
            PlayerNode node = DataTableManager.Get<ConfigPlayer>().GetPlayerXmlNodeByOccupation(occupation);
            return node == null || string.IsNullOrEmpty(node.DefaultWeapoon) ? null : node.DefaultWeapoon.Split('|');
        }

        #endregion

        #region Forge

        public class EquipForgeInfo
        {
            public int ForgeLevel;
            public float ForgeTotal;
            public int MinTotal;
            public int MaxTotal;
            public int Starlevel1;
            public float Starlevel2;
        }

        // The forge table rows of the good's equip type up to its forge level.
        private static List<EquipForgeConfig> ForgeRows(GoodsData good)
        {
            List<EquipForgeConfig> rows;
            if (!DataTableManager.Get<ConfigForgeLevel>().EquipForgeConfigs.TryGetValue(GetGoodsForgeCate(good), out rows))
            {
                return new List<EquipForgeConfig>();
            }
            return rows.FindAll(r => r.Level <= good.Forge_level);
        }

        // The forge state of an equipment: its rolled bonus (sum of ForgeProps), the range the
        // table allows at its level, and the stars (one per level, the fraction being how close the
        // bonus is to the best roll).
        public static EquipForgeInfo CalEquipForgeInfo(GoodsData good)
        {
            EquipForgeInfo info = new EquipForgeInfo { ForgeLevel = good.Forge_level, Starlevel1 = CalEquipForgeStarLevel1(good.Forge_level) };
            if (good.ForgeProps != null)
            {
                info.ForgeTotal = good.ForgeProps.Sum();
            }
            foreach (EquipForgeConfig row in ForgeRows(good))
            {
                info.MinTotal += row.MinAddPercent;
                info.MaxTotal += row.MaxAddPercent;
            }
            if (info.MaxTotal > info.MinTotal)
            {
                info.Starlevel2 = Mathf.Clamp01((info.ForgeTotal - info.MinTotal) / (info.MaxTotal - info.MinTotal));
            }
            return info;
        }

        public static int CalEquipForgeStarLevel1(int forgeLevel)
        {
            return Math.Max(0, forgeLevel);
        }

        // The forge table's equip type of a good: its goods category.
        public static int GetGoodsForgeCate(GoodsData good)
        {
            return GetCategoriyByGoodsID(good.GoodsID);
        }

        // The append (zhuijia) levels are those of the ZhuiJiaLevelAddAttackRates parameter, one rate a level.
        public static int GetMaxZhuijiaLevelByGoodsData(GoodsData good)
        {
            string rates = GetSystemParamByName("ZhuiJiaLevelAddAttackRates");
            return string.IsNullOrEmpty(rates) ? 0 : rates.Split(',').Length;
        }

        // The next append level's cost from a per-level list parameter.
        private static int ZhuijiaParam(string name, GoodsData good)
        {
            int[] values = GetSystemParamIntArrayByName(name);
            return values.Length == 0 ? 0 : values[Mathf.Clamp(good.AppendPropLev, 0, values.Length - 1)];
        }

        public static int GetZhuijiaForgeLevelNeedMoney(GoodsData good)
        {
            return ZhuijiaParam("ZhuiJiaNeedMoney", good);
        }

        public static int GetZhuiJiaGoodsID(GoodsData good)
        {
            return ZhuijiaParam("ZhuiJiaGoodsID", good);
        }

        public static int GetZhuiJiaGoodsIDNums(GoodsData good)
        {
            return ZhuijiaParam("ZhuiJiaGoodsNum", good);
        }

        // The silver still needed once the bound money (Money1) has paid what it can.
        public static int RecalcNeedYinLiang(int needMoney)
        {
            return IsRoleExist() ? Math.Max(0, needMoney - (int)Data.roleData.Money1) : needMoney;
        }

        // The suit level reached by the worn equipment: the highest suit (ForgeSuit ID 1, 2, ...)
        // whose EquipCount pieces have its ForgeLevel, the pieces still missing for the next one,
        // and the reached suit's effect; -1 when none is reached.
        public static int GetCurrentTaoZhuangIndex(out int nextNotAchieveCount, out string effName, Dictionary<long, GoodsData> usingGoods, bool self, int occupation)
        {
            Dictionary<int, ForgeSuitNode> suits = DataTableManager.Get<ConfigForgeSuit>().ForgeSuitXmlDic;
            int index = 0;
            nextNotAchieveCount = 0;
            effName = string.Empty;
            ForgeSuitNode node;
            while (suits.TryGetValue(index + 1, out node))
            {
                int count = usingGoods.Values.Count(g => IsCalcTaoZhuangProps(g) && g.Forge_level >= node.ForgeLevel);
                if (count < node.EquipCount)
                {
                    nextNotAchieveCount = node.EquipCount - count;
                    break;
                }
                index++;
                effName = node.SetEffects;
            }
            if (index == 0)
            {
                index = -1;
            }
            if (self)
            {
                CurrentRoleTaoZhuangIndex = index;
                CurrentRoleTaoZhuangEffName = effName;
            }
            return index;
        }

        // Only worn equipment (not magic weapons or dresses) counts for suits.
        public static bool IsCalcTaoZhuangProps(GoodsData good)
        {
            return good != null && good.Using > 0 && good.Forge_level > 0 && !IsDressCategory(DataTableManager.Get<ConfigGoods>(), GetCategoriyByGoodsID(good.GoodsID));
        }

        #endregion

        #region Effects

        // Plays effect effectId on obj (a GameObject or a role info) for lifeTime seconds (-1: until removed).
        public static GameObject AddEffectToRole(object obj, int effectId, float lifeTime, bool once = false, bool follow = true,
            bool replaceShader = true, string ownerName = "EffectSingle", bool fromCache = false)
        {
            GameObject target = obj as GameObject;
            if (target == null && obj is NKCharacterInfo)
            {
                target = ((NKCharacterInfo)obj).GameObj;
            }
            if (target == null)
            {
                return null;
            }
            if (once && target.transform.Find("effectObj_" + effectId) != null)
            {
                return null;
            }
            GameObject effect = GameUtility.GetEmptyLoader("effectObj_" + effectId, StringUtils.substitute("specialeffect/{0}.unity3d", effectId),
                replaceShader, lifeTime > 0, null, ownerName, -1, null, target.layer);
            effect.name = "effectObj_" + effectId;
            GameUtility.AddChild(follow ? target : target.transform.parent != null ? target.transform.parent.gameObject : target, effect);
            if (!follow)
            {
                effect.transform.position = target.transform.position;
            }
            if (lifeTime > 0)
            {
                UnityEngine.Object.Destroy(effect, lifeTime);
            }
            return effect;
        }

        public static GameObject AddEffectToMonstePos(GameObject monster, int effectId, float lifeTime)
        {
            return AddEffectToRole(monster, effectId, lifeTime, false, false);
        }

        // Hangs an effect on the child named nodeName of obj.
        public static GameObject AddSpecialGameObjects(GameObject obj, string nodeName, string effect, int layer, float scale, float lifeTime)
        {
            GameObject node = GameUtility.FindGameObjectByName(obj, nodeName) ?? obj;
            GameObject go = ABLoaderManager.Instance.AddLoader(effect, StringUtils.substitute("specialeffect/{0}.unity3d", effect), true, false, null, null, -1, null, layer, 1f, true, false, scale);
            GameUtility.AddChild(node, go);
            go.transform.localScale = Vector3.one * scale;
            if (lifeTime > 0)
            {
                UnityEngine.Object.Destroy(go, lifeTime);
            }
            return go;
        }

        // The strengthen glow effects carry this prefix.
        public static bool IsStrongEffect(string name)
        {
            return name != null && name.StartsWith("StrongEffect_", StringComparison.Ordinal);
        }

        // Puts the glow of the highest forge level among the worn equipment on a role model.
        public static void AddStrongEffect2Role(int roleId, GameObject role, List<GoodsData> goods, int occupation, bool clearOld)
        {
            if (role == null)
            {
                return;
            }
            if (clearOld)
            {
                ClearRoleEff(role.transform, true, false);
            }
            int level = goods == null ? 0 : goods.Where(g => g.Using > 0).Select(g => g.Forge_level).DefaultIfEmpty(0).Max();
            if (level <= 0)
            {
                return;
            }
            GameObject effect = GameUtility.GetEmptyLoader("StrongEffect_" + level, StringUtils.substitute("specialeffect/strong_{0}_{1}.unity3d", CalcOriginalOccupationID(occupation), level),
                true, false, null, "StrongEffect", -1, null, role.layer);
            effect.name = "StrongEffect_" + level;
            GameUtility.AddChild(role, effect);
        }

        // Removes the effects hung on a role model: the glow ones (strong) and/or the others (effects).
        public static void ClearRoleEff(Transform role, bool strong = true, bool effects = true)
        {
            if (role == null)
            {
                return;
            }
            foreach (Transform child in role.Cast<Transform>().ToList())
            {
                bool isStrong = IsStrongEffect(child.name);
                if ((isStrong && strong) || (!isStrong && effects && child.name.StartsWith("effectObj_", StringComparison.Ordinal)))
                {
                    UnityEngine.Object.Destroy(child.gameObject);
                }
            }
        }

        // The same for the role resource at bundle path (loaded through NKAssetBundleLoadMgr).
        public static void PlayerGameObjectResAnalyze(string path, GameObject skeleton)
        {
            GameObject part = NKAssetBundleLoadMgr.Instance.GetObject(path, true) as GameObject;
            PlayerGameObjectResAnalyze(part == null ? null : UnityEngine.Object.Instantiate(part), skeleton);
        }

        // Moves the parts of a loaded role resource under the skeleton nodes of the same names.
        public static void PlayerGameObjectResAnalyze(GameObject part, GameObject skeleton)
        {
            if (part == null || skeleton == null)
            {
                return;
            }
            foreach (string name in GameUtility.FindGameObjectFirstChildName(part))
            {
                GameObject to = GameUtility.FindGameObjectByName(skeleton, name);
                GameObject from = GameUtility.FindGameObjectByName(part, name);
                if (to != null && from != null && from != part)
                {
                    GameUtility.AddChild(to, from, false);
                }
            }
        }

        // Destroys a scene object; ignoreLimit also removes one that is still in use.
        public static void RemoveObject(GameObject obj, bool ignoreLimit = false)
        {
            if (obj != null)
            {
                UnityEngine.Object.Destroy(obj);
            }
        }

        public static void RemoveObject(IGameObject obj, bool ignoreLimit = false)
        {
            RemoveObject(obj == null ? null : obj.The3DGameObject, ignoreLimit);
        }

        private static readonly List<GameObject> sealedHidden = new List<GameObject>();

        // Enters a sealed area (a scene played alone): the other roles, the NPCs and the pets are
        // hidden as asked, the player and their own pet stay.
        public static void HideInSealedArea(bool hideRoles, bool hideNpcs, bool hidePets)
        {
            WorldSystem world = WorldSystem.Instance;
            List<GameObject> hide = new List<GameObject>();
            if (hideRoles)
            {
                hide.AddRange(world.Roles.Values.Where(r => r != world.PlayerSelf).Select(r => r.GameObj));
            }
            if (hideNpcs)
            {
                hide.AddRange(world.Npcs.Values.Select(n => n.GameObj));
            }
            if (hidePets)
            {
                hide.AddRange(world.RolePets.Values.Where(p => p != world.PetSelf).Select(p => p.GameObj));
            }
            foreach (GameObject go in hide)
            {
                if (go != null && go.activeSelf)
                {
                    go.SetActive(false);
                    sealedHidden.Add(go);
                }
            }
        }

        public static void QuitSealedArea()
        {
            foreach (GameObject go in sealedHidden)
            {
                if (go != null)
                {
                    go.SetActive(true);
                }
            }
            sealedHidden.Clear();
        }

        #endregion

        #region Skills

        // The skill slots auto-fight tries, in order; -1 is the transfigured page. The normal
        // attack comes last when withAttack is set.
        public static List<SkillCategory> GetCategoryListByEquipPage(int page, bool withAttack)
        {
            List<SkillCategory> list = new List<SkillCategory> { SkillCategory.kSkillA, SkillCategory.kSkillB, SkillCategory.kSkillC, SkillCategory.kSkillD, SkillCategory.kSkillE, SkillCategory.kSkillF };
            if (page < 0)
            {
                list.Add(SkillCategory.kEx);
            }
            if (withAttack)
            {
                list.Add(SkillCategory.kAttack);
            }
            return list;
        }

        public static bool HasSkillByCategory(SkillCategory category)
        {
            RoleInfo self = WorldSystem.Instance.PlayerSelf;
            return self != null && self.SkillController != null && self.SkillController.GetHead(category) != null;
        }

        #endregion

        #region Auto fight

        // The pick-up choices as bits: white, green, blue, purple, red, potions, gems, others.
        public static int getAutoFightCollectFlag(GameAutoFightData data)
        {
            bool[] flags = { data.Color_Bai, data.Color_Lv, data.Color_Lan, data.Color_Zi, data.Color_Red, data.YaoPin, data.BaoShi, data.QiTaDaoJu };
            int result = 0;
            for (int i = 0; i < flags.Length; i++)
            {
                if (flags[i])
                {
                    result |= 1 << i;
                }
            }
            return result;
        }

        public static void setAutoFightCollectFlag(GameAutoFightData data, int flags)
        {
            data.AutoPickThingFlags = flags;
            data.Color_Bai = (flags & 1) != 0;
            data.Color_Lv = (flags & 2) != 0;
            data.Color_Lan = (flags & 4) != 0;
            data.Color_Zi = (flags & 8) != 0;
            data.Color_Red = (flags & 16) != 0;
            data.YaoPin = (flags & 32) != 0;
            data.BaoShi = (flags & 64) != 0;
            data.QiTaDaoJu = (flags & 128) != 0;
        }

        private static string AutoFightKey { get { return "AutoFight_" + Data.RoleID; } }

        // Kept per role: "radius|pickFlags|lifePercent|magicPercent|dontAttackBoss".
        public static void SaveAutoFightSettings()
        {
            GameAutoFightData d = Data.AutoFightData;
            d.AutoPickThingFlags = getAutoFightCollectFlag(d);
            PlayerPrefs.SetString(AutoFightKey, string.Join("|", d.FightRadius, d.AutoPickThingFlags, d.LifeLessThanX, d.MagicLessThanX, d.DontAttackBigBoss ? 1 : 0));
            PlayerPrefs.Save();
        }

        public static void LoadAutoFightSettings()
        {
            string[] v = PlayerPrefs.GetString(AutoFightKey, string.Empty).Split('|');
            GameAutoFightData d = Data.AutoFightData;
            if (v.Length == 5)
            {
                d.FightRadius = int.Parse(v[0]);
                d.LifeLessThanX = int.Parse(v[2]);
                d.MagicLessThanX = int.Parse(v[3]);
                d.DontAttackBigBoss = v[4] == "1";
                setAutoFightCollectFlag(d, int.Parse(v[1]));
            }
        }

        #endregion

        #region Red packets

        private static List<RedPacketBase> RedList(int mainTypes)
        {
            if (mainTypes == 1)
            {
                return Data.RedWorld ?? (Data.RedWorld = new List<RedPacketBase>());
            }
            return Data.RedSociety ?? (Data.RedSociety = new List<RedPacketBase>());
        }

        // A list refresh; sign 0 keeps the packets already held.
        public static void AddRedPacket(RedPacket packet)
        {
            List<RedPacketBase> list = RedList(packet.mainTypes);
            if (packet.sign != 0)
            {
                list.Clear();
            }
            foreach (RedPacketBase red in packet.red)
            {
                AddRedPacket(list, red, packet.mainTypes);
            }
        }

        // Adds red to list, replacing the packet with the same dbID.
        public static void AddRedPacket(List<RedPacketBase> list, RedPacketBase red, int mainTypes)
        {
            int i = list.FindIndex(r => r.dbID == red.dbID);
            if (i >= 0)
            {
                list[i] = red;
            }
            else
            {
                list.Add(red);
            }
        }

        // Packets that can still be grabbed (state 1) first, newest first within a state.
        public static void SortPacket(int mainTypes)
        {
            RedList(mainTypes).Sort((a, b) => a.state != b.state ? a.state.CompareTo(b.state) : b.dbID.CompareTo(a.dbID));
        }

        public static void ChgRedPacketState(int mainTypes, long dbId, int state)
        {
            RedPacketBase red = RedList(mainTypes).Find(r => r.dbID == dbId);
            if (red != null)
            {
                red.state = state;
            }
        }

        public static void RemoveRedPacket(int mainTypes, long dbId)
        {
            RedList(mainTypes).RemoveAll(r => r.dbID == dbId);
        }

        #endregion

        #region Solo awards

        // Keeps the server's open count and day for the award item (one record per DbID).
        public static void UpdateSoloAwardOpenDataList(SoloAwardOpenData data)
        {
            soloAwardOpenDataList.RemoveAll(d => d.DbID == data.DbID);
            soloAwardOpenDataList.Add(data);
        }

        public static void AddSoloAwardToSoloAwardList(SoloAwardData data)
        {
            soloAwardList.RemoveAll(d => d.DbID == data.DbID);
            soloAwardList.Add(data);
        }

        // How many leader awards the player opened.
        public static int GetLeaderOpenSoloAwardTimes()
        {
            return soloAwardOpenDataList.Where(d => d.RoleId == Data.RoleID).Sum(d => d.OpenNum);
        }

        // How many awards the leader gave the player.
        public static int GetTeamMemberToLeaderTimes(int leaderRoleId)
        {
            return soloAwardList.Count(d => d.FromRoleId == leaderRoleId && d.ToRoleId == Data.RoleID);
        }

        #endregion
    }
}
