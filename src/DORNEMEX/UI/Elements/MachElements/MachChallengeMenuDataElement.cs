using UnityEngine;

namespace DORNEMEX.UI.Elements.MachElements
{
	/// <summary>
	/// A challenge of the challenge list. The button shows the label (its number) and the title
	/// (GetLabel3) with a tick when completed (GetBool); the challenge card shows the title
	/// (GetLabel5), the body (GetLabel4), the track image (GetImage) and the challenger's headshot
	/// (GetImage2). GetLabel2 is who challenges, GetBool2 whether the pack is sponsored.
	/// </summary>
	public class MachChallengeMenuDataElement : AMachListDataElement
	{
		private string m_id;
		private string m_label;
		private string m_title;
		private string m_challenges;
		private string m_body;
		private Sprite m_track_image;
		private Sprite m_headshot;
		private bool m_is_sponsored;
		private bool m_is_completed;

		public MachChallengeMenuDataElement(string id, string label, string title, string challenges, string body, Sprite track_image, Sprite headshot,
			bool is_sponsored, bool is_completed, bool is_enabled, bool is_selectable, bool is_visible)
			: base(is_enabled, is_selectable, is_visible)
		{
			m_id = id;
			m_label = label;
			m_title = title;
			m_challenges = challenges;
			m_body = body;
			m_track_image = track_image;
			m_headshot = headshot;
			m_is_sponsored = is_sponsored;
			m_is_completed = is_completed;
		}

		public void SetCompletion(bool is_completed)
		{
			m_is_completed = is_completed;
		}

		public override string GetId()
		{
			return m_id;
		}

		public override string GetLabel()
		{
			return m_label;
		}

		public override string GetLabel2()
		{
			return m_challenges;
		}

		public override string GetLabel3()
		{
			return m_title;
		}

		public override string GetLabel4()
		{
			return m_body;
		}

		public override string GetLabel5()
		{
			return m_title;
		}

		public override Sprite GetImage()
		{
			return m_track_image;
		}

		public override Sprite GetImage2()
		{
			return m_headshot;
		}

		public override bool GetBool()
		{
			return m_is_completed;
		}

		public override bool GetBool2()
		{
			return m_is_sponsored;
		}
	}
}
