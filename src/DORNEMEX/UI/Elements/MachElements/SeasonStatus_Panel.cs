/*
 * Header panel for a season's status: season and week title, league and team logos, current place,
 * race progress with a fill bar, and a playoff area that shows either a banner or a countdown.
 * Each public setter updates only its own widgets. SetHotSeat also switches off both playoff
 * displays, so SetPlayoff or SetPlayoffCountdown must come after it to show either one.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class SeasonStatus_Panel : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI m_season_title_text;

        [SerializeField]
        private Image m_league_image;

        [SerializeField]
        private Image m_team_logo;

        [SerializeField]
        private GameObject m_hot_seat_display;

        [SerializeField]
        private GameObject m_normal_race_display;

        [SerializeField]
        private GameObject m_playoffs_display;

        [SerializeField]
        private Image m_playoffs_image;

        [SerializeField]
        private GameObject m_playoff_countdown_diplay;

        [SerializeField]
        private TextMeshProUGUI m_playoff_countdown_text;

        [SerializeField]
        private TextMeshProUGUI m_place_text;

        [SerializeField]
        private TextMeshProUGUI m_races_completed_text;

        [SerializeField]
        private FillBar m_fill_bar;

        public void SetLeague(Sprite league_logo)
        {
            m_league_image.sprite = league_logo;
        }

        public void SetTeam(Sprite team_logo)
        {
            m_team_logo.sprite = team_logo;
        }

        /// <summary>
        /// A season count of 0 or less shows as the intro season. For example, (2, 3) gives "SEASON
        /// 2 - WEEK 3" and (0, 1) gives "INTRO SEASON - WEEK 1".
        /// </summary>
        public void SetSeasonTitle(int season_count, int week_count)
        {
            string season_title;
            if (season_count <= 0)
            {
                season_title = "INTRO SEASON";
            }
            else
            {
                season_title = "SEASON " + season_count;
            }
            season_title = season_title + " - WEEK " + week_count;
            m_season_title_text.text = season_title;
        }

        /// <summary>
        /// Hot seat swaps the normal race display for the hot-seat one and hides the team logo.
        /// </summary>
        public void SetHotSeat(bool is_hotseat)
        {
            m_hot_seat_display.SetActive(is_hotseat);
            m_normal_race_display.SetActive(!is_hotseat);
            m_team_logo.gameObject.SetActive(!is_hotseat);
            turn_off_playoff_displays();
        }

        public void SetPlaceDisplay(int place)
        {
            // place is zero-based, so 0 is passed to MakeOrdinalString as 1. A negative place
            // shows "--".
            m_place_text.text = ((place >= 0) ? DORNEMEX.Utility.StringUtil.MakeOrdinalString(place + 1) : "--");
        }

        public void SetRaceCount(int current_race, int total_race_count)
        {
            // TextMeshPro rich text draws the current race larger and white, and the " / total
            // RACES" part smaller and grey. For example, (3, 10) reads "3 / 10 RACES". The fill
            // bar gets the same two numbers.
            m_races_completed_text.text = "<size=32px><color=#FFFFFFFF>" + current_race + "<size=22px><color=#C8C8C8DA> / " + total_race_count + " RACES";
            m_fill_bar.SetFillBar(current_race, total_race_count);
        }

        /// <summary>
        /// A null banner hides the playoff display and leaves the previous sprite on the image. The
        /// countdown is hidden in both cases.
        /// </summary>
        public void SetPlayoff(Sprite playoff_banner)
        {
            if (playoff_banner != null)
            {
                m_playoffs_image.sprite = playoff_banner;
            }
            m_playoffs_display.SetActive(playoff_banner != null);
            m_playoff_countdown_diplay.SetActive(false);
        }

        /// <summary>
        /// The countdown and the banner are shown one at a time, so this hides the banner.
        /// </summary>
        public void SetPlayoffCountdown(int count)
        {
            m_playoff_countdown_text.text = "<size=32px><color=#FFFFFFFF>" + count + "<size=22px><color=#C8C8C8DA> UNTIL PLAYOFFS";
            m_playoff_countdown_diplay.SetActive(true);
            m_playoffs_display.SetActive(false);
        }

        private void turn_off_playoff_displays()
        {
            m_playoff_countdown_diplay.SetActive(false);
            m_playoffs_display.SetActive(false);
        }
    }
}
