using System;
using System.Collections.Generic;
using DORNEMEX.GameState;

namespace DORNEMEX.UI.Elements.MachElements
{
	/// <summary>
	/// Makes the choices of list rows and the common rows. A choice's id is its value written out
	/// (ToString), so rows are set to a value by that text.
	/// </summary>
	public static class MachDataElementUtil
	{
		public static MachVListBasicControlNode CreateControlNode<T>(T value, string label)
		{
			return new MachVListBasicControlNode(value.ToString(), label, value);
		}

		/// <summary>
		/// One choice a value, labelled with the value written out.
		/// </summary>
		public static List<MachVListBasicControlNode> CreateControlNodes<T>(T[] values)
		{
			var nodes = new List<MachVListBasicControlNode>();
			foreach (T value in values)
			{
				nodes.Add(CreateControlNode(value, value.ToString()));
			}
			return nodes;
		}

		/// <summary>
		/// One choice a value, with the label at the same place.
		/// </summary>
		public static List<MachVListBasicControlNode> CreateControlNodes<T>(T[] values, string[] labels)
		{
			var nodes = new List<MachVListBasicControlNode>();
			for (int i = 0; i < values.Length; i++)
			{
				nodes.Add(CreateControlNode(values[i], labels[i]));
			}
			return nodes;
		}

		/// <summary>
		/// The whole numbers from min to max (both in) in steps of step: (0, 10, 5) gives 0, 5, 10.
		/// </summary>
		public static List<MachVListBasicControlNode> CreateControlNodes(int min, int max, int step)
		{
			var nodes = new List<MachVListBasicControlNode>();
			for (int value = min; value <= max; value += step)
			{
				nodes.Add(CreateControlNode(value, value.ToString()));
			}
			return nodes;
		}

		/// <summary>
		/// The values of an enum in declared order, labelled with their names.
		/// </summary>
		public static List<MachVListBasicControlNode> CreateControlNodes(Type enum_type)
		{
			var nodes = new List<MachVListBasicControlNode>();
			foreach (object value in Enum.GetValues(enum_type))
			{
				nodes.Add(new MachVListBasicControlNode(value.ToString(), value.ToString(), value));
			}
			return nodes;
		}

		/// <summary>
		/// The values of an enum in declared order, each with the label at its place; values past
		/// the last label (such as a closing count) are left out.
		/// </summary>
		public static List<MachVListBasicControlNode> CreateControlNodes(Type enum_type, string[] labels)
		{
			var nodes = new List<MachVListBasicControlNode>();
			Array values = Enum.GetValues(enum_type);
			for (int i = 0; i < values.Length && i < labels.Length; i++)
			{
				object value = values.GetValue(i);
				nodes.Add(new MachVListBasicControlNode(value.ToString(), labels[i], value));
			}
			return nodes;
		}

		/// <summary>
		/// False and true, with ids "False" and "True". labels[0] is false's label and comes first,
		/// unless true_first, when labels[0] is true's and true comes first.
		/// </summary>
		public static List<MachVListBasicControlNode> CreateBoolControlNodes(string[] labels, bool true_first = false)
		{
			return new List<MachVListBasicControlNode>
			{
				CreateControlNode(true_first, labels[0]),
				CreateControlNode(!true_first, labels[1])
			};
		}

		/// <summary>
		/// A row titled with its id; selected_id null selects the first choice.
		/// </summary>
		public static MachVListSubDataElement MakeVListSubDataElement(string id, List<MachVListBasicControlNode> values, string selected_id)
		{
			return new MachVListSubDataElement(id, id, values, selected_id);
		}

		public static MachVListSubDataElement MakeVListSubDataElement(string id, string title, List<MachVListBasicControlNode> values, string selected_id)
		{
			return new MachVListSubDataElement(id, title, values, selected_id);
		}

		/// <summary>
		/// A heading row, titled with its id; it has no value and cannot be selected.
		/// </summary>
		public static MachVListSubDataElement MakeVListCategory(string id)
		{
			return MakeVListCategory(id, id);
		}

		public static MachVListSubDataElement MakeVListCategory(string id, string title)
		{
			return new MachVListSubDataElement(id, title, new List<MachVListBasicControlNode>(), true, false, true, null);
		}

		/// <summary>
		/// An empty row that cannot be selected.
		/// </summary>
		public static MachVListSubDataElement MakeVListBlankLine()
		{
			var blank = new MachVListSubDataElement(string.Empty, string.Empty, new List<MachVListBasicControlNode>(), true, false, true, null);
			((IMachMenuButtonDisplayable)blank).SetIsBlankLine(true);
			return blank;
		}

		public static SponsorCardDataElement MakeSponsorCardDataElement(SponsorDisplay sponsor)
		{
			return new SponsorCardDataElement(sponsor.name, sponsor.logo, sponsor.racePayout, sponsor.signingBonus, sponsor.partDiscount, sponsor.discountBrandLogo);
		}
	}
}
