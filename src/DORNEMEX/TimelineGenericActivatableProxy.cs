using DORNEMEX.CarManager;
using System;
using UnityEngine;

namespace DORNEMEX
{
	/// <summary>
	/// Generic proxy whose activation target is a parent object gathering flag-waver meshes.
	/// </summary>
	public class TimelineGenericActivatableProxy : BaseTimelineGenericProxy
	{
		private enum ActivatableType
		{
			STATIC_FLAG_WAVERS
		}

		[SerializeField]
		private ActivatableType m_type;

		private static bool name_indicates_waver(string name)
		{
			// Matches are case-insensitive prefixes of the object name.
			string[] patterns = new string[] {
				"flagwaver"
				,"CrowdMale_Body01_Dirt"
			};
			for (int i = 0; i < patterns.Length; ++i)
			{
				string p = patterns[i].ToLower();
				if (name.ToLower().StartsWith(p))
				{
					return true;
				}
			}
			return false;
		}
		private static GameObject find_flag_wavers()
		{
			// This function's intent is to find assets for players to add that are similarly named, and stow them under a convenient parent transform to make implied transforms easier to set up.
			// If another similarly named fixed asset is found to parent up, add it here.
			GameObject[] found_objects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
			const string under_parent_name = "Flagwavers (relocated in hierarchy)";
			GameObject under_parent = GameObject.Find(under_parent_name);
			// Reuses an existing parent found by name, so repeated calls do not create duplicate
			// parents.
			if (under_parent == null)
			{
				under_parent = new GameObject(under_parent_name);
			}

			if (found_objects != null)
			{
				for (int i = 0; i < found_objects.Length; ++i)
				{
					// Only objects with a MeshFilter are moved, which skips empty parents and
					// non-mesh nodes that share the prefix.
					MeshFilter mf = found_objects[i].GetComponent<MeshFilter>();
					if (mf == null)
					{
						continue;
					}
					if (name_indicates_waver(found_objects[i].name))
					{
						found_objects[i].transform.SetParent(under_parent.transform);
					}
				}
			}
			return under_parent;
		}
		protected override GameObject find_target()
		{
			switch (m_type)
			{
			case ActivatableType.STATIC_FLAG_WAVERS:
				return find_flag_wavers();
			}
			// Any unhandled type gives no target.
			return null;
		}

		// BaseTimelineTargetProxy API
		public override TrackTypeFlags GetRequiredTracks()
		{
			return TrackTypeFlags.ACTIVATION;
		}
	}
}
