namespace TeldeRia.Util
{
    // A callback with no arguments (e.g. the update's load error event).
    public delegate void MyAction();
}
