/// <summary>
/// Carries data for the world boss notify view: two button flags converted from ints, where only 1
/// means true, four content strings, an enrollment money amount, and an end time that defaults to
/// -1 when omitted.
/// </summary>
public class WorldBossNotifyContext: UIFramework.BaseContext
{
	public bool btnState1 = true;
	public bool btnState2 = true;

	public string strContent1 = string.Empty;
	public string strContent2 = string.Empty;
	public string strContent3 = string.Empty;
	public string strContent4 = string.Empty;

	public int nEnRollMoney;

	public long endTime;

	public WorldBossNotifyContext(int state1,int state2,string str1,string str2,string str3,string str4,int money, long endTime = -1) : base(UIFramework.UIType.WorldBossNotifyView)
	{
		btnState1 = state1 == 1 ? true : false;
		btnState2 = state2 == 1 ? true : false;

		strContent1 = str1;
		strContent2 = str2;
		strContent3 = str3;
		strContent4 = str4;

		nEnRollMoney = money;

		this.endTime = endTime;
	}
}
