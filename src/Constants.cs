/*
 * Shared static values for the slot display: three ring and body colours, a small resettable
 * record type, reel name lists and four result positions.
 */
using System.Collections.Generic;
using UnityEngine;

public class Constants
{
	/// <summary>
	/// Each property builds a new Color on every read, so changing the returned value does not
	/// alter later reads.
	/// </summary>
	public static Color SlotInactiveRingColor
	{
		get
		{
			return new Color( 35f / 1000f, 0.2f, 0.38f, 1f );
		}
	}

	public static Color SlotMatchingRingColor
	{
		get
		{
			return new Color( 87f / 100f, 7f / 25f, 1, 0.35f );
		}
	}

	public static Color SlotMatchingBodyColor
	{
		get
		{
			return new Color( 1, 4f / 25f, 97f / 100f, 0.25f );
		}
	}

	public class LaPaBuff
	{
	    public int ID;
	    public int time;
	    public int multiple;
	    public int num;

		/// <summary>
		/// The constructor and ReSet both leave all four fields at zero, so a reused instance can
		/// be cleared in place.
		/// </summary>
		public LaPaBuff()
		{
			ReSet ();
		}

		public void ReSet()
		{
			ID = 0;
			time = 0;
			multiple = 0;
			num = 0;
		}
	}

	/// <summary>
	/// This equals the nine entries in reelNames1.
	/// </summary>
	public static int reelMeshCount = 9;
	public static string bigGiftSelect7 = "7";
	public static List<string> reelNames1 = new List<string> { "chongzhi_01", "chongzhi_02", "chongzhi_03", "chongzhi_04", "chongzhi_05", "chongzhi_06", "chongzhi_07", "chongzhi_08", "chongzhi_09" };
	public static List<string> reelNames2 = new List<string> { "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "20" };
	public static List<string> reelNames3 = new List<string> { "1ci", "2ci", "3ci", "4ci", "5ci" };

	public static List<string> reelNames4 = new List<string> { "60m", "100m", "150m", "300m", "4f", "5f", "10f", "20f", "30f", "60f" };

	/// <summary>
	/// The four positions share y and z and step down in x, from 0.36 to -0.46.
	/// </summary>
	public static List<Vector3> resultPos = new List<Vector3> { new Vector3 (0.36f, 0f, 0.33f), new Vector3 (0f, 0f, 0.33f), new Vector3 (-0.23f, 0f, 0.33f), new Vector3 (-0.46f, 0f, 0.33f) };
}
