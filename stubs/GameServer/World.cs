// Stand-in for the game server's world: the RoleData a stored role enters with, its map and position taken from the
// client's own data files (data/assetsbundle/config/gameres/Config: the role's map, else Settings.xml's first, and its
// stored place, else ReliveMap.Xml's point on it), and each map's NPCs from the map's npcs.xml (data/StreamingAssets).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using ProtoBuf;
using TeldeRia.Common.Data;

namespace GameServerStandIn
{
    public static class World
    {
        public static RoleData NewRoleData(Database.Role role)
        {
            int mapCode = MapOf(role), posX = role.PosX, posY = role.PosY;
            if (posX == 0 && posY == 0)
            {
                FindStart(mapCode, ref posX, ref posY);
            }
            // Full life and magic: the role's own, else (a new role) what the data gives its occupation at its level.
            XElement occupation = Occupation(role);
            int life = role.LifeV > 0 ? role.LifeV : (int)occupation.Attribute("LifeV"), magic = role.MagicV > 0 ? role.MagicV : (int)occupation.Attribute("MagicV");
            RoleData data = Filled(new RoleData
            {
                RoleID = role.RoleID,
                RoleName = role.Name,
                RoleSex = role.Sex,
                Occupation = role.Occupation,
                Level = role.Level,
                MapCode = mapCode,
                PosX = posX,
                PosY = posY,
                LifeV = life,
                MaxLifeV = life,
                MagicV = magic,
                MaxMagicV = magic,
                // The role's properties, which the client's maximum life and magic are read from.
                roleProp = new EquipPropsData { MaxHP = life, MaxMP = magic },
                Money1 = role.Money1,
                YinLiang = role.YinLiang,
                Gold = role.Gold,
                UserMoney = role.UserMoney,
                BagNum = role.BagNum,
                GainPetTicks = role.GainPetTicks,
                GainPetID = role.GainPetID,
                // The server's seal stage: the first of the data's (a new server's).
                ServerSealID = (int)XDocument.Load(Path.Combine(Config(), "Player", "BreakLevel.xml")).Descendants("Break").First().Attribute("BreakID"),
                // The role's saved counters (the client reads indexes up to 39), none counted yet.
                RoleCommonUseIntPamams = new List<int>(new int[40]),
                GoodsDataList = role.Goods.Select((g, i) => Filled(new GoodsData { Id = i + 1, GoodsID = g.GoodsID, GCount = g.Count, BagIndex = i, Using = g.Using, Quality = g.Quality }, new HashSet<Type>())).ToList(),
                SkillDataList = role.Skills.Select((s, i) => new SkillData { DbID = i + 1, SkillID = s.SkillID, SkillLevel = s.Level }).ToList(),
                // The skill box's page 1: the seats that hold a skill.
                skillEquipData = new Dictionary<int, SkillEquipData> { { 1, new SkillEquipData { PageData = role.Skills.Where(s => s.Seat > 0).ToDictionary(s => s.Seat, s => new SkillEquipPageDataData { Seat = s.Seat, SkillId = s.SkillID, SearUnlock = 1 }) } } },
                TaskDataList = role.Tasks.Select((t, i) => new TaskData { DbID = i + 1, DoingTaskID = t.TaskID, DoingTaskVal1 = t.Value1, DoingTaskVal2 = t.Value2 }).ToList(),
                PetClientList = role.Pets.Select((p, i) => new PetClientData { DbID = i + 1, PetTemplateID = p.PetTemplateID, PetName = p.Name, Level = p.Level, stage = p.Stage }).ToList(),
                newPlayerGuide = role.Guides.ToList(),
            }, new HashSet<Type>());
            // No one has proposed an engagement to the role (the client reads any apply as one waiting).
            data.EngagedApply = null;
            // The role's wings, none for tier 0 (the client reads a role with no wings as no WingData).
            data.MyWingData = role.WingID > 0 ? new WingData { WingID = role.WingID } : null;
            // The role's shop in the gold market, none unless it has one (the client reads any GoldMarket as a shop opened).
            data.GoldMarket = role.ShopName != null ? new GoldMarketData { ShopName = role.ShopName } : null;
            return data;
        }

