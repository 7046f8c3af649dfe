using DORNEMEX.GameState;
using DORNEMEX.Types;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace DORNEMEX
{
	/**
	 * This class provides Unlock information based on PlayerState.
	 */
	public class DLCUnlockManager : Singleton<DLCUnlockManager>, IDLCLoadable
	{
		private enum FileType
		{
			UNLOCK,
			AVAILABLE
		}

		// Always locked keys are list of categories:ids to identify what is to be locked.
		private List<string> m_ids;
		private List<string> m_available_ids;
		/// <summary>
		/// Entries use the lowercase "category:id" form from make_unlock_string.
		/// </summary>
		private static readonly List<string> s_always_unlocked = 
			new List<string>() {
				"event:fig_events"
			};

		public DLCUnlockManager()
		{
			m_ids = new List<string>();
			m_available_ids = new List<string>();

			// Register the loadable first time the singleton is created.
			DLCManager.AddDLCLoadable(this);
		}

		private static bool is_file_type(string filename, FileType t)
		{
			switch(t)
			{
			case FileType.UNLOCK:
				// Prefix matching is case-insensitive; files with neither prefix add nothing.
				return filename.ToLower().StartsWith("unlock_");
			case FileType.AVAILABLE:
				return filename.ToLower().StartsWith("available_");
			}

			return false;
		}
		
		private void clear_ids()
		{
			// Only unlock ids are cleared, so available ids from earlier loads or SetAvailable
			// calls remain.
			m_ids.Clear();
		}

		private void add_id(List<string> m_l, string id)
		{
			// Treat ids as uncased.
			id = id.ToLower();
			// Lowercasing before the duplicate check makes ids that differ only in case count as
			// one.
			if (!m_l.Contains(id))
			{
				m_l.Add(id);
			}
		}
		
		private void add_unlock_id(string id)
		{
			add_id(m_ids, id);
		}
		private void add_available_id(string id)
		{
			add_id(m_available_ids, id);
		}

		private void add_ids_from_dlc()
		{
			foreach(string filepath in DLCManager.GetAllFiles(DLCType.UNLOCK))
			{
				string filename = Path.GetFileName(filepath);
				string[] lines = File.ReadAllLines(filepath);
				foreach (string id in lines)
				{
					// The file type is decided by its name, so every line of a file goes to the
					// same list.
					if (is_file_type (filename, FileType.UNLOCK))
					{
						add_unlock_id (id);
					} else if (is_file_type (filename, FileType.AVAILABLE))
					{
						add_available_id (id);
					}
				}
			}

			// Sorting is required because IsAvailable uses BinarySearch.
			m_ids.Sort();
			m_available_ids.Sort();
		}
		private void add_available_ids(string[] ids)
		{
			foreach (string id in ids)
			{
				add_available_id(id);
			}

			// Re-sorted after each batch to keep BinarySearch valid.
			m_available_ids.Sort();
		}

		// Provide the ID format of unlock strings.
		private static string make_unlock_string(string category, string id)
		{
			return string.Format("{0}:{1}", category, id).ToLower ();
		}

		// Unlocks are permanent actions to PlayerState. They always return False has to be set to True first.
		//      Tests whether the unlock is a special exception or sub-type of DLC file found.
		private static bool is_unlocked_in_playerstate(string u)
		{
			var unlockList = GSProxy.playerState.GetUnlockList();
			return unlockList.HasUnlock(u);
		}
		private static bool is_always_unlocked(string u)
		{
			return s_always_unlocked.Contains (u);
		}

		// IDLCLoadable
		IEnumerator IDLCLoadable.LoadDLC()
		{
			clear_ids ();
			add_ids_from_dlc();

			yield break;
		}
		
		//	Unlocking
		public bool IsUnlocked(string category, string id)
		{
			string key = make_unlock_string(category, id);
			// m_ids is sorted by add_ids_from_dlc, so BinarySearch is valid.
			return is_always_unlocked(key) || m_ids.BinarySearch(key) >= 0 || is_unlocked_in_playerstate(key);
		}
		public void SetUnlocked(string category, string id)
		{
			var unlockList = GSProxy.playerState.GetUnlockList();
			unlockList.AddUnlock(make_unlock_string(category, id));
		}

		//	Locking-Only - MAKE AVAILABLE (IS NOW DEPRECATED)
		public void SetAvailable(string[] ids)
		{
			add_available_ids(ids);
		}
		public bool IsAvailable(string category, string id)
		{
			// Use binary search assuming list has been sorted.
			if(IsUnlocked(category, id)){
				return true;
			}
			string key = make_unlock_string(category, id);
			// The key is lowercased to match the stored ids.
			return m_available_ids.BinarySearch(key) >= 0;
		}
	}
}
