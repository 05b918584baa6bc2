/// <summary>
/// Context tied to the WorldAnswerView UI type, passing that view a WorldAnswerData whose public
/// fields the caller fills.
/// </summary>
public class WorldAnswerContent : UIFramework.BaseContext
{
	public WorldAnswerData worldData;

	public WorldAnswerContent(WorldAnswerData data)
		: base(UIFramework.UIType.WorldAnswerView)
	{
		worldData = data;
	}
}
public class WorldAnswerData
{
	public int answerType;

	public int questionID;

	public int allTime;

	public int rightId;

	public int roleId;

	public string roleName;

	public int leftTime;

	public int rightAnswer;
}
