/*
 * Event delegate types for the common layer, mostly sender-and-arguments pairs, with enums for
 * auto-use settings, hold bits and one event type.
 */
using System;

namespace TeldeRia.Common
{
    /// <summary>
    /// Fixed values 0–5, one per blood or magic setting.
    /// </summary>
    public enum AutoUserCostGoodsType
    {
        BloodOn = 0,
        MagicOn = 1,
        BloodLimit = 2,
        MagicLimit = 3,
        BloodGoodsId = 4,
        MagicGoodsId = 5,
    }

    /// <summary>
    /// This handler returns a bool. With several subscribers, invoking it yields only the last
    /// handler's result, and the same holds for the window-close and selected-item bool handlers.
    /// </summary>
    public delegate bool BEventHandler(object sender, EventArgs e);
    public delegate void BaseEventHandler(BaseEventArgs e);
    public delegate void BaseEventHandler2(object sender, BaseEventArgs e);
    public delegate void CheckWordsResultEventHandler(object sender, ExecWordsFilterEventArgs args);
    public delegate bool ChildWindowCloseEventHandler(object sender, EventArgs args);
    public delegate void ClickGetThingNotifyEventHandler(object sender, ClickGetThingEventArgs e);
    public delegate void CoordinateEventHandler(GameSpriteObj sprite);
    public delegate bool DPSelectedItemBoolEventHandler(object sender, DPSelectedItemEventArgs args);
    public delegate void DPSelectedItemEventHandler(object sender, DPSelectedItemEventArgs args);
    public delegate void DebugEvent(object o, LogMessage e);
    public delegate void DecorationDestroyNotifyHandler(object sender, EventArgs e);
    public delegate void DisableInputEvent(object obj, EventArgs e);
    public delegate void DownloaderEventHander(object sender, DownloadEventArgs e);
    public delegate void EffectAttackNotifyHandler(object sender, TeldeRia.Common.Manager.TriggerParams e);
    public delegate void EffectRootNotifyHandler(object sender, EventArgs e);
    public delegate void FlyOverNotifyHandler(object sender, EventArgs e);

    /// <summary>
    /// The values are powers of two, so they combine with OR: HoldRole | HoldNPC is 5.
    /// </summary>
    public enum ForceHoldBitSets
    {
        None = 0,
        HoldRole = 1,
        HoldMonster = 2,
        HoldNPC = 4,
    }

    public delegate void GoodsMovingEndNotifyEventHandler(object sender, GoodsMovingEndEventArgs e);
    public delegate void GoodsPackNotifyEventHandler(object sender, GoodsPackNotifyEventArgs e);

    public enum HSEventType
    {
        /// <summary>
        /// The only member, with the fixed value 17.
        /// </summary>
        COMPLETE = 17,
    }
}
