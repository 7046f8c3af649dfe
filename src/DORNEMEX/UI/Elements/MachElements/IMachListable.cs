using System.Collections;

namespace DORNEMEX.UI.Elements.MachElements
{
	/// <summary>
	/// A visual a list controller drives: it shows the data it is given and follows the list's
	/// selection.
	/// </summary>
	public interface IMachListable<T>
	{
		void SetData(T data);

		void OnSelected();

		void OnDeselected();

		/// <summary>
		/// Plays the visual's answer to the accept button; the list waits for it.
		/// </summary>
		IEnumerator OnInteracted();

		bool IsEnabled();

		bool IsSelectable();

		bool IsVisible();
	}
}
