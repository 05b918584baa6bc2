/// <summary>
/// Holds one activity's configuration as plain public fields with no methods or checks, and is
/// marked System.Serializable so that serializers which honour that attribute can write and read it
/// as a whole.
/// </summary>
[System.Serializable]
public class ActivityItemData
{
    //排序
    public int                                  NO;
    //唯一ID
    public int                                  Id;
    //名称
    public string                               Name;
    //图片ID
    public string                               Icon;
    //类型
    public int[]                                Type1;
    //子类型
    public int[]                                Type2;
    //类型3
    public int                                  Type3;
    //类型4
    public int                                  Type4;
    //导向哪个页面
    public string                               GotoId;
    //者要满足任务完成条件
    public int                                  Questif;
    //等级限制
    public int                                  Minlevel;
    //等级限制
    public int                                  Maxlevel;

    //新手指引
    public int                                  Guideif;
    //消耗活力
    public int                                  Vitality;

    //日完成次数
    public int                                  Times1;

    /// <summary>
    /// Stored as free text; nothing in this class checks or parses its format.
    /// </summary>
    public string                               TimesIncreaseType;
    
    /// <summary>
    /// Kept apart from Times1, and like every int field here it stays 0 when absent from the source
    /// data.
    /// </summary>
    public int                                  Times2;
    //人数
    public int                                  Person;
    //开放时间
    public string                               Mon;
    /// <summary>
    /// Tue through Sun follow Mon under the same opening-time comment, one string per weekday, with
    /// no format enforced.
    /// </summary>
    public string                               Tue;
    public string                               Wed;
    public string                               Thu;
    public string                               Fri;
    public string                               Sat;
    public string                               Sun;
    //活动说明
    public string                               Info;

    //活动奖励
    public string                               Reward;

    /// <summary>
    /// Defaults to 0 if unset.
    /// </summary>
    public int                                  PerHuoyue;

    /// <summary>
    /// Defaults to 0 if unset.
    /// </summary>
    public int                                  HuoyueTimes;
}
