/*
 * Hands out inspector-assigned fallback sprites for a driver headshot, a custom team logo and a
 * car number icon through static getters on the singleton instance.
 */
using UnityEngine;
using DORNEMEX.Types;

namespace DORNEMEX.UI
{
	public class UIAssetWarehouse : MonoSingleton< UIAssetWarehouse >
	{
		[SerializeField]
		private Sprite defaultDriverHeadShot;

		[SerializeField]
		private Sprite genericCustomTeamLogo;

		[SerializeField]
		private Sprite genericCarNumberIcon;

		public static Sprite GetCustomHeadshot()
		{
			return Instance.defaultDriverHeadShot;
		}

		public static Sprite GetCustomTeamLogo()
		{
			return Instance.genericCustomTeamLogo;
		}

		public static Sprite GetGenericCarNumberIcon()
		{
			return Instance.genericCarNumberIcon;
		}
	}
}
