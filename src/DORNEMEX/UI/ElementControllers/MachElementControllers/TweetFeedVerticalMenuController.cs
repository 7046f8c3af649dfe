/*
 * Sets up the feed from tiles built by the caller. The action and reply animations go to the tile
 * at the selected display index, so the tile on screen plays them rather than one looked up by
 * data.
 */
using System.Collections;
using System.Collections.Generic;
using DORNEMEX.UI.Elements.MachElements;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
	/// <summary>
	/// The tweet feed: reused tiles scrolled through the tweets; the selected tile shows the reply
	/// choices and the sent reply.
	/// </summary>
	public class TweetFeedVerticalMenuController : MachVerticalMenuController<TweetTileDataElement, TweetTile>
	{
		public void Initialize(List<TweetTileDataElement> data_els, List<TweetTile> display_btns, string starting_id, DORNEMEXAnimationSystem anim_sys)
		{
			init_list_controller(data_els, display_btns, starting_id, anim_sys);
		}

		public IEnumerator ShowActions(string positive_text, string negative_text, bool already_viewed)
		{
			// When has_selection is false the coroutine ends without touching any tile.
			// HideActions and PlayReplySent use the same guard.
			if (has_selection())
			{
				// Yielding the tile's coroutine makes the caller wait until that tile's animation
				// finishes.
				yield return m_display_btns[m_selected_display_idx].ShowActionOptions(positive_text, negative_text, already_viewed);
			}
		}

		public IEnumerator HideActions()
		{
			if (has_selection())
			{
				yield return m_display_btns[m_selected_display_idx].HideActionOptions();
			}
		}

		public IEnumerator PlayReplySent(int new_relationship_score, string reply_sent)
		{
			if (has_selection())
			{
				yield return m_display_btns[m_selected_display_idx].PlayReplySent(new_relationship_score, reply_sent);
			}
		}
	}
}
