/*
 * Presents the news headline screen in one of two modes. Given a series and an event, it builds a
 * default article: a big track photo, a sponsor showcase headline and a rookie subtitle built from
 * the career character's name. Given a CareerNewsDisplayInfo, it shows as a popup and takes style,
 * texts, persona images and photo from that info, falling back to the defaults where fields are
 * empty. mach_init pushes all content to the screen through named immediate actions. mach_update
 * keeps the buttons hidden for two real-time seconds, then waits for cancel or accept.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

using DORNEMEX.Types;
using DORNEMEX.UI.MachUI;
using DORNEMEX.GameState;

namespace DORNEMEX.UI.Screens.Career_NewsHeadlines
{
    public class Career_NewsHeadlinesHandler : AMachScreenHandler<Career_NewsHeadlinesReturn>
    {
		private LeagueType m_desired_series;
		private bool m_is_popup;
		private CareerNewsDisplayInfo m_news_display_info;

        private EventId m_event_id;

		/// <summary>
		/// Seconds before input is accepted, counted in real time, so the game's time scale does
		/// not stretch it.
		/// </summary>
		const float WAIT_TIME = 2f;

        public Career_NewsHeadlinesHandler(LeagueType series, EventId eventId)
            : base(typeof(Career_NewsHeadlines).ToString(), HandlerAction.HA_PRESENT)
		{
			m_desired_series = series;
			m_is_popup = false;
			m_news_display_info = null;
            m_event_id = eventId;
		}

		public Career_NewsHeadlinesHandler(CareerNewsDisplayInfo newsDisplayInfo)
            : base(typeof(Career_NewsHeadlines).ToString(), HandlerAction.HA_PRESENT)
		{
			m_desired_series = newsDisplayInfo.league;
			// Read by override_as_popup, so only this constructor shows the screen as a popup.
			m_is_popup = true;
			m_news_display_info = newsDisplayInfo;
			m_event_id = newsDisplayInfo.eventId;
		}

		protected override void mach_init()
		{
			// The career persona is the default driver image. The SINGLE style below may replace
			// it.
			m_screen.DoImmediateAction("SetSeries", m_desired_series);

			var our_persona = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetPersonaFromAnyLeagueByPersonaId(PersonaId.CAREER_PERSONA_ID);
			m_screen.DoImmediateAction("SetDriverImage", our_persona);

			if (m_news_display_info != null)
			{
				m_screen.DoImmediateAction("SetArticleStyle", m_news_display_info.newsMessageStyle);

				set_headline(m_desired_series, m_news_display_info.headline);
				set_subtitle(m_desired_series, m_news_display_info.subHeadline);

				// Only the single-photo style swaps the main driver image for the news persona.
				if (m_news_display_info.newsMessageStyle == NewsMessageStyle.SINGLE)
				{
					if (m_news_display_info.persona != null)
					{
						m_screen.DoImmediateAction("SetDriverImage", InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetPersonaFromAnyLeagueByPersonaId(m_news_display_info.persona));
					}
				}

				// The second image is set whenever the persona id is valid, whatever the article
				// style.
				if (PersonaId.IsValid(m_news_display_info.persona))
				{
					m_screen.DoImmediateAction("SetSecondDriverImage", InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetPersonaFromAnyLeagueByPersonaId(m_news_display_info.persona));
				}

				// A supplied photo wins over the event's track images. With neither a photo nor an
				// event id, no big photo is set.
				if (m_news_display_info.photo != null)
				{
					m_screen.DoImmediateAction("SetBigPhoto", m_news_display_info.photo);
				}
				else if (m_news_display_info.eventId != null)
				{
					set_event_images(m_news_display_info.eventId);
				}
			}
			else
			{
				m_screen.DoImmediateAction("SetArticleStyle", NewsMessageStyle.BIG_PHOTO);

				// Passing null makes both helpers build their generated default texts.
				set_headline(m_desired_series, null);
				set_subtitle(m_desired_series, null);
				set_event_images(m_event_id);
			}

			// Buttons stay hidden until mach_update's delay has passed.
			m_screen.DoImmediateAction("ShowButtons", false);
		}

		protected override IEnumerator mach_update()
		{
			yield return new WaitForSecondsRealtime(WAIT_TIME);

			m_screen.DoImmediateAction("ShowButtons", true);

			bool m_should_exit = false;

			while (!m_should_exit)
			{
				if (m_input_state.CANCEL_BTN)
				{
					SetReturnValue(new Career_NewsHeadlinesReturn(HandlerAction.HA_BACK));
					m_should_exit = true;
				}

				if (m_input_state.ACCEPT_BTN)
				{
					// If both buttons are read in the same frame, this later assignment wins and
					// the result is accept.
					SetReturnValue(new Career_NewsHeadlinesReturn(HandlerAction.HA_ACCEPT));
					m_should_exit = true;
				}

				yield return null;
			}
		}

		protected override bool? override_as_popup()
		{
			return m_is_popup;
		}

		public override Career_NewsHeadlinesReturn GetExitValue()
		{
			return new Career_NewsHeadlinesReturn(HandlerAction.HA_EXIT);
		}

		void set_event_images(EventId event_id)
		{
			var event_info = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetEventInfoFromAnyLeagueByEventId(event_id);
			// The big photo is picked by track id and time of day. The track's logo is used as the
			// sticker.
			m_screen.DoImmediateAction("SetBigPhoto", MachStyleSupplier.GetTrackSelectionPicture(event_info.track.id, event_info.timeOfDay));
			m_screen.DoImmediateAction("SetSticker", event_info.track.logoTexture);
		}

		void set_headline(LeagueType series, string headline)
		{
			if (!string.IsNullOrEmpty(headline))
			{
				m_screen.DoImmediateAction("SetHeadline", headline);
				return;
			}

			// The fallback uses the stored event id. In popup mode, that is the info's eventId.
			var event_info = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetEventInfoFromAnyLeagueByEventId(m_event_id);
			string txt = "Sponsor Showcase at " + event_info.track.fullName;

			m_screen.DoImmediateAction("SetHeadline", txt);
		}

		void set_subtitle(LeagueType series, string subheader)
		{
			if (!string.IsNullOrEmpty(subheader))
			{
				m_screen.DoImmediateAction("SetSubHeader", subheader);
				return;
			}

			var cp = (CareerProgress)get_career_progress();

			// For example, "Sam" and "Lee" give "Rookie sensation Sam Lee wins opportunity to
			// enter race".
			string our_name = cp.GetCharacterFirstName() + " " + cp.GetCharacterLastName();

			string txt = "Rookie sensation " + our_name + " wins opportunity to enter race";

			m_screen.DoImmediateAction("SetSubHeader", txt);
		}

		ICareerProgress get_career_progress()
		{
			var game_state = GSProxy.gameState.GetCareerProgress();
			return game_state;
		}

	}
}
