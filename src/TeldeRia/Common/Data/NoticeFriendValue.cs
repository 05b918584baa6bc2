/*
 * Wraps a FriendValueData list. An empty list arrives as null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class NoticeFriendValue
    {
        [ProtoMember(1)]
        public List<FriendValueData> FriendValue;
    }
}
