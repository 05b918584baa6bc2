using System.Collections.Generic;
using TeldeRia.Network.EventSystem;
using Xunit;
using static GameServerTests;

// Texts that the code asks for by id (GameGlobal.GetIDLang), in the shared world.
[Collection(World.Name)]
public class LanguageTests : InTheWorld
{
    public LanguageTests(World world) : base(world)
    {
    }

    // The guild's refusals (StringId) show their own texts, not those of the message boxes' title and button ("00001",
    // "00003"), whose rows are 1 and 3.
    [Fact]
    public void GuildRefusalsShowTheirOwnTexts()
    {
        List<string> lines = Receive(GS2CPackType.RESPONSE_UPDATEBHVERIFY, -1, 1, 1, 1);
        lines.AddRange(Receive(GS2CPackType.RESPONSE_UPDATEBHVERIFY, -3, 1, 1, 1));
        lines.AddRange(Type("frames 30"));
        Assert.Contains(lines, line => line.EndsWith("hint 您没有权限进行此操作"));
        Assert.Contains(lines, line => line.EndsWith("hint 帮会不存在"));
        Assert.DoesNotContain(lines, line => line.EndsWith("hint 提示") || line.EndsWith("hint 确定"));
    }
}
