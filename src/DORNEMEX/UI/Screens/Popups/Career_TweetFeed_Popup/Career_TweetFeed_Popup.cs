/*
 * Builds and drives a scrolling feed of driver tweets in a popup. The screen registers named
 * messages. "SetDisplay" receives a TweetFeedScreenInitInfo, wraps each tweet in a
 * TweetTileDataElement and creates tile visuals. It then starts the feed controller on the tweet
 * at start_index. After that, messages move the selection, show or hide reply choices and play the
 * reply-sent effect, while requests return the selected tweet and whether the list is at either
 * edge. The small data classes carry these message arguments. Video tweets get data elements
 * without message text.
 */
using DORNEMEX.UI.Elements.MachElements;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DORNEMEX.UI.Screens.Popups.Career_TweetFeed_Popup
{
    /// <summary>
    /// Result type for the tweet feed popup; holds only the exit action.
    /// </summary>
    public class Career_TweetFeed_PopupReturn : MachUI.HandlerReturn
    {
        #region Initialization Functions
        public Career_TweetFeed_PopupReturn(MachUI.HandlerAction action_to_exit) : base(action_to_exit) { }
        #endregion
    }

    /// <summary>
    /// One tweet row: who posted it, the relation score shown with it, the tweet data and whether
    /// it is a video tweet.
    /// </summary>
    public class TweetFeedDisplayInfo
    {
        #region Member Fields
        public IPersona driver_persona;
        public int relation_score;
        public TweetDisplayInfo tweet_info;
		public bool has_video;
        #endregion

        #region Initialization Functions
        public TweetFeedDisplayInfo(IPersona driverPersona, int relationScore, TweetDisplayInfo tweetInfo, bool hasVideo)
        {
            driver_persona = driverPersona;
            relation_score = relationScore;
            tweet_info = tweetInfo;
            has_video = hasVideo;
        }
        #endregion
    }

    public class TweetFeedScreenInitInfo
    {
        // the list is here to give flexibility in case this is boosted to full tweet feed.
        public int start_index;
        /// <summary>
        /// The constructor replaces this default list with the one passed in.
        /// </summary>
        public List<TweetFeedDisplayInfo> tweets = new List<TweetFeedDisplayInfo>();

        #region Initialization Functions
        /// <summary>
        /// startIndex must be a valid index into the tweets list; initialize_controller uses it to
        /// choose the first selected tile.
        /// </summary>
        public TweetFeedScreenInitInfo(List<TweetFeedDisplayInfo> _tweets, int startIndex)
        {
            tweets = _tweets;
            start_index = startIndex;
        }
        #endregion
    }

    /// <summary>
    /// Arguments for "SetActionOptions"; the two texts and the video flag are used only when
    /// show_actions is true.
    /// </summary>
    public class TweetResponseOptions
    {
        #region Member Fields
        public string positive_text;
        public string negative_text;
        public bool already_seen_video;
        public bool show_actions;
        #endregion

        #region Initialization Functions
        public TweetResponseOptions(string positiveText, string negativeText, bool alreadySeenVideo, bool showActions)
        {
            positive_text = positiveText;
            negative_text = negativeText;
            already_seen_video = alreadySeenVideo;
            show_actions = showActions;
        }
        #endregion
    }

    public class ReplySentInfo
    {
        #region Member Fields
        public string message_text;
        public int new_score;
        #endregion

        #region Initialization Functions
        public ReplySentInfo(string messageText, int newScore)
        {
            message_text = messageText;
            new_score = newScore;
        }
        /// <summary>
        /// Score-only reply: the message text is set to string.Empty.
        /// </summary>
        public ReplySentInfo(int newScore)
        {
            message_text = string.Empty;
            new_score = newScore;
        }
        #endregion
    }

    public class Career_TweetFeed_Popup : MachUI.AMachScreen
    {
        #region Inspector Fields
        [SerializeField]
        private DORNEMEX.UI.ElementControllers.MachElementControllers.TweetFeedVerticalMenuController m_feed_controller = null;

        [SerializeField]
        private TweetTile m_visual_prefab = null;

        [SerializeField]
        private Transform m_button_attach_point = null;
        #endregion

        #region Member Fields
        /// <summary>
        /// Filled by initialize_controller and never cleared here, so a second "SetDisplay" would
        /// append to the existing entries.
        /// </summary>
        private List<TweetTileDataElement> m_list_of_data_elements = new List<TweetTileDataElement>();
        #endregion

        #region Mach Systems
        /// <summary>
        /// Message names must match what the handler sends. Actions and immediate actions take an
        /// argument, while requests return a value. The two edge requests go straight to the feed
        /// controller.
        /// </summary>
        protected override void mach_init()
        {
            m_msg_handler_registry.RegisterAction<TweetResponseOptions>("SetActionOptions", set_actions);
            m_msg_handler_registry.RegisterAction<ReplySentInfo>("SendReply",  send_reply);
            m_msg_handler_registry.RegisterRequest<TweetDisplayInfo>("GetSelected", get_selected_tweet);
            m_msg_handler_registry.RegisterImmediateAction<TweetFeedScreenInitInfo>("SetDisplay", initialize_controller);
            m_msg_handler_registry.RegisterAction<bool>("SelectUp", select_up);
            m_msg_handler_registry.RegisterAction<bool>("SelectDown", select_down);
            m_msg_handler_registry.RegisterRequest<bool>("IsAtListLowEdge", m_feed_controller.IsAtLowEdge);
            m_msg_handler_registry.RegisterRequest<bool>("IsAtListHighEdge", m_feed_controller.IsAtHighEdge);
        }

        protected override IEnumerator mach_transition_on()
        {
            yield return m_feed_controller.TransitionOn();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// The bool argument is ignored; the selection moves one step and the coroutine ends after
        /// a frame.
        /// </summary>
        private IEnumerator select_up(bool message_has_actions)
        {
            m_feed_controller.SelectUp();
            yield return null;
        }

        private IEnumerator select_down(bool message_has_actions)
        {
            m_feed_controller.SelectDown();
            yield return null;
        }

        /// <summary>
        /// Returns the TweetDisplayInfo stored by SetPayload when the selected element was created.
        /// </summary>
        private TweetDisplayInfo get_selected_tweet()
        {
            return m_feed_controller.GetSelectedPayload<TweetDisplayInfo>();
        }

        /// <summary>
        /// Shows or hides the reply choices based on show_actions and waits for the controller's
        /// animation to finish.
        /// </summary>
        private IEnumerator set_actions(TweetResponseOptions response_options)
        {
			if(response_options.show_actions)
			{
				yield return m_feed_controller.ShowActions(response_options.positive_text, response_options.negative_text, response_options.already_seen_video);
			}
			else
			{
				yield return m_feed_controller.HideActions();
			}
        }

        private IEnumerator send_reply(ReplySentInfo rsi)
        {
            yield return m_feed_controller.PlayReplySent(rsi.new_score, rsi.message_text);
        }
        
        private TweetTileDataElement create_data_element(int id, Sprite headshot, string driver_name, string driver_handle,
            int relation_score, string text_message, bool is_interactible, TweetDisplayInfo tweet_display)
        {
            TweetTileDataElement data_element = new TweetTileDataElement(id, headshot, driver_name, driver_handle, relation_score, text_message, is_interactible);
            data_element.SetPayload(tweet_display);
            return data_element;
        }

		/// <summary>
		/// Video variant: uses the constructor without message text but still attaches the full
		/// tweet info as payload.
		/// </summary>
		private TweetTileDataElement create_video_data_element(int id, Sprite headshot, string driver_name, string driver_handle,
			int relation_score, bool is_interactible, TweetDisplayInfo tweet_display)
		{
			TweetTileDataElement data_element = new TweetTileDataElement(id, headshot, driver_name, driver_handle,
				relation_score, is_interactible);
			data_element.SetPayload(tweet_display);

			return data_element;
		}

        /// <summary>
        /// Parents the new tile under the attach point and resets its local position and scale to
        /// the origin and unit size.
        /// </summary>
        private TweetTile instantiate_vertical_button()
        {
            TweetTile new_drop = Instantiate(m_visual_prefab);
            new_drop.transform.SetParent(m_button_attach_point);
            new_drop.transform.localPosition = Vector3.zero;
            new_drop.transform.localScale = Vector3.one;
            return new_drop;
        }

        private void initialize_controller(TweetFeedScreenInitInfo init_info)
        {
            for (int i = 0; i < init_info.tweets.Count; ++i)
            {
				if (init_info.tweets[i].has_video)
				{
					m_list_of_data_elements.Add(create_video_data_element(i, PersonaAssetWarehouse.GetHeadshot(init_info.tweets[i].driver_persona),
													init_info.tweets[i].driver_persona.driverName, init_info.tweets[i].driver_persona.twitterHandle,
													init_info.tweets[i].relation_score, init_info.tweets[i].tweet_info.isInteractable,
													init_info.tweets[i].tweet_info));
				}
				else
				{
					m_list_of_data_elements.Add(create_data_element(i, PersonaAssetWarehouse.GetHeadshot(init_info.tweets[i].driver_persona),
													init_info.tweets[i].driver_persona.driverName, init_info.tweets[i].driver_persona.twitterHandle,
													init_info.tweets[i].relation_score, init_info.tweets[i].tweet_info.message, init_info.tweets[i].tweet_info.isInteractable,
													init_info.tweets[i].tweet_info));
				}
            }

            // Creates only as many tiles as are visible: 12 tweets with 5 visible rows gives 5
            // tiles, and 3 tweets gives 3.
            int num_objs = DORNEMEXMath.iMin(m_list_of_data_elements.Count, m_feed_controller.GetVisibleListSize());
            List<TweetTile> new_visual_buttons = new List<TweetTile>();

            for (int i = 0; i < num_objs; i++)
            {
                new_visual_buttons.Add(instantiate_vertical_button());
            }

            // An empty tweets list or an out-of-range start_index makes this List indexer throw.
            string start_id = m_list_of_data_elements[init_info.start_index].GetId();
            m_feed_controller.Initialize(m_list_of_data_elements, new_visual_buttons, start_id, m_anim_system);
        }
        #endregion
    }
}
