/// <summary>
/// TeamOpearType is the OpearType of a book-case request (1 put in, 2 take out).
/// </summary>
public class TeamCheckResult
{
    public enum TeamOpearType
    {
        TeamOpear_Book_Put = 1,
        TeamOpear_Book_Get = 2,
    }
}
