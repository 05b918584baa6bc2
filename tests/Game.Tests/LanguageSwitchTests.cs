/*
 * Clicks the system settings' language buttons and feeds the server's agreement after each, then
 * checks the current language and which language tables DataTableManager still holds. It switches
 * to Korean, then English, then back to the starting language, and closes the settings view.
 */
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using Xunit;
using static GameServerTests;

// The system settings' language buttons, in the shared world.
[Collection(World.Name)]
public class LanguageSwitchTests : InTheWorld
{
    public LanguageSwitchTests(World world) : base(world)
    {
    }

    // A language the server agrees to becomes the game's; the tables of the other languages are freed, the one in use stays.
    [Fact]
    public void TheSwitchKeepsTheTableInUse()
    {
        // Kept so the shared world can be set back to it at the end.
        string language = GameGlobal.currentLanguage;
        Type("click MainUIView/RightIconBox/Box/SystemSetting", "frames 30", "click SystemSettingView/btnsTransform/btn_Korean", "frames 3");
        Receive(GS2CPackType.RESPONSE_MULTILANGUAGEDATA, new SetMultiLanguageDataResult { result = 1 });
        Assert.Equal("Korean", GameGlobal.currentLanguage);
        // Taken while Korean is current, so the checks below can tell whether a table was kept or
        // freed and loaded anew.
        ConfigEnglishData english = DataTableManager.Get<ConfigEnglishData>();
        ConfigKoreanLang korean = DataTableManager.Get<ConfigKoreanLang>();
        Type("click SystemSettingView/btnsTransform/btn_En", "frames 3");
        Receive(GS2CPackType.RESPONSE_MULTILANGUAGEDATA, new SetMultiLanguageDataResult { result = 1 });
        Assert.Equal("English", GameGlobal.currentLanguage);
        Assert.Same(english, DataTableManager.Get<ConfigEnglishData>());
        Assert.NotSame(korean, DataTableManager.Get<ConfigKoreanLang>());
        // Starting in English leaves nothing to restore; otherwise the CHS button must bring the
        // starting language back.
        if (language != "English")
        {
            Type("click SystemSettingView/btnsTransform/btn_CHS", "frames 3");
            Receive(GS2CPackType.RESPONSE_MULTILANGUAGEDATA, new SetMultiLanguageDataResult { result = 1 });
            Assert.Equal(language, GameGlobal.currentLanguage);
        }
        Type("click SystemSettingView/TopObj/Btn_Close", "frames 10");
    }
}
