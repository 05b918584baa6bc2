/*
 * Shows available physical memory on a Text, sampled through the Windows kernel32
 * GlobalMemoryStatus call every tenth frame, with the lowest and highest values seen. The object
 * survives scene loads so the extremes cover the whole session.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;

public class MemoryCheck : MonoBehaviour
{
	[DllImport("kernel32")]
	public static extern void GlobalMemoryStatus(ref MEMORY_INFO meminfo);
	public struct MEMORY_INFO
	{
		public uint dwLength; //当前结构体大小
		public uint dwMemoryLoad;  //当前内存使用率
		public ulong dwTotalPhys; //总计物理内存大小
		public ulong dwAvailPhys;  //可用物理内存大小
		public ulong dwTotalPageFile; //总计交换文件大小
		public ulong dwAvailPageFile;  //可用交换文件大小
		public ulong dwTotalVirtual;  //总计虚拟内存大小
		public ulong dwAvailVirtual;  //可用虚拟内存大小
	}
	
	public UnityEngine.UI.Text mtext;
	private long avaliableMb;
	private long tatolMb;
	private long curMb;
	/// <summary>
	/// Starting at long.MaxValue, with the maximum at 0, lets the first sample set both.
	/// </summary>
	private long minAvaliabMb = long.MaxValue;
	private long maxAvaliabMb;
	void Awake()
	{
		DontDestroyOnLoad (this.gameObject);

	}
	void Update ()
	{
		if (Time.frameCount % 10 == 0) 
		{
			GetMemoryStatus();
		}
	}
	
	
	void GetMemoryStatus()
	{
		MEMORY_INFO mi = new MEMORY_INFO();
		mi = new MEMORY_INFO();
		 GlobalMemoryStatus(ref mi);
		// Bytes to megabytes by two truncating divisions by 1024: 8589934592 bytes gives 8192.
		avaliableMb = Convert.ToInt64(mi.dwAvailPhys.ToString()) / 1024 / 1024;
		tatolMb = Convert.ToInt64(mi.dwTotalPhys.ToString()) / 1024 / 1024;
		if(maxAvaliabMb < avaliableMb)
		    maxAvaliabMb = avaliableMb;
		if(minAvaliabMb > avaliableMb)
			minAvaliabMb = avaliableMb;
		mtext.text = string.Format("curAvaliabMb：{0}M--minMb:{1}M,maxMb{2}M",avaliableMb.ToString(),minAvaliabMb.ToString(),maxAvaliabMb.ToString());
	}

}
