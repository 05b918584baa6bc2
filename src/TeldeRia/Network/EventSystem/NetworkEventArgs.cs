namespace TeldeRia.Network.EventSystem
{
    using System;

    /// <summary>
    /// 网络事件参数
    /// </summary>
    public class NetworkEventArgs : EventArgs
    {
        /// <summary>
        /// 扩展字段
        /// </summary>
        public string RemoteEndPoint = null;
        /// <summary>
        /// 请求失败状态编号
        /// <para>HTTP请求通讯会用到</para>
        /// </summary>
        public string Error = null;
        /// <summary>
        /// 请求失败状态输出日志
        /// <para>HTTP请求通讯会用到</para>
        /// </summary>
        public string ErrorStr = null;
        /// <summary>
        /// 请求失败轻提示消息
        /// <para>HTTP请求通讯会用到</para>
        /// </summary>
        public string ErrorMsg = null;
        /// <summary>
        /// HTTP请求失败返回开始页
        /// </summary>
        public bool ReturnStartPage = false;
        /// <summary>
        /// 请求失败轻提示消息窗口
        /// <para>HTTP请求通讯会用到</para>
        /// </summary>
        public bool ShowMsgBox = false;
        /// <summary>
        /// 网络请求类型
        /// </summary>
        public int NetSocketType = 0;

        /// <summary>
        /// 指令命名ID
        /// </summary>
        public int CmdID = -1;
        /// <summary>
        /// 请求字段
        /// <para>HTTP请求通讯会用到</para>
        /// </summary>
        public string[] fields;
        /// <summary>
        /// 请求字段
        /// <para>TCP请求通讯会用到</para>
        /// </summary>
        public byte[] bytesData;
        /// <summary>
        /// Untyped payload, null until set. Readers must cast it to whatever type the sender
        /// stored.
        /// </summary>
        public object protoObj;
    }
}
