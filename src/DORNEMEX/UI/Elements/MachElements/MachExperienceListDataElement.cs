using UnityEngine;

namespace DORNEMEX.UI.Elements.MachElements
{
	/// <summary>
	/// An experience card: a title, which is also its id, and an image.
	/// </summary>
	public class MachExperienceListDataElement : AMachListDataElement
	{
		private string m_title;
		private Sprite m_image;

		public MachExperienceListDataElement(string title, Sprite image)
		{
			m_title = title;
			m_image = image;
		}

		public override string GetId()
		{
			return m_title;
		}

		public override string GetTitle()
		{
			return m_title;
		}

		public override Sprite GetImage()
		{
			return m_image;
		}
	}
}
