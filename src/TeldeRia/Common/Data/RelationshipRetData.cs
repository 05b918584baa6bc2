/*
 * Protobuf-net reply for a relationship list: an error code, the role's own ID, occupation, sex,
 * name, BirthDay and ApprenticeTime, and a list of RelationshipRoleData entries that each add a
 * RelationshipType.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 关系列表返回
    /// </summary>
    [ProtoContract()]
    public class RelationshipRetData
    {
        [ProtoMember(1)]
        public int errCode;

        /// <summary>
        /// Has no initializer, so it is null until assigned; check it before iterating.
        /// </summary>
        [ProtoMember(2)]
        public List<RelationshipRoleData> relationshipList;

        [ProtoMember(3)]
        public int BirthDay;

        [ProtoMember(4)]
        public long ApprenticeTime;

        [ProtoMember(5)]
        public int RoleID;

        [ProtoMember(6)]
        public int Occupation;

        [ProtoMember(7)]
        public int Sex;


        [ProtoMember(8)]
        public string RoleName = string.Empty;
    }

    /// <summary>
    /// 关系列表返回roledata
    /// </summary>
    [ProtoContract()]
    public class RelationshipRoleData
    {
        [ProtoMember(1)]
        public int RoleID;
        [ProtoMember(2)]
        public int Occupation;
        [ProtoMember(3)]
        public int Sex;
        [ProtoMember(4)]
        public int RelationshipType;
        [ProtoMember(5)]
        public string RoleName = string.Empty;

        [ProtoMember(6)]
        public int BirthDay;

        /// <summary>
        /// Like RelationshipRetData, ApprenticeTime is a long while BirthDay is an int.
        /// </summary>
        [ProtoMember(7)]
        public long ApprenticeTime;
    }
}
