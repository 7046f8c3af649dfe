namespace DORNEMEX.UI.Elements.MachElements
{
	/// <summary>
	/// The data of a list row holding a value chosen from a set: stepping through the set and its
	/// ends.
	/// </summary>
	public interface IMachVListControllable
	{
		bool Increment();

		bool Decrement();

		bool IsAtHighEdge();

		bool IsAtLowEdge();

		void SetTitle(string title);

		void SetSelectedById(string id);

		void SetNumberOfChoices(int max_choices);

		int GetCurrentNumberOfChoices();

		void SaveSnapshot();

		bool ChangedFromSnapshot();
	}
}
