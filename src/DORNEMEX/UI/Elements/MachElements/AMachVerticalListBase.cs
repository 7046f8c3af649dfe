using System.Collections;
using UnityEngine;

namespace DORNEMEX.UI.Elements.MachElements
{
	/// <summary>
	/// Base of the rows of a vertical or horizontal list of value controls. A row shows its data
	/// element and, through its switch, the element's value.
	/// </summary>
	public abstract class AMachVerticalListBase : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMachVListControlDisplayable
	{
		protected IMachMenuButtonDisplayable m_data;

		public abstract void SetData(IMachMenuButtonDisplayable data);

		public abstract void OnSelected();

		public abstract void OnDeselected();

		public virtual IEnumerator OnInteracted()
		{
			yield break;
		}

		public abstract IEnumerator Increment(bool is_at_edge);

		public abstract IEnumerator Decrement(bool is_at_edge);

		public abstract void InitVisuals(bool is_at_low_edge, bool is_at_high_edge, DORNEMEXAnimationSystem anim_system);

		public abstract void SetArrowStatus(bool is_at_low_edge, bool is_at_high_edge);

		public abstract void SetEnabled(bool enable);

		/// <summary>
		/// Rows without a title label ignore it.
		/// </summary>
		public virtual void SetTitle(string title)
		{
		}

		public virtual GameObject GetAttachPoint()
		{
			return null;
		}

		/// <summary>
		/// These read the data, so SetData must have run.
		/// </summary>
		public bool IsEnabled()
		{
			return m_data.IsEnabled();
		}

		public bool IsSelectable()
		{
			return m_data.IsSelectable();
		}

		public bool IsVisible()
		{
			return m_data.IsVisible();
		}
	}
}
