using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

namespace Defiance.SaveSystem
{
	/// <summary>
	/// Special header class representing /reference-header.json, for efficiency and remove some of GameSavingV2's complexity.
	/// 
	/// The primary reason behind this is that the addition of the global save system feature requires the reference header to be loaded asynchronously, and the load CoRoutine function call for the original reference header is asynchronous and centralized too deep to allow for this.
	/// </summary>
	[Serializable][SaveById]
	public class HeaderData
	{
		[SaveInternalRequisite]
		public SortedDictionary<string, Type> typeAliases;
		
		[SaveInternalRequisite]
		public List<InstanceFileInfo> instanceFileInfo = new List<InstanceFileInfo> (INSTANCE_ESTIMATE_COUNT);

		/// <summary>
		/// This only presizes the list's capacity. The list grows past 7000 as needed, so it is not
		/// a cap on instances.
		/// </summary>
		private const int INSTANCE_ESTIMATE_COUNT = 7000;

		private object lockInfo = new object ();

		public void AddInstance (string typeAlias, string referenceName, SaveInstanceMethod saveMethod)
		{
			var infoItem = new InstanceFileInfo
			{
				typeAlias = typeAlias,
				referenceName = referenceName,
				saveMethod = saveMethod
			};
			
			// Adds from several threads are serialized by lockInfo. Sort does not take this lock,
			// so call it only once adding has finished.
			lock (lockInfo) {
				instanceFileInfo.Add (infoItem);
			}
		}

		public void Sort ()
		{
			// This swaps in a new list ordered by referenceName. OrderBy is stable, so equal names
			// keep their insertion order.
			instanceFileInfo = instanceFileInfo.OrderBy (x => x.referenceName).ToList ();
		}
	}

	[Serializable]
	public class InstanceFileInfo
	{
		[SaveInternalRequisite]
		public string referenceName;

		[SaveInternalRequisite]
		public string typeAlias;
		
		[SaveInternalRequisite]
		public SaveInstanceMethod saveMethod;
	}
}
