/*
 * Protobuf-net request with a role ID and a monster role ID.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract()]
    public class ReqStartMonSkill
    {
		[ProtoMember(1)]
		public int RoleID;

		[ProtoMember(2)]
		public int MonsterRoleID;
    }
}
