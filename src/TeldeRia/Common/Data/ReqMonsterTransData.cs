/*
 * Protobuf-net request naming a role and a monster by their role IDs.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract()]
    public class ReqMonsterTransData
    {
		[ProtoMember(1)]
		public int RoleID;

		[ProtoMember(2)]
		public int MonsterRoleID;
    }
}
