/*
 * Protobuf-net message for using an item: the user's role, the item's database ID and item ID, a
 * count, and an optional target role given by both ID and name.
 */
using System;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 使用物品
    /// </summary>
    [ProtoContract]
    public class SpriteUseGood
    {
        /// <summary>
        /// 角色ID
        /// </summary>
        [ProtoMember(1)]
        public int roleID;

        /// <summary>
        /// 物品对应数据库ID
        /// </summary>
        [ProtoMember(2)] 
        public Int64 Id;

        /// <summary>
        /// 物品ID
        /// </summary>
        [ProtoMember(3)]
        public int GoodsID;

        /// <summary>
        /// 使用数量
        /// </summary>
        [ProtoMember(4)]
        public int  usenum=1;

        /// <summary>
        /// Has no initializer, so it stays 0 unless set, and targetRoleName stays null.
        /// </summary>
        [ProtoMember(5)]
        public int targetRoleID;
        [ProtoMember(6)]
        public string targetRoleName;

       
        public SpriteUseGood()
        { }

        /// <summary>
        /// nUsenum defaults to 1, matching the field, so callers that omit it use one item; no
        /// range check is made here.
        /// </summary>
        public SpriteUseGood(int nRoleID,long nDBID, int nGoodsID,int nTargetID,string targetName, int nUsenum = 1 )
        {
            roleID = nRoleID;
            Id = nDBID;
            GoodsID= nGoodsID;
            targetRoleID = nTargetID;
            usenum = nUsenum;
            targetRoleName = targetName;
        }


    }
}
