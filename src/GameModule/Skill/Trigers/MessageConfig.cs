using ScriptableData;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// 消息配置
    /// </summary>
    public class MessageConfig
    {
        /// <summary>
        /// 消息内容
        /// </summary>
        public string Message;

        /// <summary>
        /// 下次消息间隔
        /// </summary>
        public long NextMessageInterval;
    }
}
