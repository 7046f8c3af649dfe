using System.Collections.Generic;
using UnityEngine;

namespace DORNEMEX.UI.Elements.MachElements
{
	/// <summary>
	/// A list row whose value is one of a set of choices. The row's display values come from the
	/// selected choice: its label, its payload as a number, colour or sprite, and where it stands in
	/// the set as a fraction (for sliders).
	/// </summary>
	public class MachVListSubDataElement : AMachVListSubDataElement
	{
		public MachVListSubDataElement(string id, string title, List<MachVListBasicControlNode> values, string selected_id)
			: base(id, title, values, selected_id)
		{
		}

		public MachVListSubDataElement(string id, string title, int int_value, List<MachVListBasicControlNode> values, string selected_id)
			: base(id, title, int_value, values, selected_id)
		{
		}

		public MachVListSubDataElement(string id, string title, List<MachVListBasicControlNode> values, bool is_enabled, bool is_selectable, bool is_visible, string selected_id)
			: base(id, title, values, is_enabled, is_selectable, is_visible, selected_id)
		{
		}

		/// <summary>
		/// The choice selected at the last snapshot and what its payload read then (a colour or a
		/// decal is edited in place, so the same choice can hold another value later).
		/// </summary>
		private int m_snapshot_idx = -1;
		private string m_snapshot_payload;

		private object selected_payload()
		{
			return m_selected_idx >= 0 && m_selected_idx < m_values.Count ? m_values[m_selected_idx].payload : null;
		}

		private string selected_payload_state()
		{
			object payload = selected_payload();
			return payload != null ? payload.ToString() : null;
		}

		/// <summary>
		/// Only the first max_choices values can be picked; a selection past them moves to the last.
		/// </summary>
		public override void SetNumberOfChoices(int max_choices)
		{
			m_max_count = max_choices;
			m_selected_idx = Mathf.Min(m_selected_idx, m_max_count - 1);
		}

		public override void SaveSnapshot()
		{
			m_snapshot_idx = m_selected_idx;
			m_snapshot_payload = selected_payload_state();
		}

		/// <summary>
		/// Another choice selected, or the selected one's payload changed, since SaveSnapshot.
		/// </summary>
		public override bool ChangedFromSnapshot()
		{
			return m_selected_idx != m_snapshot_idx || selected_payload_state() != m_snapshot_payload;
		}

		/// <summary>
		/// The selected choice's place in the set, 0 for the first and 1 for the last.
		/// </summary>
		public override float GetFloatValue()
		{
			return m_max_count > 1 ? (float)m_selected_idx / (m_max_count - 1) : 0f;
		}

		/// <summary>
		/// An int choice gives itself; otherwise the row's own number.
		/// </summary>
		public override int GetInt()
		{
			object payload = selected_payload();
			return payload is int ? (int)payload : m_int_value;
		}

		public override Color GetColor()
		{
			object payload = selected_payload();
			if (payload is Color)
			{
				return (Color)payload;
			}
			DORNEMEXColorPickerColor picker_color = payload as DORNEMEXColorPickerColor;
			return picker_color != null ? picker_color.GetColor() : base.GetColor();
		}

		public override Sprite GetImage()
		{
			return selected_payload() as Sprite;
		}
	}
}
