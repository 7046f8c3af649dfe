using UnityEngine;

namespace DORNEMEX.UI.Elements.MachElements
{
	/// <summary>
	/// A store item: its name (GetTitle), its price or state line (GetLabel) and its picture.
	/// </summary>
	public class MachStoreMenuDataElement : AMachListDataElement
	{
		private string m_id;
		private string m_title;
		private string m_label;
		private Sprite m_image;

		public MachStoreMenuDataElement(string id, string title, string label, Sprite image)
		{
			m_id = id;
			m_title = title;
			m_label = label;
			m_image = image;
		}

		public override string GetId()
		{
			return m_id;
		}

		public override string GetTitle()
		{
			return m_title;
		}

		public override string GetLabel()
		{
			return m_label;
		}

		public override Sprite GetImage()
		{
			return m_image;
		}
	}
}
