using TeldeRia.Common.Data;
using JalraNia;
using UnityEngine;
using System.Collections.Generic;

namespace TeldeRia.Common.Resource
{
	/// <summary>
	/// Holds names of pools that the low-memory unload in TeldeRiaObjectPool.Update must skip while
	/// this instance exists.
	/// </summary>
	public class PelrovoResManager
	{
		private static PelrovoResManager _instance = null;
		public List<string> poolList = new List<string>();

		public PelrovoResManager(){
		}

		public static PelrovoResManager instance{
			get{
				return _instance;
			}
		}
		/// <summary>
		/// Replaces any earlier instance, so names added before are dropped.
		/// </summary>
		public static PelrovoResManager Create(){
			_instance = new PelrovoResManager ();
			return _instance;
		}

		public void AddPool(string name){
			poolList.Add (name);
		}

		public void RemovePools(){
		}

	}
}
