/*
 * Fills the showcase sponsor block on the race-day screen when it is enabled. The root is shown
 * only when there is career progress in showcase mode. It then fetches the showcase data for the
 * current league and event and spreads it over two fixed sets of sponsor slots: one for the
 * current series and one for the next harder series. A section with no sponsors is hidden as a
 * whole.
 */
using DORNEMEX;
using DORNEMEX.GameState;
using DORNEMEX.Types;
using DORNEMEX.Utility;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class VSRaceDayShowcase : MonoBehaviour
{
    [SerializeField] VSRaceDayShowcaseSponsor[] m_current_series_sponsors;
    [SerializeField] VSRaceDayShowcaseSponsor[] m_next_series_sponsors;

    void init() {
        GameObject root = VSUtil.FindChildComponent<Transform>(gameObject, "Root").gameObject;

        var career_status = JalvoTixMaster.GetGlobal().GetCareerStatus();
        bool isShowcase = DORNEMEXOptionsHub.GetGlobal().GetIsShowcase();
        if(career_status.HasCareerProgress() && isShowcase) {
            root.SetActive(true);

            ICareerProgress cp = DORNEMEX.GameState.GSProxy.gameState.GetCareerProgress();
            LeagueType league = DORNEMEX.Types.InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
            EventId event_id = DORNEMEXOptionsHub.GetGlobal().GetEventInfo().id;

            // sd may be null, and set_showcase_sponsors then hides both series sections.
            ShowcaseDisplay sd = cp.GetShowcaseByEventId(league, event_id);
            set_showcase_sponsors(sd);
        } else {
            root.SetActive(false);
        }
    }

    /// <summary>
    /// Slot i shows sponsor i, and slots past the end of the list are hidden. Sponsors beyond the
    /// slot count are not shown. With three slots and two sponsors, slot 2 is hidden.
    /// </summary>
    private void set_showcase_sponsors(DORNEMEX.GameState.ShowcaseDisplay sd)
    {
        ILeagueInfo curLeagueInfo = DORNEMEX.Types.InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo();

        int num_current_series_sponsors = 0;
        if (sd != null && sd.currentSeriesSponsors != null)
        {
            num_current_series_sponsors = sd.currentSeriesSponsors.Count;
        }
        // The section container is toggled as a whole, separately from the containers of the
        // individual slots.
        GameObject current_series_obj = VSUtil.FindChildComponent<Transform>(gameObject, "CurrentSeries").gameObject;
        if (num_current_series_sponsors > 0)
        {
            current_series_obj.SetActive(true);
            TextMeshProUGUI current_series_name = VSUtil.FindChildComponent<TextMeshProUGUI>(gameObject, "CurrentSeriesName");
            current_series_name.text = curLeagueInfo.shortName;
            for (int i = 0; i < m_current_series_sponsors.Length; ++i)
            {
                if (i < num_current_series_sponsors)
                {
                    m_current_series_sponsors[i].SetActive(true);
                    SponsorDisplay ssd = sd.currentSeriesSponsors[i];
                    // Current-series goals describe a heat requirement, while next-series goals
                    // below describe a finishing-position requirement.
                    string goal = StringUtil.MakeHeatGoalDescription(ssd.showcaseCurrentSeriesHeatRequirement);
                    m_current_series_sponsors[i].SetData(goal, ssd.logo);
                }
                else
                {
                    m_current_series_sponsors[i].SetActive(false);
                }
            }
        }
        else
        {
            current_series_obj.SetActive(false);
        }

        int num_next_series_sponsors = 0;
        if (sd != null && sd.nextSeriesSponsors != null)
        {
            num_next_series_sponsors = (sd.nextSeriesSponsors != null) ? sd.nextSeriesSponsors.Count : 0;
        }
        GameObject next_series_obj = VSUtil.FindChildComponent<Transform>(gameObject, "NextSeries").gameObject;
        if (num_next_series_sponsors > 0)
        {
            next_series_obj.SetActive(true);

            // The next series title names the league one step harder than the current one.
            LeagueType nextHarder = LeagueManager.NextHarderLeague(curLeagueInfo.leagueType);
            TextMeshProUGUI next_series_name = VSUtil.FindChildComponent<TextMeshProUGUI>(gameObject, "NextSeriesName");
            next_series_name.text = DORNEMEX.Types.InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(nextHarder).shortName;
            for (int i = 0; i < m_next_series_sponsors.Length; ++i)
            {
                if (i < num_next_series_sponsors)
                {
                    m_next_series_sponsors[i].SetActive(true);
                    SponsorDisplay ssd = sd.nextSeriesSponsors[i];
                    string goal = StringUtil.MakeGoalDescription(ssd.showcaseNextSeriesPosRequirement, false);
                    m_next_series_sponsors[i].SetData(goal, ssd.logo);
                }
                else
                {
                    m_next_series_sponsors[i].SetActive(false);
                }
            }
        }
        else
        {
            next_series_obj.SetActive(false);
        }
    }

    void OnEnable()
    {
        init();
    }
}
