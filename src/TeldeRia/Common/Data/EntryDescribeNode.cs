/*
 * Plain entry description record with ID, type, name, description text, value, parameter and a
 * float score, marked only [Serializable] and carrying no protobuf tags.
 */
using System;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    #region 冥想系统




    [System.Serializable]

    public class EntryDescribeNode
    {
        public int ID;
        public int TypeID;
        public string NameString;
        public string DescribeChinese;
        public int Valuables;
        public int Parament;
        public float Score;
    }
    #endregion
}
