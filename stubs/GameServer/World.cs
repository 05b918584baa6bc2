// Stand-in for the game server's world: the RoleData a stored role enters with, its map and position taken from the
// client's own data files (data/assetsbundle/config/gameres/Config: Settings.xml's first map, ReliveMap.Xml's point on it).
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
        static int mapCode = -1, posX, posY;

        public static RoleData NewRoleData(Database.Role role)
        {
            FindStart();
            return Filled(new RoleData
            {
                RoleID = role.RoleID,
                RoleName = role.Name,
                RoleSex = role.Sex,
                Occupation = role.Occupation,
                Level = role.Level,
                MapCode = mapCode,
                PosX = posX,
                PosY = posY,
                Money1 = role.Money1,
                YinLiang = role.YinLiang,
                Gold = role.Gold,
                UserMoney = role.UserMoney,
                BagNum = role.BagNum,
                MyWingData = new WingData { WingID = role.WingID },
                GoodsDataList = role.Goods.Select((g, i) => new GoodsData { Id = i + 1, GoodsID = g.GoodsID, GCount = g.Count, BagIndex = i, Using = g.Using }).ToList(),
            }, new HashSet<Type>());
        }

        // The rest empty: each message-typed field left unset gets an empty message (sent as one, so the client reads no null).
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

        static void FindStart()
        {
            if (mapCode >= 0)
            {
                return;
            }
            string config = Path.Combine(DataFolder(), "assetsbundle", "config", "gameres", "Config");
            mapCode = (int)XDocument.Load(Path.Combine(config, "Settings.xml")).Descendants("Map").First().Attribute("Code");
            XElement relive = XDocument.Load(Path.Combine(config, "ReliveMap.Xml")).Descendants("Item").FirstOrDefault(i => (int)i.Attribute("ReliveMapCode") == mapCode);
            if (relive != null)
            {
                posX = (int)relive.Attribute("RelivePosX");
                posY = (int)relive.Attribute("RelivePosY");
            }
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
