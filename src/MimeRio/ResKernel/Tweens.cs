/// <summary>
/// Callback types for tweens and value changes, with enums for UI move directions and mount unlock
/// terms.
/// </summary>
public delegate void TweenDelegate();
public delegate void TweenDelegate<T>(T time);
public enum UIMoveType
{
    none,
    leftToRight,
    rightToLeft,
    mainSkill,
    upToDown,
    downToUp
}

public enum UnlockMount
{
    Unlock = -1,
    Three = 3,
    Seven = 7,
    Thirty = 30,
    Forever = 999
}
public delegate void ValueChange(int index);

public delegate void ValueChange2();

