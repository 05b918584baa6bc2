using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>客户端验证SID</summary>
    [ProtoContract]
    public class ClientVerifySIDData
    {
        /// <summary>SID</summary>
        [ProtoMember(1)]
        public string strSID = string.Empty;
        /// <summary>时间暗号</summary>
        [ProtoMember(2)]
        public long lTime;
        /// <summary>MD5值 MD5(PlatformUserID_AccountName_Time_MD5Key)</summary>
        [ProtoMember(3)]
        public string strMD5 = string.Empty;
    }

    /// <summary>服务器验证SID</summary>
    [ProtoContract]
    public class ServerVerifySIDData
    {
        /// <summary>用户ID</summary>
        [ProtoMember(1)]
        public string strPlatformUserID = string.Empty;
        /// <summary>帐号</summary>
        [ProtoMember(2)]
        public string strAccountName = string.Empty;
        /// <summary>时间戳</summary>
        [ProtoMember(3)]
        public long lTime;
        /// <summary>是否成年 1未成年 2成年</summary>
        [ProtoMember(4)]
        public string strCM = "1";
        /// <summary>TGW token MD5(UID_CM_server_time_MD5Key)</summary>
        [ProtoMember(5)]
        public string strToken = string.Empty;
    }

    /// <summary>服务器验证SID</summary>
    [ProtoContract]
    public class ServerVerifySIDDataToken
    {
        /// <summary>用户ID</summary>
        [ProtoMember(1)]
        public string strPlatformUserID = string.Empty;
        /// <summary>帐号</summary>
        [ProtoMember(2)]
        public string strAccountName = string.Empty;
        /// <summary>时间戳</summary>
        [ProtoMember(3)]
        public long lTime;
        /// <summary>是否成年 1未成年 2成年</summary>
        [ProtoMember(4)]
        public string strCM = "1";
        /// <summary>内部 token MD5(UID_CM_server_time_MD5Key)</summary>
        [ProtoMember(5)]
        public string strToken = string.Empty;
        /// <summary>平台token</summary>
        [ProtoMember(6)]
        public string strPlatformToken = string.Empty;
    }
}
