using UnityEngine;

namespace DORNEMEX.UI.Elements.MachElements
{
	/// <summary>
	/// An entry that is an image with an id.
	/// </summary>
	public class MachBasicMenuDataElement : AMachListDataElement
	{
		private string m_id;
		private Sprite m_image;

		public MachBasicMenuDataElement(string id, Sprite image)
		{
			m_id = id;
			m_image = image;
		}

		public override string GetId()
		{
			return m_id;
		}

		public override Sprite GetImage()
		{
			return m_image;
		}
	}
}
