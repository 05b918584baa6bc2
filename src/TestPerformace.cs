/*
 * Profiles pairs of string and collection operations by wrapping each step in NDKSporeMgr profiler
 * samples. TestString times string.Format against StringBuilder appends over the same five
 * strings. TestLinkedListDictionary times LinkedListDictionary against Dictionary for writing,
 * reading, querying and removing. Both dictionary tests share one test list that is filled once
 * and reused on later calls, and each clears its collection before writing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;

public static class TestPerformace
{
	static string[] tsffargvs = new string[] { "test1", "test2","test3","test4","test5"};
	static string tsffs="{0}+{1}+{2}+{3}+{4}";

	public static  void TestString()
	{
		TestStringFormatFunction();
		TestStringBuilder();

	}

	static  void TestStringFormatFunction()
	{
		NDKSporeMgr.Instance.ProfierBeginSample("Test string.format");
		// The result is discarded; only the time between the two samples matters.
		string sb = string.Format(tsffs, tsffargvs);
		NDKSporeMgr.Instance.ProfierEndSample();
	}

	
	static  void TestStringBuilder()
	{
		NDKSporeMgr.Instance.ProfierBeginSample("Test StringBuilder");
		StringBuilder sb = new StringBuilder ();
		// Appends the format template itself followed by each argument, without substituting
		// placeholders.
		sb.Append (tsffs);
		for (int i=0;i<tsffargvs.Length;i++){
			sb.Append (tsffargvs [i]);
		}

		string a = sb.ToString ();
		NDKSporeMgr.Instance.ProfierEndSample();
	}


	static List<string> testData = new List<string>();
	static TeldeRia.Util.LinkedListDictionary<string,string> linkedDic= new TeldeRia.Util.LinkedListDictionary<string, string>();
	static Dictionary<string,string> dic= new Dictionary<string, string>();

	public static void TestLinkedListDictionary()
	{
		InitTestData();		
		DoTestLinkedListDictionary();		
		DoTestDictionary();
	}

	static void InitTestData()
	{	
		if (testData.Count == 0) {
			// 32 strings, each unique because it embeds the index; the random number only varies
			// the text.
			for (int i = 0; i < 32; i++) {
                testData.Add("sstestasasasdas:"+ i +"-" + UnityEngine.Random.Range(1,100f));
			}
		}
	}
		
	static void DoTestLinkedListDictionary()
	{	
		NDKSporeMgr.Instance.ProfierBeginSample("Test LinkedListDictionary - 写测试");
		linkedDic.Clear ();
		// Pairs each entry with the next, so 32 strings give 31 entries, and the last string is
		// never a key.
		for(int i = 0; i < testData.Count-1; i++)
		{
			linkedDic.AddLast (testData [i],testData[i+1]);
		}
		NDKSporeMgr.Instance.ProfierEndSample();

		NDKSporeMgr.Instance.ProfierBeginSample("Test LinkedListDictionary -  读测试");
		for (int i = 0; i < testData.Count-1; i++) {
			string value = linkedDic [testData [i]];
		}
		NDKSporeMgr.Instance.ProfierEndSample();

		NDKSporeMgr.Instance.ProfierBeginSample("Test LinkedListDictionary -  查询测试");
		// Queries only the first half, 16 keys with 32 strings.
		for (int i =0; i < testData.Count/2; i++) {
			string value;
			bool b = linkedDic.TryGetValue(testData [i],out value);

		}
		NDKSporeMgr.Instance.ProfierEndSample();

		NDKSporeMgr.Instance.ProfierBeginSample("Test LinkedListDictionary -  删除测试");
		for (int i = testData.Count/2; i < linkedDic.Count; i++) {
			linkedDic.Remove (testData [i]);
		}
		NDKSporeMgr.Instance.ProfierEndSample();
	}
		
	static void DoTestDictionary()
	{	
		NDKSporeMgr.Instance.ProfierBeginSample("Test Dictionary - 写测试");
		dic.Clear ();
		for(int i = 0; i < testData.Count-1; i++)
		{
			dic.Add (testData [i],testData[i+1]);
		}
		NDKSporeMgr.Instance.ProfierEndSample();

		NDKSporeMgr.Instance.ProfierBeginSample("Test Dictionary -  遍历测试");
		// This timing also includes the cost of logging every entry.
		foreach(var item in dic)
		{     
			NKDebugTool.Log(item.Key+"--"+item.Value);
		}
		NDKSporeMgr.Instance.ProfierEndSample();
		NDKSporeMgr.Instance.ProfierBeginSample("Test Dictionary -  读测试");
		for (int i = 0; i < testData.Count-1; i++) {
			string value = dic [testData [i]];
		}
		NDKSporeMgr.Instance.ProfierEndSample();

		NDKSporeMgr.Instance.ProfierBeginSample("Test Dictionary -  查询测试");
		for (int i = 0; i < testData.Count/2; i++) {
			string value;
			bool b = dic.TryGetValue(testData [i],out value);

		}
		NDKSporeMgr.Instance.ProfierEndSample();

		NDKSporeMgr.Instance.ProfierBeginSample("Test Dictionary -  删除测试");
		for (int i = testData.Count/2; i < dic.Count; i++) {
			dic.Remove (testData [i]);
		}
		NDKSporeMgr.Instance.ProfierEndSample();
	}
}
