/*
 * Protobuf message contracts for the personal space feature. They cover the profile, mood posts
 * with their comments and likes, forwarded posts and guestbook messages, plus the reply wrappers
 * built around them and the publish requests sent from the client. Replies pair a Ret code with a
 * payload made of the shared data types; SpaceMoodClinetData, for instance, nests a comment list
 * and a ForwardSpaceMoodClinetData. The ProtoMember numbers, not declaration order, define the
 * wire format, and several classes declare their fields out of tag order. Most string, list and
 * nested-object fields start initialized, while the SetUp arrays and SpaceStreamFromInfo start
 * null.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class SpaceSafeClientData
    {
        [ProtoMember(1)]
        public Int32 RoleID;   // 玩家ID

        [ProtoMember(2)]
        public Int32 Level;   //玩家等级

        [ProtoMember(3)]
        public string Name = string.Empty;   //玩家名字

        [ProtoMember(4)]
        public Int32 Occupation;   //玩家职业

        [ProtoMember(5)]
        public string BhName = string.Empty;   //分信息

        [ProtoMember(6)]
        public string Title = string.Empty;   //称谓

        [ProtoMember(7)]
        public string GeoPos = string.Empty;   //地理位置

        [ProtoMember(8)]
        public string HeadportKey = string.Empty;    //头像

        [ProtoMember(9)]
        public string AutograPh = string.Empty;    //签名

        /// <summary>
        /// Starts null. A null array puts no elements on the wire, and a receiver that gets none is
        /// left with null, so readers must check before indexing.
        /// </summary>
        [ProtoMember(10)]
        public Int32[] SetUp;  //隐私设置

        [ProtoMember(11)]
        public Int32 GiftCount;   //收到送花次数

        [ProtoMember(12)]
        public Int32 FlowerCount;   //赠花次数

        [ProtoMember(13)]
        public Int32 PopulariTy;   //人气值

        [ProtoMember(14)]
        public Int32 PageView;   //浏览的次数

        [ProtoMember(15)]
        public Int32 DailyGiftNum;   //玩家送花次数

        /// <summary>
        /// Each entry carries its own comments, likes and forward data, so a single profile message
        /// can hold a nested feed.
        /// </summary>
        [ProtoMember(16)]
        public List<SpaceMoodClinetData> SpaceMoodDataList = new List<SpaceMoodClinetData>();   //动态列表

        [ProtoMember(17)]
        public Int32 Sex;   //玩家性别

        [ProtoMember(18)]
        public Int32 IsShow;   //是否出现

        [ProtoMember(19)]
        public Int32 IsFriend;   //判断申请好友状态
    }

    [ProtoContract]
    public class SpaceDataToClient
    {
        [ProtoMember(1)]
        public Int32 Ret;   //0成功，1失败

        /// <summary>
        /// Type is tag 3 and the profile is tag 2, so reordering these declarations changes nothing
        /// on the wire; changing a tag number would break peers built with the old numbers.
        /// </summary>
        [ProtoMember(3)]
        public Int32 Type;   //操作类型

        [ProtoMember(2)]
        public SpaceSafeClientData SpaceSafeClientData = new SpaceSafeClientData();   //用户空间信息
    }

    [ProtoContract]
    public class SpaceMoodClinetData
    {
        [ProtoMember(1)]
        public Int64 MoodId;   // 动态ID

        [ProtoMember(2)]
        public Int32 RoleID;   // 玩家ID

        [ProtoMember(3)]
        public Int32 Level;   //玩家等级

        [ProtoMember(4)]
        public Int32 Occupation;   //玩家职业

        [ProtoMember(5)]
        public string Name = string.Empty;   //玩家名字

        [ProtoMember(6)]
        public Int64 PubTime;   //动态发布时间

        [ProtoMember(7)]
        public string MoodContent = string.Empty;   //说说内容

        [ProtoMember(8)]
        public Int32 FabulousCount;   //点赞人数

        [ProtoMember(9)]
        public Int32 ForwardCount;   //转发个数

        [ProtoMember(10)]
        public Int32 CommentCount;   //评论次数

        [ProtoMember(11)]
        public string PictureKey = string.Empty;   //Key

        [ProtoMember(12)]
        public Int64 SeletcTime;   //查询时间

        [ProtoMember(13)]
        public List<SpaceCommentClinetData> SpaceCommentDataList = new List<SpaceCommentClinetData>();  //动态评论

        /// <summary>
        /// Allocated for every mood, so a non-null value here does not by itself show that the post
        /// is a forward.
        /// </summary>
        [ProtoMember(14)]
        public ForwardSpaceMoodClinetData ForwardMoodClinetData = new ForwardSpaceMoodClinetData();  //转发动态数据

        /// <summary>
        /// As a Dictionary it holds at most one entry per Int32 key.
        /// </summary>
        [ProtoMember(15)]
        public Dictionary<Int32,string> MoodsFabulous = new  Dictionary<Int32, string>();  //点赞列表

        [ProtoMember(16)]
        public Int32 IsFabulousMood;   //是否是赞过的动态

        [ProtoMember(17)]
        public Int32 Sex;   //玩家性别
    }

    //转发动态
    [ProtoContract]
    public class ForwardSpaceMoodClinetData
    {
        /// <summary>
        /// Mirrors SpaceMoodClinetData but has no nested forward field, so forwarding nests only
        /// one level deep. Its tags shift after CommentList: MoodsFabulous is 14 here but 15 there,
        /// so the two types cannot be read as each other.
        /// </summary>
        [ProtoMember(1)]
        public Int64 MoodId;   // 动态ID

        [ProtoMember(2)]
        public Int32 RoleID;   // 玩家ID

        [ProtoMember(3)]
        public Int32 Level;   //玩家等级

        [ProtoMember(4)]
        public Int32 Occupation;   //玩家职业

        [ProtoMember(5)]
        public string Name = string.Empty;   //玩家名字

        [ProtoMember(6)]
        public Int64 PubTime;   //动态发布时间

        [ProtoMember(7)]
        public string MoodContent = string.Empty;   //说说内容

        [ProtoMember(8)]
        public Int32 FabulousCount;   //点赞人数

        [ProtoMember(9)]
        public Int32 ForwardCount;   //转发个数

        [ProtoMember(10)]
        public Int32 CommentCount;   //评论次数

        [ProtoMember(11)]
        public string PictureKey = string.Empty;   //Key

        [ProtoMember(12)]
        public Int64 SeletcTime;   //查询时间

        [ProtoMember(13)]
        public List<SpaceCommentClinetData> SpaceCommentDataList = new List<SpaceCommentClinetData>();  //动态评论

        [ProtoMember(14)]
        public Dictionary<Int32, string> MoodsFabulous = new Dictionary<Int32, string>();  //点赞列表

        [ProtoMember(15)]
        public Int32 IsFabulousMood;   //是否是赞过的动态

        [ProtoMember(16)]
        public Int32 Sex;   //玩家性别

        /// <summary>
        /// This flag exists only on the forwarded form, not on SpaceMoodClinetData.
        /// </summary>
        [ProtoMember(17)]
        public Int32 IsDel;   //是否被删除
    };
    /// <summary>
    /// SpaceMoodData is preallocated, so it is non-null even when a reply carries no mood.
    /// </summary>
    [ProtoContract]
    public class SpaceMoodToClient
    {
        [ProtoMember(1)]
        public Int32 Ret;   //0成功，1失败

        [ProtoMember(2)]
        public SpaceMoodClinetData SpaceMoodData = new SpaceMoodClinetData();   //返回动态
    }

    /// <summary>
    /// Here Type is tag 2 and the list is tag 3, the reverse of their declaration order.
    /// </summary>
    [ProtoContract]
    public class SpaceMoodListToClient
    {
        [ProtoMember(1)]
        public Int32 Ret;   //0成功，1失败

        [ProtoMember(3)]
        public List<SpaceMoodClinetData> SpaceMoodDataList = new List<SpaceMoodClinetData>();   //查询动态列表

        [ProtoMember(2)]
        public Int32 Type;   //操作类型
    }

    /// <summary>
    /// Unlike the other replies, the payload starts null, so readers must check it before use.
    /// </summary>
    [ProtoContract]
    public class SpaceStreamToClientData
    {
        [ProtoMember(1)]
        public Int32 Ret;   //0成功，1失败

        [ProtoMember(2)]
        public SpaceStreamFromInfo SpaceStreamFromInfo;   //好友信息
    }

    /// <summary>
    /// Holds a subset of the SpaceSafeClientData fields (RoleID, GeoPos, HeadportKey, AutograPh,
    /// SetUp), but under tags 1 to 5 rather than 1, 7, 8, 9 and 10, so the two types are not
    /// wire-compatible.
    /// </summary>
    [ProtoContract]
    public class SpaceStreamFromInfo
    {
        [ProtoMember(1)]
        public Int32 RoleID;   // 玩家ID

        [ProtoMember(2)]
        public string GeoPos = string.Empty;   //地理位置

        [ProtoMember(3)]
        public string HeadportKey = string.Empty;    //头像

        [ProtoMember(4)]
        public string AutograPh = string.Empty;    //签名

        [ProtoMember(5)]
        public Int32[] SetUp;  //隐私设置
    }

    /************************************评论相关*****************************************/

    [ProtoContract]
    public class SpaceCommentClinetData
    {
        /// <summary>
        /// The comment record used both inside moods and in the comment replies; MoodID links it to
        /// SpaceMoodClinetData.MoodId.
        /// </summary>
        [ProtoMember(1)]
        public Int64 CommentID;   // 评论ID

        [ProtoMember(2)]
        public Int32 CommentRoleID;   // 评论人ID

        [ProtoMember(3)]
        public string CommentName = string.Empty;   //评论人名

        [ProtoMember(4)]
        public Int32 ReplayRoleID;   // 评论回复人ID

        [ProtoMember(5)]
        public string ReplayName = string.Empty;   //评论回复人名

        [ProtoMember(6)]
        public Int64 PubTime;   //发布时间

        [ProtoMember(7)]
        public string CommentStr = string.Empty;   //评论内容

        [ProtoMember(8)]
        public Int64 MoodID;   // 动态ID
    }

    [ProtoContract]
    public class SpaceCommentListToClient
    {
        [ProtoMember(1)]
        public Int32 Ret;   //0成功，1失败

        /// <summary>
        /// Holds SpaceCommentClinetData entries.
        /// </summary>
        [ProtoMember(2)]
        public List<SpaceCommentClinetData> SpaceMoodDataList = new List<SpaceCommentClinetData>();   //is查询返回评论列表
    }

    [ProtoContract]
    public class SpaceCommentToClient
    {
        [ProtoMember(1)]
        public Int32 Ret;   //0成功，1失败

        [ProtoMember(2)]
        public Int64 MoodID;   //动态ID

        /// <summary>
        /// This is Int32, while SpaceCommentClinetData.CommentID is Int64, so a comment ID above
        /// Int32.MaxValue does not fit in this field.
        /// </summary>
        [ProtoMember(3)]
        public Int32 CommentID = 0;

        [ProtoMember(4)]
        public SpaceCommentClinetData SpaceMoodData = new SpaceCommentClinetData();   //返回评论
    }

    /******************** 客户端向服务器发送**********************/
    [ProtoContract]
    public class PubMoodFromClient
    {
        [ProtoMember(1)]
        public Int32 RoleID;   // 空间角色ID

        [ProtoMember(2)]
        public string Title = string.Empty;   //说说内容

        [ProtoMember(3)]
        public string PictureKey = string.Empty;   //截图key

        [ProtoMember(4)]
        public Int64 RootMoodID ;  //若为转发动态，则为原动态ID，否则为0

        [ProtoMember(5)]
        public string ForwardTitle = string.Empty;   //转发吐槽

        [ProtoMember(6)]
        public Int32 RootRoleID;   // 原动态空间角色ID

        /// <summary>
        /// When a forward is itself forwarded, both pairs are filled: the Root fields name the
        /// original post and the Forward fields name the forward being passed on.
        /// </summary>
        [ProtoMember(7)]
        public Int64 ForwardMoodID;    //如转发转发动态 填充改值，否则为0

        [ProtoMember(8)]
        public Int32 ForwardMoodRoleID;   // 原动态空间角色ID
    }

    [ProtoContract]
    public class PubCommentFromClient
    {
        [ProtoMember(1)]
        public Int32 MoodRoleID;   // 动态空间角色ID

        [ProtoMember(2)]
        public Int64 MoodID ;  //动态ID

        [ProtoMember(3)]
        public Int32 ComRoleID;   // 要评论的空间角色ID

        [ProtoMember(4)]
        public Int32 ReyRoleID;   // 回复评论的空间角色ID

        [ProtoMember(5)]
        public string Title = string.Empty;   //评论内容
    }


    /*************************留言部分***************************/
    [ProtoContract]
    public class LeavMessClientData
    {
       /// <summary>
       /// Level, occupation and sex are carried only for the ReplyRid side; the other side is
       /// identified by ID and name alone.
       /// </summary>
       [ProtoMember(1)]
       public Int64 ID ;  //留言ID

       [ProtoMember(2)]
       public Int32 RoleID;   // 留言人

       [ProtoMember(3)]
       public string RoleName = string.Empty;   //留言人名字

       [ProtoMember(4)]
       public Int32 ReplyRid;   // 被留言人

       [ProtoMember(5)]
       public string ReplyName = string.Empty;   //被留言人名字

       [ProtoMember(6)]
       public Int32 ReplyLevel;   // 被留言人等级

       [ProtoMember(7)]
       public Int32 ReplyOccupation;   // 被留言人职业

       [ProtoMember(8)]
       public Int32 SpaceRid;   // 留言人空间角色ID

       [ProtoMember(9)]
       public string SpaceName = string.Empty;   //留言人空间角色名字

       [ProtoMember(10)]
       public Int64 PubTime;   //发布留言时间

       [ProtoMember(11)]
       public string Title = string.Empty;   //留言内容

       [ProtoMember(12)]
       public Int32 ReplySex;   // 被留言人性别
    }


    /// <summary>
    /// GiftCount, PopulariTy and PageView repeat SpaceSafeClientData counters under different tag
    /// numbers (3 to 5 here, 11, 13 and 14 there).
    /// </summary>
    [ProtoContract]
    public class SpaceLeavMessClientData
    {
        [ProtoMember(1)]
        public Int32 Ret;   //0成功，1失败

        [ProtoMember(2)]
        public Int32 RoleID;   // 空间角色ID

        [ProtoMember(3)]
        public Int32 GiftCount;   //收到送花次数

        [ProtoMember(4)]
        public Int32 PopulariTy;   //人气值

        [ProtoMember(5)]
        public Int32 PageView;   //浏览的次数

        [ProtoMember(6)]
        public List<LeavMessClientData> LeavMessList = new List<LeavMessClientData>();   //用户空间留言
    }

    [ProtoContract]
    public class PubLeavingMessage
    {
        [ProtoMember(1)]
        public Int32 RoleID;   // 留言人

        [ProtoMember(2)]
        public Int32 CoverRoleID;   //被留言空间角色ID

        [ProtoMember(3)]
        public Int32 MasterRoleID;   //空间角色ID

        [ProtoMember(4)]
        public string Title = string.Empty;   //留言内容
    }

    [ProtoContract]
    public class PubSpaceLeavMessClientData
    {
        [ProtoMember(1)]
        public Int32 Ret;   //0成功，1失败

        /// <summary>
        /// Preallocated, so a reader never finds it null even when Ret reports failure.
        /// </summary>
        [ProtoMember(2)]
        public LeavMessClientData LeavMessData = new LeavMessClientData();   //用户空间留言
    }
}
