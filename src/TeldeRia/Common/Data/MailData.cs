/*
 * Describes one mail: ids, flags, a long expiry, subject and content text, the sender name,
 * attached goods and four int amounts.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class MailData
    {
        [ProtoMember(1)]
        public int MailID;
        [ProtoMember(2)]
        public int adjunctFlag;
        [ProtoMember(3)]
        public long overtime;
        [ProtoMember(4)]
        public int LangID;
        /// <summary>
        /// An empty attachment list is not written, so a mail without goods arrives with GoodsList
        /// null.
        /// </summary>
        [ProtoMember(5)]
        public List<GoodsData> GoodsList;
        [ProtoMember(6)]
        public string Subject;
        [ProtoMember(7)]
        public string Content;
        [ProtoMember(8)]
        public string SenderRName;
        /// <summary>
        /// SendTime travels as a string, unlike the long overtime field above it.
        /// </summary>
        [ProtoMember(9)]
        public string SendTime;
        [ProtoMember(10)]
        public int Tongqian;
        [ProtoMember(11)]
        public int Yinliang;
        [ProtoMember(12)]
        public int BindingDomans;
        [ProtoMember(13)]
        public int YuanBao;
        [ProtoMember(14)]
        public int IsRead;
    }
}
