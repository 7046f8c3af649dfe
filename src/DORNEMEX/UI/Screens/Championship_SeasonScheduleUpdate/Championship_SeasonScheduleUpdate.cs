/*
 * Animates one step of a career weekly schedule in a popup. The handler picks the day in the given
 * week schedule that matches the starting weekday, shows its event with the player's finishing
 * place, and has the screen present the result and slide the box off. It then loads the career's
 * current event day into the box as "Up Next", slides it back on, and returns HA_UNPRESENT. Race
 * numbers are one-based positions of the event in its league's season event list. On the screen
 * side, each animation step is a fixed wait plus an animator trigger, played through the anim
 * system, and the handler awaits each one in turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using DORNEMEX.UI;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Elements;
using DORNEMEX.UI.Screens.Championship_TabRoot;
using DORNEMEX.Types;
using DORNEMEX.GameState;
using DORNEMEX.UI.Screens.Popups;
using DORNEMEX.UI.Screens.Popups.MachPopup;
using DORNEMEX.Utility;

using TMPro;

namespace DORNEMEX.UI.Screens.Championship_SeasonScheduleUpdate
{
	public class Career_SeasonScheduleUpdateHandler : AMachScreenHandler<Championship_SeasonScheduleUpdateReturn>
	{
		DayOfWeek m_starting_day;
		List<CalendarDay> m_current_week_schedule;
		RaceResultDisplay m_race_results_display;

		/// <summary>
		/// The currentWeek argument is accepted but not stored.
		/// </summary>
		public Career_SeasonScheduleUpdateHandler(DayOfWeek startingDay, int currentWeek, List<CalendarDay> currentWeekSchedule, RaceResultDisplay rrd) : base(typeof(Championship_SeasonScheduleUpdate).ToString(), HandlerAction.HA_PRESENT) 
		{
			m_starting_day = startingDay;
			m_current_week_schedule = currentWeekSchedule;
			m_race_results_display = rrd;
		}

		protected override void mach_init()
		{
			m_screen.DoImmediateAction("ShowDarkener", false);

			// Falls back to the first day, which requires a non-empty schedule, and takes the
			// first day whose weekday matches m_starting_day instead.
			CalendarDay cd = m_current_week_schedule[0];
			for(int i=0; i<m_current_week_schedule.Count; ++i)
			{
				if(m_current_week_schedule[i].dayOfWeek == m_starting_day)
				{
					cd = m_current_week_schedule[i];
					break;
				}
			}
			m_screen.DoImmediateAction( "UpdateEvent", new SeasonEventDisplayParams(cd.todaysEvent, cd.leagueLogo, get_race_number(cd.eventsLeague, cd.todaysEvent), false, cd.isShowcase));  
			// Converts the zero-based finish position into a place number. set_result blanks the
			// text for anything at or below zero, so a finishPos of -1 shows nothing.
			m_screen.DoImmediateAction("SetResult", m_race_results_display.finishPos + 1);
		}

		/// <summary>
		/// The order matters: the result is presented, the box slides off, its content is swapped
		/// to the next day, and only then does it slide back on.
		/// </summary>
		protected override IEnumerator mach_update()
		{
			//present event
			//present result
			yield return m_screen.DoAction("PresentResult"); 

			//move off left
			yield return m_screen.DoAction("SlideOff");

			ICareerProgress cp = get_career_progress();
			//insert new next day
			var next_day = cp.GetCurrentEventDay();
			// Passing true for up_next hides the result panel and sets the header to "Up Next".
			SeasonEventDisplayParams sedp = new SeasonEventDisplayParams(next_day.todaysEvent, next_day.leagueLogo, get_race_number(next_day.eventsLeague, next_day.todaysEvent), true, next_day.isShowcase);
			m_screen.DoImmediateAction("UpdateEvent", sedp);

			//move on from right
			yield return m_screen.DoAction("SlideOn");

			//return unpresent here and we'll check the results off from unpresent transition off
			SetReturnValue(new Championship_SeasonScheduleUpdateReturn(HandlerAction.HA_UNPRESENT));
		}

		public override Championship_SeasonScheduleUpdateReturn GetExitValue()
		{
			return new Championship_SeasonScheduleUpdateReturn(HandlerAction.HA_EXIT);
		}

		/// <summary>
		/// Forces this screen to be treated as a popup.
		/// </summary>
		protected override bool? override_as_popup() { return true; }

		int get_race_number(LeagueType series, IEventInfo race)
		{
			ICareerProgress cp = get_career_progress();
			List<SeasonEvent> events = cp.GetSeasonProgressByLeague(series).GetSeasonInfo().seasonEventList;
			// Returns the event's one-based position, or 0 when the event is not in the league's
			// list, which shows as "Race 0".
			int index = events.FindIndex( (se) => se.eventInfo.id == race.id );
			return index+1;
		}
        ICareerProgress get_career_progress()
		{
			var cp = GSProxy.gameState.GetCareerProgress();
			return cp;
		}

	}

	/// <summary>
	/// The first constructor describes an event; the second describes an end-of-season card with no
	/// event.
	/// </summary>
	public struct SeasonEventDisplayParams
	{
		public IEventInfo eventInfo;
		public Sprite seriesLogo;
		public int raceNumber;
		public bool upNext;
		public bool isFinished;
		public string seasonName;
		public bool isShowcase;

		public SeasonEventDisplayParams(IEventInfo event_info, Sprite series_logo, int race_number, bool up_next, bool is_showcase)
		{
			eventInfo = event_info;
			seriesLogo = series_logo;
			raceNumber = race_number;
			upNext = up_next;
			isFinished = false;
			seasonName = string.Empty;
			isShowcase = is_showcase;
		}

		public SeasonEventDisplayParams(Sprite series_logo, string season_name)
		{
			// The second constructor sets isFinished to true, so UpdateEvent takes the branch that
			// never reads the null eventInfo.
			eventInfo = null;
			seriesLogo = series_logo;
			raceNumber = 0;
			upNext = true;
			isFinished = true;
			seasonName = season_name;
			isShowcase = false;
		}
	}

	public class Championship_SeasonScheduleUpdate : AMachScreen
	{
		[SerializeField] Animator m_screen_animator;
		[SerializeField] TextMeshProUGUI m_track_name;
		[SerializeField] Image m_track_picture;
		[SerializeField] GameObject m_display_box;
		[SerializeField] GameObject m_showcase_display; //displays when this is a showcase event
		[SerializeField] Image m_series_picture;
		[SerializeField] TextMeshProUGUI m_race_number;
		[SerializeField] GameObject m_event_result;
		[SerializeField] TextMeshProUGUI m_finish_pos;
		[SerializeField] TextMeshProUGUI m_header_text;
		[SerializeField] GameObject m_darkener;

		const string darkener_name = "SEASON_UPDATE_DARKENER";
		const bool NO_LOOP = false;
		const bool ALLOW_SKIP = true;
		const bool BLOCKS = true;

		protected override void mach_init()
		{
			m_msg_handler_registry.RegisterImmediateAction<int>("SetResult",		set_result);
			m_msg_handler_registry.RegisterAction("PresentResult", 					present_result);
			m_msg_handler_registry.RegisterAction("SlideOff", 						slide_off);
			m_msg_handler_registry.RegisterAction("SlideOn", 						slide_on);
			m_msg_handler_registry.RegisterImmediateAction<SeasonEventDisplayParams>("UpdateEvent",		UpdateEvent);
			m_msg_handler_registry.RegisterImmediateAction<bool>("ShowDarkener",	ShowDarkener);
		}
		
		/// <summary>
		/// The finished branch hides m_display_box and shows the season name in the race-number
		/// text.
		/// </summary>
		void UpdateEvent(SeasonEventDisplayParams displayParams)
		{
			if(!displayParams.isFinished)
			{
				IEventInfo track_info = displayParams.eventInfo;
				m_track_name.text = track_info.track.trackName;
				m_track_picture.sprite = MachStyleSupplier.GetTrackSelectionPicture(track_info.track.id, track_info.timeOfDay);
				m_series_picture.sprite = displayParams.seriesLogo;
				m_race_number.text = "Race " + displayParams.raceNumber.ToString();
				m_event_result.SetActive(!displayParams.upNext);
				m_header_text.text = displayParams.upNext? "Up Next" : "Just Raced";
				m_showcase_display.SetActive(displayParams.isShowcase);
			}
			else 
			{
				m_track_name.text = "Season Complete";
				m_display_box.SetActive(false);
				m_series_picture.sprite = displayParams.seriesLogo;
				m_race_number.text = displayParams.seasonName;
				m_event_result.SetActive(false);
				m_header_text.text = "End of Season";
				m_showcase_display.SetActive(false);
			}
		}

		void set_result(int finish_pos)
		{
			// Positive positions get ordinal text; zero or negative positions clear the text.
			if (finish_pos > 0)
			{
				m_finish_pos.text = StringUtil.MakeOrdinalString(finish_pos);
			}
			else
			{
				m_finish_pos.text = string.Empty;
			}
		}

		IEnumerator present_result()
		{
			// The result panel is enabled before the one-second wait, so it is visible while the
			// "PresentResult" trigger plays.
			m_event_result.SetActive(true);

			DORNEMEXAnimator present_result_anim = new DORNEMEXAnimator(m_screen_animator, "PresentResult");
			DORNEMEXAnimSequence anim_seq = new DORNEMEXAnimSequence(
				new List<IAnimatableSequenceBlock>()
				{ 
					new DORNEMEXAnimSequenceWait(1.0f),
					new DORNEMEXAnimSequenceAnimator(present_result_anim)
				});

			yield return m_anim_system.PlayTransition(anim_seq);
		}

		IEnumerator slide_off()
		{
			DORNEMEXAnimator slide_off_anim = new DORNEMEXAnimator(m_screen_animator, "SlideOff");
			// Holds for two seconds before the "SlideOff" trigger.
			DORNEMEXAnimSequence anim_seq = new DORNEMEXAnimSequence(
				new List<IAnimatableSequenceBlock>()
				{ 
					new DORNEMEXAnimSequenceWait(2.0f),
					new DORNEMEXAnimSequenceAnimator(slide_off_anim)
				});

			yield return m_anim_system.PlayTransition(anim_seq);
		}

		IEnumerator slide_on()
		{
			DORNEMEXAnimator slide_on_anim = new DORNEMEXAnimator(m_screen_animator, "SlideOn");
			// Here the trigger runs first and the three-second hold comes after, so mach_update
			// returns only after the new event has stayed on screen.
			DORNEMEXAnimSequence anim_seq = new DORNEMEXAnimSequence(new List<IAnimatableSequenceBlock>() 										
				{ 
					new DORNEMEXAnimSequenceAnimator(slide_on_anim), 
					new DORNEMEXAnimSequenceWait(3.0f)
				});
			yield return m_anim_system.PlayTransition(anim_seq);
		}

		void ShowDarkener(bool show)
		{
			m_darkener.SetActive(show);
		}
	}

	public class Championship_SeasonScheduleUpdateReturn : HandlerReturn
	{
		public Championship_SeasonScheduleUpdateReturn(HandlerAction action_to_exit) : base (action_to_exit) 
		{}
	}
}