        // The rest empty: each message-typed field left unset gets an empty message (sent as one, so the client reads no null),
        // as the role's own fields and each of its goods are.
        static T Filled<T>(T data, HashSet<Type> filling)
        {
            filling.Add(data.GetType());
            foreach (FieldInfo field in data.GetType().GetFields())
            {
                if (field.GetValue(data) == null && !filling.Contains(field.FieldType) && field.FieldType.IsDefined(typeof(ProtoContractAttribute), false) && field.FieldType.GetConstructor(Type.EmptyTypes) != null)
                {
                    field.SetValue(data, Filled(Activator.CreateInstance(field.FieldType), filling));
                }
            }
            filling.Remove(data.GetType());
            return data;
        }

        static string Config()
        {
            return Path.Combine(DataFolder(), "assetsbundle", "config", "gameres", "Config");
        }

        // The map the role stands on: its own, else (a new role) the first of the data files.
        public static int MapOf(Database.Role role)
        {
            return role.MapCode > 0 ? role.MapCode : FirstMap();
        }

        static int FirstMap()
        {
            return (int)XDocument.Load(Path.Combine(Config(), "Settings.xml")).Descendants("Map").First().Attribute("Code");
        }

        // The occupation's row of Player/PlayerOccupation.xml for the role's level: the first whose LevelMax reaches it, else the last.
        static XElement Occupation(Database.Role role)
        {
            List<XElement> rows = XDocument.Load(Path.Combine(Config(), "Player", "PlayerOccupation.xml")).Descendants("Item")
                .Where(i => (int)i.Attribute("Occupation") == role.Occupation).OrderBy(i => (int)i.Attribute("LevelMax")).ToList();
            return rows.FirstOrDefault(i => (int)i.Attribute("LevelMax") >= role.Level) ?? rows.Last();
        }

        // The map's revival point.
        public static void FindStart(int mapCode, ref int posX, ref int posY)
        {
            XElement relive = XDocument.Load(Path.Combine(Config(), "ReliveMap.Xml")).Descendants("Item").FirstOrDefault(i => (int)i.Attribute("ReliveMapCode") == mapCode);
            if (relive != null)
            {
                posX = (int)relive.Attribute("RelivePosX");
                posY = (int)relive.Attribute("RelivePosY");
            }
        }

        // Whether the data files have the map (Settings.xml).
        public static bool HasMap(int mapCode)
        {
            return XDocument.Load(Path.Combine(Config(), "Settings.xml")).Descendants("Map").Any(m => (int)m.Attribute("Code") == mapCode);
        }

        // The NPCs that stand on the map: the rows of its npcs.xml, the file the client reads (its map settings bundle).
        public static List<NPCRole> Npcs(int mapCode)
        {
            return NpcRows(mapCode).Select(n => new NPCRole { NpcID = (int)n.Attribute("Code"), MapCode = mapCode, PosX = (int)n.Attribute("X"), PosY = (int)n.Attribute("Y") }).ToList();
        }

        // A clicked NPC's dialog: its object id, its id and the operations of its row on the map; null for an NPC not on it.
        public static NPCData ClickedNpc(int mapCode, int objectID, int npcID)
        {
            XElement row = NpcRows(mapCode).FirstOrDefault(n => (int)n.Attribute("Code") == npcID);
            return row == null ? null : new NPCData { NPCID = objectID, ExtensionID = npcID, OperationIDs = ((string)row.Attribute("Operations") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList() };
        }

        static IEnumerable<XElement> NpcRows(int mapCode)
        {
            string file = Path.Combine(DataFolder(), "StreamingAssets", "gamesite", "local", "map", mapCode + ".unity3d", "npcs.xml");
            return File.Exists(file) ? XDocument.Load(file).Descendants("NPC") : Enumerable.Empty<XElement>();
        }

        // The repo's data/: the first folder up from the working directory, else from the program's own, that holds it beside src/.
        static string DataFolder()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    if (Directory.Exists(Path.Combine(d.FullName, "data")) && Directory.Exists(Path.Combine(d.FullName, "src")))
                    {
                        return Path.Combine(d.FullName, "data");
                    }
                }
            }
            throw new DirectoryNotFoundException("no data/ folder beside src/ above " + Directory.GetCurrentDirectory());
        }
    }
}
