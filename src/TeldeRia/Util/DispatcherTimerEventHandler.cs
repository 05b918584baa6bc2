/*
 * Declares an event handler signature that takes a sender and EventArgs.
 */
using System;

namespace TeldeRia.Util
{
    public delegate void DispatcherTimerEventHandler(object sender, EventArgs e);
}
