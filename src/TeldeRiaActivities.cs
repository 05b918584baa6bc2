// Pay activity ids asked for with QueryPayActiveInfo (the ActivityTypes id space).
public enum TeldeRiaActivities
{
    DoubleExp = 2
}
