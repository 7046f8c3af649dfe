/*
 * Holds one social post tile. It stores the sender's head shot, name and handle, the message, a
 * video flag, a reply slot, whether a reply is still allowed, and the sender's relation score. One
 * constructor takes a text message; the other builds a video post with a fixed message.
 * UpdateReplySent and UpdateRelationScore change the tile after construction.
 */
using UnityEngine;
using DORNEMEX.GameState;

namespace DORNEMEX.UI.Elements.MachElements 
{
	public class TweetTileDataElement : AMachListDataElement
	{
		private int m_id;
		private Sprite m_head_shot;
		private string m_driver_name;
		private string m_driver_handle;
		private string m_message;
		private bool m_has_video;
		private bool m_can_respond;
		private string m_reply_sent;
		private int m_relation_score;

		public TweetTileDataElement(int id,
		                            Sprite head_shot,
		                            string driver_name,
		                            string driver_handle,
		                            int relation_score,
		                            string message,
		                            bool can_respond)
		{
			// there is a message
			m_id = id;
			m_head_shot = head_shot;
			m_driver_name = driver_name;
			m_driver_handle = driver_handle;
			m_message = message;
			m_has_video = false;
			m_can_respond = can_respond;
			m_relation_score = relation_score;
		}

		public TweetTileDataElement(int id,
		                            Sprite head_shot,
		                            string driver_name,
		                            string driver_handle,
		                            int relation_score,
		                            bool can_respond)
		{
			//replay, no message
			m_id = id;
			m_head_shot = head_shot;
			m_driver_name = driver_name;
			m_driver_handle = driver_handle;
			m_message = "Check out this video!";
			// Video posts get has_video true, which GetBool reports.
			m_has_video = true;
			m_can_respond = can_respond;
			m_relation_score = relation_score;
		}
		/// <summary>
		/// Storing a reply also turns off can_respond, so GetBool2 reports false from then on.
		/// Before any reply, GetLabel2 returns null, the default for an unset string field.
		/// </summary>
		public void UpdateReplySent(string message)
		{
			m_reply_sent = message;
			m_can_respond = false;
		}

		public void UpdateRelationScore(int newScore)
		{
			m_relation_score = newScore;
		}

		/// <summary>
		/// The numeric id is converted to text, so 42 gives "42".
		/// </summary>
		public override string GetId()
		{
			return m_id.ToString();
		}

		public override string GetTitle()
		{
			return m_driver_name;
		}

		public override UnityEngine.Sprite GetImage()
		{
			return m_head_shot;
		}

		public override string GetSubHeading()
		{
			return m_driver_handle;
		}

		public override string GetLabel()
		{
			return m_message;
		}

		public override string GetLabel2()
		{
			return m_reply_sent;
		}

		public override bool GetBool()
		{
			return m_has_video;
		}

		public override bool GetBool2()
		{
			return m_can_respond;
		}

		public override int GetInt()
		{
			return m_relation_score;
		}
	} // TweetTileDataElement
} // DORNEMEX
