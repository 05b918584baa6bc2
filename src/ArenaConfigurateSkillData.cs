/*
 * Protobuf messages for arena skill setup: a role, a result code and a list pairing each index
 * with a skill ID.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class SkillConfigurate
{
    [ProtoMember(1)]
    public Int32 index;

    [ProtoMember(2)]
    public Int32 skillID;
}

[ProtoContract]
public class ArenaConfigurateSkill
{
    [ProtoMember(1)]
    public Int32 RoleID;

    [ProtoMember(2)]
    public Int32 result;

    [ProtoMember(3)]
    public List<SkillConfigurate> skillList;

}
