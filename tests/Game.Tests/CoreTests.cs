using System.IO;
using System.Threading;
using System.Xml.Linq;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("StandInPlayer")]
public class CoreTests
{
    // Text goes through the current language's table; the source language and a key the table
    // lacks give the key itself.
    [Fact]
    public void GetLangTranslatesByTheCurrentLanguageAndFallsBackToTheKey()
    {
        string root = Path.Combine(Path.GetTempPath(), "core-tests-" + Path.GetRandomFileName());
        string lang = Path.Combine(root, "assetsbundle/config/gameres/Config/OtherLang");
        Directory.CreateDirectory(lang);
        File.WriteAllText(Path.Combine(lang, "EnglishLang.xml"), "<Config><Item China=\"确定\" OtherLang=\"OK\" /></Config>");
        File.WriteAllText(Path.Combine(lang, "ChineseTraditionalLang.xml"), "<Config><Item China=\"确定\" OtherLang=\"確定\" /></Config>");
        StandInPlayer.Setup(root, null);
        DataTableManager.UnloadConfig<ConfigEnglishData>();
        DataTableManager.UnloadConfig<ConfigTraditionData>();
        try
        {
            GameGlobal.currentLanguage = "English";
            Assert.Equal("OK", GameGlobal.GetLang("确定"));
            Assert.Equal("取消", GameGlobal.GetLang("取消"));
            GameGlobal.currentLanguage = "ChineseTraditional";
            Assert.Equal("確定", GameGlobal.GetLang("确定"));
            GameGlobal.currentLanguage = "ChineseSimplified";
            Assert.Equal("确定", GameGlobal.GetLang("确定"));
        }
        finally
        {
            GameGlobal.currentLanguage = "ChineseSimplified";
            DataTableManager.UnloadConfig<ConfigEnglishData>();
            DataTableManager.UnloadConfig<ConfigTraditionData>();
            StandInPlayer.Setup(null, null);
            Directory.Delete(root, true);
        }
    }

    // A list attribute is split on its separator; a task with no drop list gets one empty drop
    // slot, while a gem's empty score list stays empty.
    [Fact]
    public void AnIntArrayAttributeSplitsAndAMissingOneIsNull()
    {
        GemattributeNode gem = new GemattributeNode();
        gem.CopyFrom(XElement.Parse("<Item ID=\"1\" RemoveReturn=\"7*8*9\" Score=\"\" />"));
        Assert.Equal(new[] { 7, 8, 9 }, gem.RemoveReturn);
        Assert.Empty(gem.Score);

        TaskNode task = new TaskNode();
        task.CopyFrom(XElement.Parse("<Task ID=\"1\" />"));
        Assert.Equal(new[] { 0 }, task.FallPercent1);
    }

    // The main scene's root runs the game timers each frame: the chapter background shown by the
    // task section hides itself when its two-second timer ends.
    [Fact]
    public void ATimerFiresItsEndAfterItsDelay()
    {
        StandInPlayer.Reset();
        MainGame game = new GameObject("GameRoot").AddComponent<MainGame>();
        game.SectionBg = new GameObject("SectionBg").AddComponent<Image>();
        TaskSectionBgSetting section = new TaskSectionBgSetting();

        section.SetSectionBgEnable(true);
        StandInPlayer.Frame();
        Assert.True(section.IsEnable);

        Thread.Sleep(2100);
        StandInPlayer.Frame();
        Assert.False(section.IsEnable);
        StandInPlayer.Reset();
    }
}
