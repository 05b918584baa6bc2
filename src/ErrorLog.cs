/*
 * While Debug is set, writes error, exception and assert log messages to error.txt under the
 * persistent data path, one line each as time|message @ stack trace. Awake deletes any earlier
 * file, so each run starts with an empty log.
 */
using UnityEngine;
using System.IO;
using System;

public class ErrorLog : MonoBehaviour{
	public bool Debug;
	StreamWriter swriter; 

	void Awake()
	{
		DontDestroyOnLoad (this.gameObject);

		Application.logMessageReceived += LogCallBack;

		FileInfo t = new FileInfo(Application.persistentDataPath+"/error.txt");
		if (t.Exists) {
			t.Delete();
			t.Refresh();
		}
	}

	void LogCallBack (string condition, string stackTrace, LogType type)
	{
		if (!Debug)
			return;

		switch(type)
		{
		case LogType.Error:
		case LogType.Exception:
		case LogType.Assert:
			string contents = DateTime.Now+"|"+condition+" @ "+stackTrace+ string.Empty;
			FileInfo t = new FileInfo(Application.persistentDataPath+"/error.txt");
			if (!t.Exists)
			{   
				swriter = t.CreateText();   
			}
			else
			{
				swriter = t.AppendText();   
			}
			swriter.WriteLine(contents);   
			swriter.Flush();
			swriter.Dispose();   
			swriter.Close();
			break;
		}
	}
}
