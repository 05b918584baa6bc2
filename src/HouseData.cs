/*
 * Holds one record as plain public fields, with no logic or checks; every value is whatever the
 * code that fills it assigns, and the empty constructor leaves numbers at zero and strings null.
 */
using System;
using TeldeRia.Common.Data;
using TeldeRia.Common;
using UnityEngine;
using TeldeRia;



    public class HouseData
    {
        public int ID;
        public int Type;
        public string Name;
        public string Des;
        public int Quality;
        public int Level;
        public int Speed;
        public int Height;
        public String Unlock;
        public int AutoRiding;
        public int RidngCD;
        public int MUnsaddleRate;
        public int PUnsaddleRate;
        public String MountIcon;
        public String MountModel;
        public String StandAni;
        public String RanAni;
        public HouseData()
        {
            
        }

    }
