using DORNEMEX.UI.PaintKitTextureBuilder;
using UnityEngine;

namespace DORNEMEX.UI.Elements.MachElements
{
	/// <summary>
	/// A decal of the decal picker: its name (GetLabel) and its sprite (GetImage).
	/// </summary>
	public class MachDecalListDataElement : AMachListDataElement
	{
		private string m_id;
		private string m_name;

		public PaintKitSpriteChooserData decal;

		public MachDecalListDataElement(string id, string name, PaintKitSpriteChooserData decal_data)
		{
			m_id = id;
			m_name = name;
			decal = decal_data;
		}

		public override string GetId()
		{
			return m_id;
		}

		public override string GetLabel()
		{
			return m_name;
		}

		public override Sprite GetImage()
		{
			return decal.sprite;
		}
	}
}
