/*
 * Declares a delegate type with the standard (object sender, EventArgs args) handler shape.
 */
namespace TeldeRia.Common.Manager
{
    public delegate void AnimationChangeEventHandler(object sender, System.EventArgs args);
}
