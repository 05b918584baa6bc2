/// <summary>
/// Plain data record of an id, functionID, name and topType string array.
/// </summary>
internal class SecondeTip
{
	public int id;

	public int functionID;

	public string name;

	public string[] topType;
}
