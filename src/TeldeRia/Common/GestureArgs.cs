using System;

namespace TeldeRia.Common
{
    // A touch or joystick input: the move vector (airWelGamePos), its heading (towards, radians
    // from +z toward +x) and the object tapped (-1: none).
    public class GestureArgs : EventArgs
    {
        public string name;
        public float airWelGamePosX;
        public float airWelGamePosY;
        public float airWelGamePosZ;
        public int selectedObjID;
        public float towards;
        public InputType inputType;
    }
}
