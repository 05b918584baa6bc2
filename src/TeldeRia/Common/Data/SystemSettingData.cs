/*
 * Holds the player's client options as public fields. Most are switches that default to false, and
 * one is a role count. Unlike the classes around it, it carries no protobuf attributes.
 */
namespace TeldeRia.Common.Data
{
    // The player's system settings (GameGlobal.Data.SysSetting), kept by GlobalMethod.Save/LoadSystemSettings.
    public class SystemSettingData
    {
        public bool CloseGameMusic;
        public bool CloseGameAudio;
        public bool CloseGameShake;
        public bool HideGameEffect;
        public bool HideOtherEffect;
        public bool HideChatPopupWin;
        public bool HideNPC;
        public bool HidePet;
        public bool HideOtherRoles;
        public bool HighFrameMode;
        public bool HighShader;
        /// <summary>
        /// This is the only default that is not zero or false: a new instance starts at 20.
        /// </summary>
        public int ShowRoleCount = 20;
        public bool AutoTeamNotFollow;
        public bool AutoNotFight;
        public bool AutoAcceptTeamApply;
        public bool RefuseTeamRequest;
        public bool RefusePrivateChat;
        public bool RefuseExchangeRequest;
        public bool OpenWorldVoice;
        public bool OpenCurVoice;
        public bool CloseWifiVoice;
        public bool CloseTeamVoice;
        public bool CloseGuildVoice;
    }
}
