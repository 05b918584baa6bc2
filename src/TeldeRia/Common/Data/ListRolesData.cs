/*
 * Wraps one list of RoleDataMini entries. An empty list arrives as null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class ListRolesData
    {
        [ProtoMember(1)]
        public List<RoleDataMini> SearchRoleDataList;
    }
}
