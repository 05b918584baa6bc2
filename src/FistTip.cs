/// <summary>
/// Plain data record of an id, positionID, name and secondeType string array.
/// </summary>
internal class FistTip
{
	public int id;

	public int positionID;

	public string name;

	public string[] secondeType;
}
