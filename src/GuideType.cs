// Guide windows that GonglueGuideUIView opens by an id below 1000 instead of a goods id; 4 is the gem one.
public static class GuideType
{
    public const int NeedGem = 4;
}
