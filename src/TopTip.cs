/// <summary>
/// Plain data record of an id, name, sid and functionType.
/// </summary>
internal class TopTip
{
	public int id;

	public string name;

	public int sid;

	public int functionType;
}
