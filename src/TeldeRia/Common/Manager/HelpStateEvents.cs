namespace TeldeRia.Common.Manager
{
    public enum HelpStateEvents
    {
        /// <summary>
        /// Values start at 1000, not 0. default(HelpStateEvents) is therefore 0, which is no named
        /// member. Check against None explicitly.
        /// </summary>
        None = 1000,
        Awake = 1001,//Awake
        Enable = 1002,//Enable
        Disable = 1003,//Disable
        Actived = 1004, //actived
        Inactived = 1005, //Inactived
        Destory = 1006, //Destory
        Clicked = 1007, //Clicked
        Pressed = 1008,	//Pressed
        RefreshTaskBox = 1009,
        AnimationFinished = 1010,//动画播放完成
        /// <summary>
        /// One past the last state. The real states are 1001 to 1010, ten in all.
        /// </summary>
        Max = 1011,
    }
}
