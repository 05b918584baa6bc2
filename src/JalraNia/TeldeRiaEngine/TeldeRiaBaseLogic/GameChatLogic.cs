/*
 * All state is static and shared: ParseChatMessage and GetAChat both go through Add, which trims
 * each list and publishes, while ReadChatMessage replays a saved file through Add without
 * publishing. FilePath uses the current RoleID, so ReadChatMessage must run after the role is set
 * and WriteCharMessage before it changes. Emoji data is read lazily on the first use of
 * ChatSymbolDict and cached from then on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Linq;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Network.EventSystem;
using UnityEngine;

namespace JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic
{
    /// <summary>
    /// The chat lines of every channel. A new line goes into MapChatTextList (the "all" list)
    /// and its channel's list, each kept to its last MaxCount lines, then "GetNewChat"/"chat"
    /// and "AddTextChat"/"MainUI_ChatBox" are published. Private lines are also kept per role
    /// (TempChatDic, with the role in the recent contacts tempChatTurn) and saved to a file per
    /// role between sessions.
    /// </summary>
    public static class GameChatLogic
    {
        /// <summary>
        /// One cap covers the all list, every channel list and every per-role private list;
        /// trimming removes from the front, so the oldest lines go first.
        /// </summary>
        public const int MaxCount = 50;
        public const string SymbolFile = "Config/ChatSymbols.xml";

        public static List<ChatTextItem> MapChatTextList = new List<ChatTextItem>();
        public static List<ChatTextItem> WorldChatTextList = new List<ChatTextItem>();
        public static List<ChatTextItem> TeamChatTextList = new List<ChatTextItem>();
        public static List<ChatTextItem> FactionChatTextList = new List<ChatTextItem>();
        public static List<ChatTextItem> PrivateChatTextList = new List<ChatTextItem>();
        public static List<ChatTextItem> SystemChatTextList = new List<ChatTextItem>();
        public static List<ChatTextItem> BattleChatTextList = new List<ChatTextItem>();
        /// <summary>
        /// Keyed by the sender's role id; only private lines from another role with a positive id
        /// land here, so the player's own lines do not.
        /// </summary>
        public static Dictionary<int, List<ChatTextItem>> TempChatDic = new Dictionary<int, List<ChatTextItem>>();
        /// <summary>
        /// Most recent sender comes first, and a role appears at most once because Add removes any
        /// earlier entry before inserting at index 0.
        /// </summary>
        public static List<FriendChatRoleData> tempChatTurn = new List<FriendChatRoleData>();

        private static Dictionary<int, ChatSymbol> chatSymbolDict;

        /// <summary>The emojis by id, read once from Config/ChatSymbols.xml (Item ID/ImageName/ShowName).</summary>
        public static Dictionary<int, ChatSymbol> ChatSymbolDict
        {
            get
            {
                // Built only once; if the XML is missing the dictionary stays empty but non-null,
                // so the file is not read again.
                if (chatSymbolDict == null)
                {
                    chatSymbolDict = new Dictionary<int, ChatSymbol>();
                    XElement xml = GameGlobal.GetGameResXml(SymbolFile);
                    if (xml != null)
                    {
                        foreach (XElement e in xml.Elements("Item"))
                        {
                            ChatSymbol cs = new ChatSymbol { Id = e.GetXElementAttributeInt("ID"), ImageName = e.GetXElementAttributeStr("ImageName"), ShowName = e.GetXElementAttributeStr("ShowName") };
                            // Indexer assignment means a duplicate ID keeps the last Item instead
                            // of throwing.
                            chatSymbolDict[cs.Id] = cs;
                        }
                    }
                }
                return chatSymbolDict;
            }
        }

        /// <summary>Reads the emojis and preloads their sprites.</summary>
        public static void PrepareChatSymbolData()
        {
            // Preloading is skipped when no emojis were read.
            if (ChatSymbolDict.Count > 0)
            {
                LinkImageTextResManager.Instance.PreloadAllEmoj();
            }
        }

        /// <summary>Puts each emoji token of text as its sprite (rich-text quad); big for bubbles.</summary>
        public static string GetEmojiFormatText(string text, bool big = false)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text ?? string.Empty;
            }
            // Each ShowName is replaced everywhere in the text, in the dictionary's enumeration
            // order, so when one ShowName contains another the result depends on which one runs
            // first.
            foreach (ChatSymbol cs in ChatSymbolDict.Values)
            {
                if (!string.IsNullOrEmpty(cs.ShowName) && text.Contains(cs.ShowName))
                {
                    // Example: ImageName smile with big false gives a quad named emoji-smile1 at
                    // size 28; with big true the size is 36.
                    text = text.Replace(cs.ShowName, string.Format("<quad name=emoji-{0}1 size={1} width=1 />", cs.ImageName, big ? 36 : 28));
                }
            }
            return text;
        }

        public static List<ChatTextItem> GetList(ChatTypeIndexes index)
        {
            switch (index)
            {
                case ChatTypeIndexes.World: return WorldChatTextList;
                case ChatTypeIndexes.Team: return TeamChatTextList;
                case ChatTypeIndexes.Faction: return FactionChatTextList;
                case ChatTypeIndexes.Private: return PrivateChatTextList;
                case ChatTypeIndexes.System: return SystemChatTextList;
                case ChatTypeIndexes.Battle: return BattleChatTextList;
                // Any other value has no list, so callers must handle null; Add and
                // ResetChatTextList both do.
                default: return null;
            }
        }

        /// <summary>Adds a line; fromRoleId -1 is the system.</summary>
        public static ChatTextItem ParseChatMessage(int fromRoleId, string fromRoleName, int status, string toRoleName, int chatIndex,
            string textMsg, int chatType, int fromRoleJob, int fromRoleLevel, DateTime time)
        {
            ChatTextItem item = new ChatTextItem
            {
                FromRoleID = fromRoleId, FromRoleName = fromRoleName ?? string.Empty, Status = status, ToRoleName = toRoleName ?? string.Empty,
                ChatIndex = (ChatTypeIndexes)chatIndex, TextMsg = textMsg ?? string.Empty, ChatType = (ChatType)chatType,
                FromRoleJOB = fromRoleJob, FromRoleLevel = fromRoleLevel, Ticks = time.Ticks,
            };
            Add(item, true);
            return item;
        }

        private static void Add(ChatTextItem item, bool publish)
        {
            // Every line goes into the all list, even when its channel has no list of its own.
            MapChatTextList.Add(item);
            ResetChatTextList(MapChatTextList, MaxCount);
            List<ChatTextItem> list = GetList(item.ChatIndex);
            if (list != null)
            {
                list.Add(item);
                ResetChatTextList(list, MaxCount);
            }
            // The greater-than-zero test excludes system lines (-1) and id 0, and the own-id test
            // keeps the player's lines out, so each conversation is keyed by the other role.
            if (item.ChatIndex == ChatTypeIndexes.Private && item.FromRoleID > 0 && item.FromRoleID != GameGlobal.Data.RoleID)
            {
                List<ChatTextItem> lines;
                if (!TempChatDic.TryGetValue(item.FromRoleID, out lines))
                {
                    TempChatDic[item.FromRoleID] = lines = new List<ChatTextItem>();
                }
                lines.Add(item);
                ResetChatTextList(lines, MaxCount);
                tempChatTurn.RemoveAll(r => r.ID == item.FromRoleID);
                tempChatTurn.Insert(0, new FriendChatRoleData { ID = item.FromRoleID, Name = item.FromRoleName, Level = item.FromRoleLevel, Occupation = item.FromRoleJOB, RoleSex = item.RoleSex });
            }
            // ReadChatMessage passes false, so replaying a saved file raises no chat events.
            if (publish)
            {
                LogicEvnetSystem.Publish("GetNewChat", "chat", item.ChatIndex);
                LogicEvnetSystem.Publish("AddTextChat", "MainUI_ChatBox", item);
            }
        }

        public static void AddSystemChatMessage(string text, ChatTypeIndexes index = ChatTypeIndexes.System)
        {
            // -1 as sender marks a system line and keeps it out of TempChatDic; the job is -1 and
            // the time is the local clock.
            ParseChatMessage(-1, string.Empty, 0, string.Empty, (int)index, text, 0, -1, 0, DateTime.Now);
        }

        public static void AddTeamChatMessage(string text)
        {
            AddSystemChatMessage(text, ChatTypeIndexes.Team);
        }

        public static void AddBattleChatMessage(string text)
        {
            AddSystemChatMessage(text, ChatTypeIndexes.Battle);
        }

        /// <summary>Drops the oldest lines so that at most max stay.</summary>
        public static void ResetChatTextList(List<ChatTextItem> list, int max)
        {
            if (list != null && list.Count > max)
            {
                // Example: 53 lines with max 50 removes indexes 0 to 2, the three oldest.
                list.RemoveRange(0, list.Count - max);
            }
        }

        /// <summary>Keeps every list to its last MaxCount lines.</summary>
        public static void CheckAndHandleMessage()
        {
            ResetChatTextList(MapChatTextList, MaxCount);
            // Enum values without a list yield null, which ResetChatTextList ignores; Add already
            // trims on insert, so this matters only after the public lists are changed directly.
            foreach (ChatTypeIndexes index in System.Enum.GetValues(typeof(ChatTypeIndexes)))
            {
                ResetChatTextList(GetList(index), MaxCount);
            }
        }

        /// <summary>A chat line from the server (ChatResData; Time in ms since 1970, 0 for now).</summary>
        public static void GetAChat(NetworkEventArgs e)
        {
            // Any other payload type is ignored.
            ChatResData d = e.protoObj as ChatResData;
            if (d == null)
            {
                return;
            }
            // Example: Time 0 takes the local clock, while Time 1000 is one second after the Unix
            // epoch converted to local time.
            DateTime time = d.Time > 0 ? DateTimeOffset.FromUnixTimeMilliseconds(d.Time).LocalDateTime : DateTime.Now;
            ChatTextItem item = new ChatTextItem
            {
                FromRoleID = d.RoleID, FromRoleName = d.RoleName, Status = d.Status, ToRoleName = d.ToRoleName, ChatIndex = (ChatTypeIndexes)d.ChatIndex,
                TextMsg = d.TextMsg, ChatType = (ChatType)d.ChatType, FromRoleJOB = d.Occupation, FromRoleLevel = d.Level, RoleSex = d.RoleSex, Ticks = time.Ticks,
            };
            // Unlike ParseChatMessage, the server's strings are stored as given, nulls included,
            // and RoleSex is set.
            Add(item, true);
        }

        /// <summary>
        /// A friend chat line. FriendChatData carries no fields in this build, so only the
        /// friend red dot is raised (role 0).
        /// </summary>
        public static void GetFriendAChat(NetworkEventArgs e)
        {
            LogicEvnetSystem.Publish(LogicEventName.EVE_FriecdChatRedPointPush, LogicEventName.GROUP_UI, 0);
        }

        private static string FilePath()
        {
            // One file per role id under the persistent data folder.
            return Path.Combine(Application.persistentDataPath, "ChatMsg_" + GameGlobal.Data.RoleID + ".txt");
        }

        /// <summary>Saves the private lines of the current role, one tab-separated line each.</summary>
        public static void WriteCharMessage()
        {
            // Nothing is written without a positive role id.
            if (GameGlobal.Data == null || GameGlobal.Data.RoleID <= 0)
            {
                return;
            }
            StringBuilder sb = new StringBuilder();
            // Only PrivateChatTextList is saved, and the whole file is replaced on each call.
            foreach (ChatTextItem c in PrivateChatTextList)
            {
                // Eleven fields in a fixed order that ReadChatMessage parses by index; strings are
                // escaped, so an embedded tab or newline cannot split a field or a line.
                sb.AppendLine(string.Join("\t", c.FromRoleID, Esc(c.FromRoleName), c.Status, Esc(c.ToRoleName), (int)c.ChatIndex, Esc(c.TextMsg),
                    (int)c.ChatType, c.FromRoleJOB, c.FromRoleLevel, c.RoleSex, c.Ticks));
            }
            // File errors are logged and swallowed, so a failed save never throws to the caller.
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath()));
                File.WriteAllText(FilePath(), sb.ToString());
            }
            catch (Exception ex)
            {
                NKDebugTool.LogError("WriteCharMessage: " + ex.Message);
            }
        }

        /// <summary>Loads the saved private lines of the current role.</summary>
        public static void ReadChatMessage()
        {
            // Without a file nothing is cleared, so the private lines already in memory stay.
            if (GameGlobal.Data == null || !File.Exists(FilePath()))
            {
                return;
            }
            // Existing private lines are cleared first, so the file's lines replace them instead
            // of doubling them.
            MapChatTextList.RemoveAll(c => c.ChatIndex == ChatTypeIndexes.Private);
            PrivateChatTextList.Clear();
            TempChatDic.Clear();
            tempChatTurn.Clear();
            foreach (string line in File.ReadAllLines(FilePath()))
            {
                string[] f = line.Split('\t');
                // Lines with fewer than 11 fields are skipped; a non-numeric field makes a Parse
                // call throw out of this method, since nothing here catches it.
                if (f.Length < 11)
                {
                    continue;
                }
                // Lines go back through Add, so they are trimmed to MaxCount again and rebuild
                // TempChatDic and tempChatTurn, with the last saved sender ending first in
                // tempChatTurn.
                Add(new ChatTextItem
                {
                    FromRoleID = int.Parse(f[0]), FromRoleName = Unesc(f[1]), Status = int.Parse(f[2]), ToRoleName = Unesc(f[3]),
                    ChatIndex = (ChatTypeIndexes)int.Parse(f[4]), TextMsg = Unesc(f[5]), ChatType = (ChatType)int.Parse(f[6]),
                    FromRoleJOB = int.Parse(f[7]), FromRoleLevel = int.Parse(f[8]), RoleSex = int.Parse(f[9]), Ticks = long.Parse(f[10]),
                }, false);
            }
        }

        private static string Esc(string s)
        {
            // Backslash is escaped first so the backslashes added for tab and newline are not
            // doubled; for example a, tab, b becomes a, backslash, t, b.
            return (s ?? string.Empty).Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
        }

        private static string Unesc(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    // A backslash followed by t or n gives a tab or newline and is followed by any
                    // other character gives that character, so two backslashes yield one; a lone
                    // trailing backslash is kept as it is.
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c);
                }
                else
                {
                    sb.Append(s[i]);
                }
            }
            return sb.ToString();
        }
    }
}
