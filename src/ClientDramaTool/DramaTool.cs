/*
 * Parses delimited text such as "1.5,2,3" into Unity vectors, logging and returning a zero vector
 * when the text is null, empty or splits into the wrong number of parts.
 */
using System.Globalization;
using UnityEngine;

namespace ClientDramaTool
{
	public class DramaTool 
	{

		public static Vector3 getVector3FromStr(string str,char splChar = ',')
		{
			Vector3 toReturn;
			if(string.IsNullOrEmpty(str))
			{
				debugLog("str",str);
				return Vector3.zero;
			}
			
			// Split keeps empty parts, so "1,,3" passes the count check and float.Parse then
			// throws on the empty part.
			string[] strs = str.Split(splChar);
			if(strs.Length != 3)
			{
				debugLog("str数据 分割出多余3或者少于3的数据",str);
				return Vector3.zero;
			}
			
			// InvariantCulture makes a dot the decimal separator whatever the device locale is.
			float x = float.Parse(strs[0], CultureInfo.InvariantCulture);
			float y = float.Parse(strs[1], CultureInfo.InvariantCulture);
			float z = float.Parse(strs[2], CultureInfo.InvariantCulture);
			
			toReturn = new Vector3(x,y,z);
			return toReturn;
		}
		
		public static Vector2 getVector2FromStr(string str,char splChar = ',')
		{
			Vector2 toReturn;
			if(string.IsNullOrEmpty(str))
			{
				debugLog("str",str);
				return Vector2.zero;
			}
			
			string[] strs = str.Split(splChar);
			if(strs.Length != 2)
			{
				debugLog("str数据 分割出多余2或者少于2的数据",str);
				return Vector2.zero;
			}
			
			float x = float.Parse(strs[0]);
			float y = float.Parse(strs[1]);
			
			toReturn = new Vector2(x,y);
			return toReturn;
		}
		private static void debugLog(string info,string info1)
		{
			NKDebugTool.LogError(string.Format("---------------->>> DramaTool:剧情数据解析错误{0} == {1}", info , info1));
		}
	}
}
