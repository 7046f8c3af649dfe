/*
 * Tire assets: a world prefab, a UI prefab, and low- and high-speed materials.
 */
using UnityEngine;

namespace DORNEMEX
{
	public interface ITireLoaderData
	{
		GameObject prefab { get; }
		GameObject uiPrefab { get; }
		Material lowSpeedMaterial { get; }
		Material highSpeedMaterial { get; }
	}
}
