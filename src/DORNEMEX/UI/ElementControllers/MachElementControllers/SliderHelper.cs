using System.Collections.Generic;
using DORNEMEX.UI.Elements.MachElements;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
	/// <summary>
	/// Slider rows of a value list: each slider's choices are the values from its min to its max
	/// in steps, so the row's place in its set is where the slider stands.
	/// </summary>
	public class SliderHelper
	{
		public class SliderDef
		{
			public string id;
			public string label;
			public float min;
			public float max;
			public float step;

			public SliderDef(string id, string label, float min, float max, float step)
			{
				this.id = id;
				this.label = label;
				this.min = min;
				this.max = max;
				this.step = step;
			}

			public int StepCount()
			{
				return UnityEngine.Mathf.RoundToInt((max - min) / step);
			}

			public float ValueAt(int step_idx)
			{
				return min + step_idx * step;
			}

			/// <summary>
			/// The nearest step to a value, kept within the slider.
			/// </summary>
			public int StepOf(float value)
			{
				return UnityEngine.Mathf.Clamp(UnityEngine.Mathf.RoundToInt((value - min) / step), 0, StepCount());
			}
		}

		private readonly Dictionary<string, SliderDef> m_defs = new Dictionary<string, SliderDef>();

		public SliderHelper(List<SliderDef> defs)
		{
			foreach (SliderDef def in defs)
			{
				m_defs[def.id] = def;
			}
		}

		/// <summary>
		/// The slider's row; choice ids are the step numbers, payloads the values. It starts at min.
		/// </summary>
		public MachVListSubDataElement MakeSlider(string id)
		{
			SliderDef def = m_defs[id];
			var nodes = new List<MachVListBasicControlNode>();
			for (int i = 0; i <= def.StepCount(); i++)
			{
				float value = def.ValueAt(i);
				nodes.Add(new MachVListBasicControlNode(i.ToString(), value.ToString("0.##"), value));
			}
			return new MachVListSubDataElement(def.id, def.label, nodes, null);
		}

		public float GetValFromController(MachBasicVerticalListController controller, string id)
		{
			return controller.GetPayloadById<float>(id);
		}

		/// <summary>
		/// Moves the slider to the step nearest the value.
		/// </summary>
		public void SetValInController(MachBasicVerticalListController controller, string id, float value)
		{
			controller.SetSubControlSelectedById(id, m_defs[id].StepOf(value).ToString());
		}
	}
}
