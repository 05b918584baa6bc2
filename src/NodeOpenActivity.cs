using System;
using UnityEngine;

[Serializable]
public class NodeOpenActivity
{
    public int ID;
    /// <summary>
    /// This class has no CopyFrom; its fields are filled elsewhere.
    /// </summary>
    public int Type; //开启类型 1.条件开启 2.时间段开启
    public int openDay;//开放时间 服务器开服的天数 读取开服时间
    /// <summary>
    /// DaysText holds two values split by '|': either day offsets from server opening ("1|10") or
    /// calendar dates as yyyymmdd.
    /// </summary>
    public string DaysText;//开放时间 开始和结束日期 为1|10表示持续时间为1天到10天 为10|30表示为10天到30天或者20140201|20140301活动从2月1开始到3月1号
    public int ActivitType; //类型
    public string TargetDescription;//目标描述
    public string ActivityDescription;//活动描述
    public float CompleteNum;//完成数值
    public string ConditionDescription; //领取条件
    public int MinRanking;//领取最小名次
    public int MaxRanking;//领取最大名次
    public string Reward;//奖励
    public string ConcealmentReward;//神秘奖励
    public string RewardEffect;//领取特效
    public int ShowIt;//是否显示
    public string DisplayPicture;//展示图片 为空时显示默认图片
    public string BroadcastPosition;//小喇叭播放位置
    public string BroadcastText;//广播消息
    public string TypeGoto;//活动类型跳转股
    public int PlayLevel;//玩法开放等级
    public int CompleteTaskID;//完成时相关任务ID
    public string ButtonText;//按钮文字
    public int Group; //小于0 无作用
    public int GroupOrder;//大于等于0:为大活动组时,活动位置的优先级 编号为0的排在同组第一
    public int ToolType;//1：指引获得横板 2：指引获得竖板  非1或2则不显示指引界面
    public string Tips;
    public string OccReward;//职能特权
    public int xd;//限定服务器 仅IOS不开放活动
    public string ShowID;//显示对象ID 配list.txt转换最终
    public string path;
    /// <summary>
    /// These three are NonSerialized runtime state; -1 marks that no value has been computed yet.
    /// </summary>
    [NonSerialized]
    public int CompleteState = -1;//0.未完成 1完成  2已领取 3活动不开启 4完成当前活动膜拜大点
    [NonSerialized]
    public int isOpen = -1;//计算开启活动
    [NonSerialized]
    public double ActivityValue = -1;//变量数

    public NodeOpenActivity()
    {
    }
}
