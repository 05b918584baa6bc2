/*
 * Debug overlay that counts asset bundle paths reported as loaded or unloaded and lists those
 * added since a snapshot. mInstance lazily creates the singleton, from the View/AssetBuddleList
 * prefab when open is set or as a bare GameObject otherwise. With open false, Awake skips the UI
 * lookups and Statistic returns at once. ClickReset takes the snapshot, and ClickDiff shows or
 * saves the difference.
 */
using UnityEngine;
using UnityEngine.Profiling;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;

public class GetLoadUnLoadData : MonoBehaviour {
	private static bool open = false;
	private static GetLoadUnLoadData _mInstance;
	Button BtnReset;
	Button BtnDiff;
	Button BtnClose;
	Text CountText;
	Text Desc;
	public int curCount;
	Text curMonoText;
	Text monoText2;
	private string tempString = string.Empty;
	public StatisticType StatisType = StatisticType.LOG;

	public enum StatisticType
	{
		TXT,
		LOG
	}

	public static GetLoadUnLoadData mInstance
	{
		get
		{
			if(null == _mInstance)
			{
				if (open)
				{
					GameObject source = Instantiate(Resources.Load("View/AssetBuddleList")) as GameObject;
					source.name = "AssetBuddleList";
					_mInstance = source.GetComponent<GetLoadUnLoadData>();
				}
				else
				{
					GameObject obj = new GameObject("AssetBuddleList");
					_mInstance = obj.AddComponent<GetLoadUnLoadData>();
				}
			}
			return _mInstance;
		}
	}

	GameObject ScrollView;
	StreamWriter swriter; 
	public void Statistic(string path, bool load)
	{
		if (!open)
			return;

		if (load) {
			// A path loaded twice is listed twice, and each unload removes one copy.
			buddleList.Add (path);
		} else if (buddleList.Contains (path)) {
			buddleList.Remove (path);
		}
		curCount = buddleList.Count;
		CountText.text = "ab数" + curCount + "\n+old+"+buddleList2.Count; 
		// Integer division gives whole megabytes: 157,286,400 bytes shows as 150MB.
		curMonoText.text = "curMo:" + Profiler.GetMonoUsedSizeLong () / 1024 / 1024+"MB";
	}

	void Awake()
	{
		DontDestroyOnLoad (this.gameObject);

		// These lookups need the prefab's children, so they run only when the instance came from
		// the prefab.
		if (open) {
			transform.Find("BtnReset").GetComponent<Button>().onClick.AddListener(ClickReset);
			BtnReset = transform.Find("BtnReset").GetComponent<Button>();

			transform.Find("BtnDiff").GetComponent<Button>().onClick.AddListener(ClickDiff);
			BtnDiff = transform.Find("BtnDiff").GetComponent<Button>();

			transform.Find("BtnClose").GetComponent<Button>().onClick.AddListener(ClickClose);
			ScrollView = transform.Find("ScrollView").gameObject;
			ScrollView.SetActive(false);
			CountText = transform.Find("CountText").GetComponent<Text>();
			Desc = ScrollView.transform.Find("Viewport/Content/Prop_Desc").GetComponent<Text>();

			curMonoText = transform.Find("monoText").GetComponent<Text>();
			monoText2 = transform.Find("monoText2").GetComponent<Text>();
		}

		buddleList2.Clear ();
		buddleList.Clear () ;
	}

	void ClickClose()
	{
		// Each press first closes the description view if it is open; otherwise it toggles the
		// Reset and Diff buttons together.
		if (ScrollView.gameObject.activeSelf)
		{
			ScrollView.SetActive(false);
		}
		else if (BtnReset.gameObject.activeSelf)
		{
			BtnReset.gameObject.SetActive(false);
			BtnDiff.gameObject.SetActive(false);
		}
		else
		{
			BtnReset.gameObject.SetActive(true);
			BtnDiff.gameObject.SetActive(true);
		}
	}

	void ClickDiff()
	{
		int count = 0;
		tempString = "|";
		for (int i=0;i< buddleList.Count;i++)
		{
			// Each new path is written as path|position in buddleList on its own line, after the
			// count. Paths unloaded since the snapshot are not shown.
			if (!buddleList2.Contains(buddleList[i])){
				count++;
				tempString+= buddleList[i] + "|" +i+"\n";
			}
		}

		if (StatisType == StatisticType.LOG)
		{
			Desc.text = count + tempString;
			ScrollView.SetActive(true);
		}
		else if (StatisType == StatisticType.TXT)
		{
			// TXT mode replaces ABList.txt under Application.dataPath with the same text.
			FileInfo t = new FileInfo (Application.dataPath + "/ABList.txt");

			if (t.Exists) {
				t.Delete ();
				t.Refresh ();
			}

			swriter = t.CreateText ();
			swriter.WriteLine (count + tempString);   
			swriter.Flush ();
			swriter.Dispose ();   
			swriter.Close ();
		}
	}

	void ClickReset()
	{
		// Takes a copy, so later loads and unloads leave the snapshot unchanged.
		buddleList2 = new List<string>(buddleList);
		CountText.text = "ab数" + curCount + "\n+old+"+buddleList2.Count; 
		monoSize = Profiler.GetMonoUsedSizeLong ();
		monoText2.text = "oldMo:" +Profiler.GetMonoUsedSizeLong () / 1024 / 1024+"MB";
	}
	public List<string> buddleList = new List<string>();
	public List<string> buddleList2 = new List<string>();
	private long monoSize;
}
