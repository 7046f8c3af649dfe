/*
 * Serializable pair of an asset bundle name and a scene name.
 */
using System;
using UnityEngine.Networking;
using DORNEMEX.GameState;

namespace DORNEMEX.TrackData
{
	[Serializable]
	public class TrackAssetInfo
	{
		public string assetBundle;
		public string sceneName;
	}
}
