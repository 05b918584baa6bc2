namespace TeldeRia.Common.Enum
{
	/// <summary>
	/// The values are single bits, 1 to 16, so states can be combined with OR. For example,
	/// HitFly|KnockDown is 6.
	/// </summary>
	public enum GameCharacterState_Type
	{
		Stiffness = 1, //controlpoint
		HitFly = 2,    //hitted point
		KnockDown = 4, //down
		GetUp = 8,     //getup
		Grab = 16	   //grabbed point
	}
}
