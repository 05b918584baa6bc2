using System.Collections.Generic;
using System.IO;
using GameServerStandIn;
using Xunit;
using static GameServerTests;

// Views of the start's jobs run as a user would (typed commands), with the server stand-in.
public class StartViewsTests
{
    // The role creator: the occupation picked shows its description from the data once its model has loaded.
    [Fact]
    public void RoleCreatorShowsTheOccupationsDescription()
    {
        Database database = new Database(Path.Combine(Path.GetTempPath(), "jobs-tests", Path.GetRandomFileName(), "database.json"));
        GameServer server = StartWithServer(database, new List<string>());
        try
        {
            LogIn("gina", "pw");
            string description = "RoleCreatorView/right/up/ScrollView/Viewport/Content/Text_Content: ";
            Assert.Contains(description + "\"A warrior of unbreakable body who holds the front line with his sword.\"", Show("click RoleCreatorView/left/Mask/MoveImage/btn_soldier", "frames 30"));
            Assert.Contains(description + "\"A mage who strikes foes from afar with the forces of heaven and earth.\"", Show("click RoleCreatorView/left/Mask/MoveImage/btn_magician", "frames 30"));
        }
        finally
        {
            Stop(server);
        }
    }
}
