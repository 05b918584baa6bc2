namespace GameModule.Impact
{
    /// <summary>
    /// The speed curve of a hit reaction's movement, in the same "start,duration,speed,..." form
    /// as CurveInfo.
    /// </summary>
    public class CurveMoveInfo : CurveInfo
    {
        public CurveMoveInfo(string data)
            : base(data)
        {
        }
    }
}
