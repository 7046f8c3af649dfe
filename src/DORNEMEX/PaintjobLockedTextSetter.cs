/*
 * On Start, fills the serialized lock label with a store hint on platforms that have a
 * marketplace, or an ownership notice otherwise; a missing label is skipped.
 */
using UnityEngine;

namespace DORNEMEX
{
	public class PaintjobLockedTextSetter : MonoBehaviour
	{
		[SerializeField]
		private TMPro.TextMeshProUGUI m_lock_text;

		private void set_lock_text()
		{
			if(m_lock_text != null)
			{
				if(CommonPlatformUtils.PlatformHasMarketplace())
				{
					m_lock_text.text = "Visit store for more details";
				}
				else
				{
					m_lock_text.text = "You do not own this content";
				}
			}
		}

		void Start()
		{
			set_lock_text();
		}
	}
}
