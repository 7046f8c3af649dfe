using System.Collections;
using UnityEngine;

namespace DORNEMEX.UI.Elements.MachElements
{
	/// <summary>
	/// A list row with a value control inside it: it animates the value stepping up or down and
	/// shows whether the value sits at either end.
	/// </summary>
	public interface IMachVListControlDisplayable
	{
		IEnumerator Increment(bool is_at_edge);

		IEnumerator Decrement(bool is_at_edge);

		void InitVisuals(bool is_at_low_edge, bool is_at_high_edge, DORNEMEXAnimationSystem anim_system);

		void SetArrowStatus(bool is_at_low_edge, bool is_at_high_edge);

		void SetEnabled(bool enable);

		void SetTitle(string title);

		GameObject GetAttachPoint();
	}
}
