// Stand-in for the game server's database: accounts and their roles in one plain JSON file, read at the start and
// written whenever an account or a role is made, removed or moved, or finishes a guide. A role's level, money, bag size,
// goods (worn or not), tasks, daily tasks' counts, pets and shop may be edited there by hand.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace GameServerStandIn
{
    public class Database
    {
        public class Goods
        {
            // An item id of the data files (Goods.Xml), how many, whether the role wears it (1), and its quality.
            public int GoodsID { get; set; }
            public int Count { get; set; } = 1;
            public int Using { get; set; }
            public int Quality { get; set; }
        }

        public class Skill
        {
            // A skill of the data files (SkillData.xml's ResID), its level and the skill box seat it stands in (0: none).
            public int SkillID { get; set; }
            public int Level { get; set; } = 1;
            public int Seat { get; set; }
        }

        public class Task
        {
            // A task the role holds (SystemTasks.Xml's ID) and its progress: the counts of its first and second target.
            public int TaskID { get; set; }
            public int Value1 { get; set; }
            public int Value2 { get; set; }
        }

        public class Pet
        {
            // A pet of the data files' pet kinds (Pet/PetType.xml's PetID, at a stage it lists as MaxStage), its name and level.
            public int PetTemplateID { get; set; }
            public string Name { get; set; }
            public int Level { get; set; } = 1;
            public int Stage { get; set; } = 1;
        }

        public class DailyTask
        {
            // A kind of daily task (the client's TaskClasses) and the role's count of the day: its round and the most rounds,
            // the times taken and done, and the day's most.
            public int TaskType { get; set; }
            public int HuanID { get; set; }
            public int MaxHuanNum { get; set; }
            public int RecNum { get; set; }
            public int FinishNum { get; set; }
            public int MaxNum { get; set; }
        }

        public class Role
        {
            public int RoleID { get; set; }
            public string Name { get; set; }
            public int Sex { get; set; }
            public int Occupation { get; set; }
            public int Level { get; set; } = 1;
            // The map the role stands on (0: the first map of the data files' Settings.xml), its life and magic (each full).
            public int MapCode { get; set; }
            // The role's place on that map, where the last map change put it (both 0: the map's revival point).
            public int PosX { get; set; }
            public int PosY { get; set; }
            public int LifeV { get; set; }
            public int MagicV { get; set; }
            public long Money1 { get; set; }
            public long YinLiang { get; set; }
            public int Gold { get; set; }
            public int UserMoney { get; set; }
            // The bag's unlocked cells, and the wings' tier (0: none).
            public int BagNum { get; set; } = 35;
            public int WingID { get; set; }
            // The name of the role's shop in the gold market (none: no shop opened).
            public string ShopName { get; set; }
            // When the first pet's egg hatches (milliseconds since 1970; 0: no egg) and the pet it holds (11500: the first egg's look).
            public long GainPetTicks { get; set; }
            public int GainPetID { get; set; }
            public List<Goods> Goods { get; set; } = new List<Goods>();
            public List<Skill> Skills { get; set; } = new List<Skill>();
            public List<Task> Tasks { get; set; } = new List<Task>();
            public List<Pet> Pets { get; set; } = new List<Pet>();
            // The daily tasks' counts of the day, which the role's daily tasks' conditions are answered with (none held).
            public List<DailyTask> DailyTasks { get; set; } = new List<DailyTask>();
            // The guide groups the role has finished (GuideConfig.xml's step id / 100), which it doesn't play again.
            public List<int> Guides { get; set; } = new List<int>();
        }

        public class Account
        {
            public int UserID { get; set; }
            public string Name { get; set; }
            public string Password { get; set; }
            public List<Role> Roles { get; set; } = new List<Role>();
        }

        class Contents
        {
            public List<Account> Accounts { get; set; } = new List<Account>();
        }

        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { WriteIndented = true };

        public readonly string Path;
        Contents contents = new Contents();

        public Database(string path)
        {
            Path = path;
            if (File.Exists(path))
            {
                contents = JsonSerializer.Deserialize<Contents>(File.ReadAllText(path), Options);
            }
        }

        public Account FindAccount(string name)
        {
            lock (this) return contents.Accounts.FirstOrDefault(a => a.Name == name);
        }

        public Account FindAccount(int userID)
        {
            lock (this) return contents.Accounts.FirstOrDefault(a => a.UserID == userID);
        }

        public Account AddAccount(string name, string password)
        {
            lock (this)
            {
                Account account = new Account { UserID = contents.Accounts.Select(a => a.UserID).DefaultIfEmpty(0).Max() + 1, Name = name, Password = password };
                contents.Accounts.Add(account);
                Save();
                return account;
            }
        }

        // The new role, or null when another role has that name.
        public Role AddRole(Account account, string name, int sex, int occupation)
        {
            lock (this)
            {
                List<Role> roles = contents.Accounts.SelectMany(a => a.Roles).ToList();
                if (roles.Any(r => r.Name == name))
                {
                    return null;
                }
                Role role = new Role { RoleID = roles.Select(r => r.RoleID).DefaultIfEmpty(0).Max() + 1, Name = name, Sex = sex, Occupation = occupation };
                account.Roles.Add(role);
                Save();
                return role;
            }
        }

        public bool RemoveRole(Account account, int roleID)
        {
            lock (this)
            {
                bool removed = account.Roles.RemoveAll(r => r.RoleID == roleID) > 0;
                Save();
                return removed;
            }
        }

        // A map change: the role's map and place on it.
        public void MoveRole(Role role, int mapCode, int posX, int posY)
        {
            lock (this)
            {
                role.MapCode = mapCode;
                role.PosX = posX;
                role.PosY = posY;
                Save();
            }
        }

        public void FinishGuide(Role role, int group)
        {
            lock (this)
            {
                role.Guides.Add(group);
                Save();
            }
        }

        void Save()
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path)));
            File.WriteAllText(Path, JsonSerializer.Serialize(contents, Options));
        }
    }
}
