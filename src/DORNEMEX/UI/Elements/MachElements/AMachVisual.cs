using UnityEngine;

namespace DORNEMEX.UI.Elements.MachElements
{
	/// <summary>
	/// Base of the list visuals: holds the animation system the visual plays its animations on.
	/// </summary>
	public abstract class AMachVisual : MonoBehaviour
	{
		protected DORNEMEXAnimationSystem m_anim_system;

		public void SetAnimSystem(DORNEMEXAnimationSystem anim_system)
		{
			m_anim_system = anim_system;
		}
	}
}
