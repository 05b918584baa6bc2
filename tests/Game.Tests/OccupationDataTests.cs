using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServerStandIn;
using TeldeRia.Common.Data;
using Xunit;
using static GameServerTests;

// The data's rows of an occupation and of a month, as the jobs read them, in a game of its own.
public class OccupationDataTests
{
    // A warrior (occupation 0) with its first two skills in the skill box: each seat casts its skill (the skill controller
    // chains the skills that Player.xml gives the occupation) and the server hears it; the skill view lists the
    // occupation's skills and takes the server's new level. The server's sign-in data for December shows that month's
    // days, up to today's after thirty signed.
    [Fact]
    public void WarriorCastsItsSkillsAndDecembersSignInShows()
    {
        List<string> printed = new List<string>();
        Database database = new Database(Path.Combine(Path.GetTempPath(), "occupation-tests", Path.GetRandomFileName(), "database.json"));
        Database.Role role = database.AddRole(database.AddAccount("erin", "pw"), "Warrior", 0, 0);
        role.MapCode = 2;
        role.Skills.AddRange(new[] { new Database.Skill { SkillID = 1001, Seat = 1 }, new Database.Skill { SkillID = 1002, Seat = 2 } });
        GameServer server = StartWithServer(database, printed);
        try
        {
            LogIn("erin", "pw");
            Type("click RoleSelectorView/btn_enter", "frames 400");
            Type(FirstEntry);
            NDKSporeMgr.Instance.m_bUseClientFight = false;
            Type("click MainUIView/SkillBox/root/Skill0/obj_skill_0", "frames 30", "click MainUIView/SkillBox/root/Skill1/obj_skill_1", "frames 30");
            Until(() => Casts(printed).Count >= 2, 60);
            Assert.Contains(Casts(printed), line => line.Contains(" 7=1001001 "));
            Assert.Contains(Casts(printed), line => line.Contains(" 7=1002001 "));

            string shown = Show("click MainUIView/RightIconBox/Box/Skill", "frames 30");
            Assert.Contains("Content/MainToggle(Clone)/txt_skill_title: \"横扫千军\"", shown);
            Assert.Contains("SkillView/MainSkill/Right/txt_desc: \"挥刀攻击前方的敌人\"", shown);
            Receive((int)GS2CPackType.RESPONSE_CHANGE_SKILL, "1:1:1001:2");
            Assert.Contains("SkillView/MainSkill/Right/txt_level: \"Lvmax\"", Show("frames 2"));

            string page = "WelfareView/innerBg/RightPage/WelfareView_SignInEachDay/";
            Type("click SkillView/bg/btn_close", "frames 10", "click MainUIView/TopIconBox/Box/WelfareRoot/Welfare", "frames 60");
            Receive(GS2CPackType.RESPONSE_DAILYSIGN_DATA, new DailySignData { CurMonth = 12, CurDay = 30, TwoCurDay = 1 });
            shown = Show();
            Assert.Contains(page + "ReSignNumber: \"剩余补签次数：<color=#ff3d3d><size=32>1</size></color>次\"", shown);
            Assert.Equal(30, shown.Split('\n').Count(line => line.TrimEnd().EndsWith("Content/EveryDay1(Clone): tap")));
        }
        finally
        {
            Stop(server);
        }
    }

    // The skill casts that the server heard.
    static List<string> Casts(List<string> printed)
    {
        lock (printed)
        {
            return printed.Where(line => line.StartsWith("[game] request 1014: ")).ToList();
        }
    }
}
