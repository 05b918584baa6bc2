using UnityEngine;

namespace TeldeRia.Platform
{
    /// <summary>
    /// NK平台
    /// </summary>
    public class PelvoNex
    {
        /// <summary>
        /// None serves as the "not yet resolved" marker for the lazy getter.
        /// </summary>
        private static NKRuntimePlatform _Platform = NKRuntimePlatform.None;
        /// <summary>
        /// 当前平台
        /// </summary>
        public static NKRuntimePlatform Platform
        {
            get
            {
                // GetCurPlatform also returns None for unmapped platforms. On those, the lookup
                // reruns on every access instead of being cached.
                if (_Platform == NKRuntimePlatform.None)
                {
                    _Platform = GetCurPlatform();
                }
                return _Platform;
            }

        }

        /// <summary>
        /// 初始化游戏运营平台
        /// </summary>
        public static void InitPlatform(NKRuntimePlatform paltform)
        {
            // Assigns the result of the Platform getter. The paltform argument is not read.
            _Platform = Platform;
        }



        private static NKRuntimePlatform GetCurPlatform()
        {
            var plate = NKRuntimePlatform.None;
            // Maps Unity's runtime platform onto the project enum. Only OSX and Windows editor and
            // player, iPhone and Android are mapped; anything else, such as WebGL, falls to None.
            switch (Application.platform)
            {
                case RuntimePlatform.OSXEditor:
                    plate = NKRuntimePlatform.OSXEditor;
                    break;
                case RuntimePlatform.OSXPlayer:
                    plate = NKRuntimePlatform.OSXPlayer;
                    break;
                case RuntimePlatform.WindowsPlayer:
                    plate = NKRuntimePlatform.WindowsPlayer;
                    break;
                case RuntimePlatform.WindowsEditor:
                    plate = NKRuntimePlatform.WindowsEditor;
                    break;
                case RuntimePlatform.IPhonePlayer:
                    plate = NKRuntimePlatform.IPhonePlayer;
                    break;
                case RuntimePlatform.Android:
                    plate = NKRuntimePlatform.Android;
                    break;
                default:
                    plate = NKRuntimePlatform.None;
                    break;
            }
            return plate;
        }
    }
}
