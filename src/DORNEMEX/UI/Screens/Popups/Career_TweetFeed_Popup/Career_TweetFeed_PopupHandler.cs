/*
 * Shows a feed of tweets the player can scroll through, play attached videos from, and reply to
 * positively or negatively, which changes the relationship with the tweet's persona. mach_init
 * converts each TweetDisplayInfo into a TweetFeedDisplayInfo and sends the whole list to the
 * screen with a start index through "SetDisplay". Each converted entry carries the persona to
 * show, the relation score and a video flag. m_selected_tweet mirrors the screen's selection and
 * is re-read through "GetSelected" after each move. Around every move, the reply and video options
 * are hidden for the old tweet and shown for the new one. Replies and options stay locked while
 * the messages tutorial is pending, except in the current league's first full season.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;


using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.GameState;
namespace DORNEMEX.UI.Screens.Popups.Career_TweetFeed_Popup
{
	[MachHandlerInfo]
	public class Career_TweetFeed_PopupHandler : AMachScreenHandler<Career_TweetFeed_PopupReturn>
	{

        /// <summary>
        /// Tweets in display order; indexes here match positions in the list sent to the screen.
        /// </summary>
        private List<TweetDisplayInfo> m_tweets;
        /// <summary>
        /// Starts null unless the caller passes a tweet; it is filled from the screen during
        /// transition on.
        /// </summary>
        private TweetDisplayInfo m_selected_tweet;
        /// <summary>
        /// The selection before the last move, compared against m_selected_tweet so that options
        /// are not toggled twice for the same tweet.
        /// </summary>
        private TweetDisplayInfo m_previous_tweet;

        /// <summary>
        /// Gates replies and the display of action options.
        /// </summary>
        private bool m_interactions_unlocked;

        /// <summary>
        /// Set from is_last_popup; controls whether transition off blocks.
        /// </summary>
        private bool m_close_darkener = true;

        public Career_TweetFeed_PopupHandler(List<TweetDisplayInfo> tweet_info_list, bool is_last_popup) :
                base(typeof( Career_TweetFeed_Popup ).ToString(), HandlerAction.HA_PRESENT)
        {
            m_tweets = tweet_info_list;
            m_close_darkener = is_last_popup; 
        }
        public Career_TweetFeed_PopupHandler(List<TweetDisplayInfo> tweet_info_list, bool is_last_popup , HandlerAction action_to_enter):
                base(typeof( Career_TweetFeed_Popup ).ToString(), action_to_enter)
        {
            m_tweets = tweet_info_list;
            m_close_darkener = is_last_popup;
        }
        /// <summary>
        /// When selected_tweet is given, mach_init finds its index by matching both tweetId and
        /// persona.
        /// </summary>
        public Career_TweetFeed_PopupHandler(List<TweetDisplayInfo> tweet_info_list, bool is_last_popup, TweetDisplayInfo selected_tweet, HandlerAction action_to_enter = HandlerAction.HA_PRESENT) :
                base(typeof( Career_TweetFeed_Popup ).ToString(), action_to_enter)
        {
            m_tweets = tweet_info_list;
            m_close_darkener = is_last_popup;
            m_selected_tweet = selected_tweet;
        }
        protected override void mach_init()
        {
            base.mach_init();

            ICareerProgress cp = get_career_progress();

            // Unlocked when the messages tutorial no longer needs showing, or when this is the
            // first full season of the current league.
            m_interactions_unlocked = !cp.ShouldShowTutorial(TutorialType.MESSAGES) || 
                cp.IsFirstFullSeason(DORNEMEX.Types.InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType);

            // 0 when nothing is preselected. -1 means the loop below must search for the tweet,
            // and it stays -1 if no tweet matches.
            int selected_tweet_idx = m_selected_tweet == null ? 0 : -1;

            List<TweetFeedDisplayInfo> display_list = new List<TweetFeedDisplayInfo>();
            for(int i = 0; i < m_tweets.Count; i++)
            {
                // The persona is looked up across all leagues, then replaced by a career override
                // for this tweet id if one exists.
                IPersona override_persona = DORNEMEX.Types.InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetPersonaFromAnyLeagueByPersonaId(m_tweets[i].persona);
                IPersona maybe_override_persona = cp.GetTweetDisplayOverridePersona(m_tweets[i].tweetId);
                if(maybe_override_persona != null)
                {
                    override_persona = maybe_override_persona;
                }

                // The relation score always comes from the tweet's own persona, even when an
                // override persona is displayed.
                display_list.Add(new TweetFeedDisplayInfo(override_persona, cp.GetCurrentRelation(m_tweets[i].persona).score,
                    m_tweets[i], tweet_has_video(m_tweets[i].tweetId)));

                // The selected_tweet_idx < 0 check stops the comparison once a match is found, and
                // skips it entirely when m_selected_tweet is null.
                if(selected_tweet_idx < 0 && m_tweets[i].tweetId == m_selected_tweet.tweetId && m_tweets[i].persona == m_selected_tweet.persona)
                {
                    selected_tweet_idx = i;
                }
            }

            m_screen.DoImmediateAction< TweetFeedScreenInitInfo >("SetDisplay", new TweetFeedScreenInitInfo(display_list, selected_tweet_idx));
        }

        protected override IEnumerator mach_transition_on()
        {
            // With no preselection, the screen's own selection after SetDisplay becomes the
            // current tweet.
            if (m_selected_tweet == null)
            {
                m_selected_tweet = get_selected_tweet();
            }

            yield return maybe_set_action_options(m_selected_tweet, true);

            yield return base.mach_transition_on();


            //this will set the display in the screen that the career data about the given tutorial has been seen
            ICareerProgress t_cp = get_career_progress();
            // Uses the same pair of conditions that unlocked interactions in mach_init, and marks
            // the tutorial shown only after the popup is fully on screen.
            if (t_cp.ShouldShowTutorial(TutorialType.MESSAGES) &&
                t_cp.IsFirstFullSeason(DORNEMEX.Types.InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType))
            {
                t_cp.NotifyTutorialShown(TutorialType.MESSAGES);
            }

        }

        protected override IEnumerator mach_update()
        {
            bool should_exit = false;
            while (!should_exit)
            {
                // Passed by reference to update_tweet_yield's counterpart, update_yield. When it
                // is still false at the end of the pass, the loop yields one frame itself, so it
                // never spins without yielding.
                bool did_yield = false;
                if (m_input_state.UP)
                {
                    // With a single tweet there is nothing to move to, so up does nothing.
                    if (m_tweets.Count > 1)
                    {
                        // At the top edge the selection will not move, so the options stay up. The
                        // later show call then sees the same tweet as before and does not toggle
                        // them back.
                        if(!m_screen.GetValue<bool>("IsAtListLowEdge"))
                        {
                            yield return update_yield(maybe_set_action_options(m_selected_tweet, false), ref did_yield);
                        }
                        m_previous_tweet = m_selected_tweet;
                        // The screen is told whether the tweet being left can be acted upon.
                        yield return update_yield(m_screen.DoAction<bool>("SelectUp", tweet_can_be_acted_upon(m_selected_tweet)), ref did_yield);
                        m_selected_tweet = get_selected_tweet();
                        yield return update_yield(maybe_set_action_options(m_selected_tweet, true), ref did_yield);
                    }
                }
                else if (m_input_state.DOWN)
                {
                    if (m_tweets.Count > 1)
                    {
                        if (!m_screen.GetValue<bool>("IsAtListHighEdge"))
                        {
                            yield return update_yield(maybe_set_action_options(m_selected_tweet, false), ref did_yield);
                        }

                        m_previous_tweet = m_selected_tweet;
                        yield return update_yield(m_screen.DoAction<bool>("SelectDown", tweet_can_be_acted_upon(m_selected_tweet)), ref did_yield);
                        m_selected_tweet = get_selected_tweet();
                        yield return update_yield(maybe_set_action_options(m_selected_tweet, true), ref did_yield);
                    }
                }
                else if (m_input_state.CANCEL_BTN)
                {
                    SetReturnValue(new Career_TweetFeed_PopupReturn(HandlerAction.HA_UNPRESENT));
                    should_exit = true;
                }
                else if (m_input_state.ALT2_BTN && can_send_reply(m_selected_tweet)) //negative reply
                 {
                    DORNEMEX.AudioSystem.DORNEMEXAudio.PlayUISound(DORNEMEX.AudioSystem.UISound.AltAction);
                    yield return update_yield(send_reply(false), ref did_yield);
                }
                else if (m_input_state.ALT1_BTN && can_send_reply(m_selected_tweet)) //positive reply
                 {
                         DORNEMEX.AudioSystem.DORNEMEXAudio.PlayUISound(DORNEMEX.AudioSystem.UISound.Action);
                    yield return update_yield(send_reply(true), ref did_yield);
                }
                else if (m_input_state.ACCEPT_BTN && tweet_has_video(m_selected_tweet.tweetId))
                {
                    // Videos are loaded from a path relative to "Tweets/", built from the tweet's
                    // videoName.
                    string video_path = System.IO.Path.Combine( "Tweets/", m_selected_tweet.videoName);
                    play_sound(HandlerAction.HA_ACCEPT);

                    //remove the buttons for the duration of the movie playback
                    yield return update_yield(maybe_set_action_options(m_selected_tweet, false), ref did_yield);
                    yield return MoviePlayer.Instance.PlayFullscreenMovie(video_path, MoviePlayer.PlaybackFlags.ALLOW_SKIP);

                    // Set once playback returns, whether or not it was skipped. For video tweets
                    // this is what lets can_send_reply succeed.
                    m_selected_tweet.hasSeenVideo = true;
                    yield return update_yield(maybe_set_action_options(m_selected_tweet, true), ref did_yield);
                }

                if (!did_yield)
                {
                    yield return null;
                }
            }
        }
        protected override IEnumerator mach_transition_off()
        {
            // Transition off blocks only when this is the last popup in a chain.
            m_should_block_on_transtion_off = m_close_darkener;
            yield return base.mach_transition_off();
        }
        public override Career_TweetFeed_PopupReturn GetExitValue()
        {
            return new Career_TweetFeed_PopupReturn(HandlerAction.HA_EXIT);
        }

        private TweetDisplayInfo get_selected_tweet()
        {
            TweetDisplayInfo t_selected_tweet = m_screen.GetValue<TweetDisplayInfo>("GetSelected");
            return t_selected_tweet;
        }

        private string create_tweet_identifier(TweetDisplayInfo tweet)
        {
            return tweet.tweetId.ToString() + tweet.persona.ToString();
        }

        private bool tweet_has_video(int tweetId)
        {
            ICareerProgress cp = get_career_progress();

            return cp.CheckForVideo(tweetId);
        }
        /// <summary>
        /// Video tweets count as actionable even when they can no longer be replied to.
        /// </summary>
        private bool tweet_can_be_acted_upon(TweetDisplayInfo tweet)
        {
            //no interacting until the tutorial is shown
            return m_interactions_unlocked && (tweet.isInteractable || tweet_has_video(tweet.tweetId));
        }
        /// <summary>
        /// Does nothing for tweets that cannot be acted upon. When showing, it skips the action if
        /// m_previous_tweet and m_selected_tweet share tweetId, persona and messageIndex. That
        /// covers the case where a move did not change the selection, so options hidden earlier are
        /// not toggled again.
        /// </summary>
        private IEnumerator maybe_set_action_options(TweetDisplayInfo selectedTweetInfo, bool show)
        {
            if(tweet_can_be_acted_upon(selectedTweetInfo))
            {
                bool do_action = true;
                if(m_previous_tweet != null && show)
                {
                    //if we are backing out we have to force the tweet options ofif to not toggle twice, which  would put the options back on
                    do_action = m_previous_tweet.tweetId != m_selected_tweet.tweetId || m_previous_tweet.persona != m_selected_tweet.persona
                        || m_previous_tweet.messageIndex != m_selected_tweet.messageIndex;
                }
                if(do_action)
                {
                    yield return m_screen.DoAction<TweetResponseOptions>("SetActionOptions", create_response_options(selectedTweetInfo, show));
                }
                else
                {
                    // Still yields a frame when the action is skipped.
                    yield return null;
                }
            }
        }

        private bool should_use_apology_options(TweetDisplayInfo tweetInfo)
        {
            // Negative incident tweets offer apologize or provoke instead of compliment or insult.
            return tweetInfo.type == ConditionalMessageType.INCIDENT && tweetInfo.isNegative;
        }

        private bool can_send_reply(TweetDisplayInfo tweetInfo)
        {
            // A video tweet can only be replied to after its video has been watched.
            if (tweet_has_video(tweetInfo.tweetId))
            {
                return m_interactions_unlocked && tweetInfo.hasSeenVideo && tweetInfo.isInteractable;
            }
            return m_interactions_unlocked && tweetInfo.isInteractable;
        }

        private TweetResponseOptions create_response_options(TweetDisplayInfo tweetInfo, bool show)
        {
            string poz_option = "Compliment";
            string neg_option = "Insult";


            if(should_use_apology_options(tweetInfo))
            {
                poz_option = "Apologize";
                neg_option = "Provoke";
            }

            // Empty labels tell the screen that no reply is available, while the video flag and
            // show flag are still sent.
            if (!can_send_reply(tweetInfo))
            {
                poz_option = neg_option = string.Empty;
            }

            TweetResponseOptions response_options = new TweetResponseOptions(poz_option, neg_option, tweetInfo.hasSeenVideo, show);

            return response_options;
        }

        private IEnumerator send_reply(bool is_positive)
        {
            ICareerProgress cp = get_career_progress();

            PersonaId tweet_persona = m_selected_tweet.persona;
            RelationDisplay t_p_relation = cp.GetCurrentRelation(tweet_persona);


            if(is_positive)
            {
                //if they are positive or they are currently at max rel
                cp.ImproveRelationship(m_selected_tweet.persona);
            }
            else
            {
                // Angry when the tweet itself is negative or the score is already at or below the
                // first angry threshold. For example, with a threshold of 20 and a score of 15, an
                // insult to a non-negative tweet still makes the persona angry. Otherwise the
                // persona is only disappointed.
                bool use_angry = m_selected_tweet.isNegative || t_p_relation.score <= t_p_relation.angryLevel1Threshold;
                
                //if they are negative then we go to angry, if they are not negative but already hate us let them be angry, otherwise dissapointed
                cp.WorsenRelationship(tweet_persona, !use_angry);
            }

            yield return maybe_set_action_options(m_selected_tweet, false); //reset the opotions before doing the action

            // After one reply the tweet is no longer interactable, so can_send_reply fails and the
            // options come back with empty labels.
            m_selected_tweet.isInteractable = false;
            // Carries the relation score read after the change above.
            ReplySentInfo rsi = new ReplySentInfo(cp.GetCurrentRelation(tweet_persona).score);

            rsi.message_text = should_use_apology_options(m_selected_tweet) ? //apologies and provoking have different messages depending on the positvity of the response 
                is_positive ? "Apology" : "Provocation" : 
                is_positive ? "Compliment" : "Insult";

            yield return m_screen.DoAction<ReplySentInfo>("SendReply", rsi);

            yield return maybe_set_action_options(m_selected_tweet, true); //show them again
        }
		private ICareerProgress get_career_progress()
		{
			// Career progress is fetched again on every call rather than cached.
			ICareerProgress t_car_progress = GSProxy.gameState.GetCareerProgress();
			return t_car_progress;
		}
	}
}
