/*
 * Holds two constant relative paths for the diamond market table, an XML one and a .txt one, plus
 * a static list that starts null.
 */
using UnityEngine;
using System.Collections;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Resource;
using System.Xml;



public class DiamondMarketCfg
{
	public  const string Config_DiamondMarket_Path = "Config/DiamondMarket.Xml";

	public  const string Config_DiamondMarket_Path_BINARY = "Config/DiamondMarket" + ".txt";
	
	private static ArrayList diamondMarketCfgList = null;

    

	

}
