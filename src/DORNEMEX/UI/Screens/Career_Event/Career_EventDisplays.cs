/*
 * Plain data holders for the career event and garage screens. BigDisplayParams bundles what one
 * large display needs: a team, an incentive or a hot-seat display, event info, race, season and
 * week counters, installed parts and performance totals. Each constructor sets show to true and
 * fills either the incentive or the hot-seat field, never both. CarPartScreenDisplay pairs a part
 * with its department name, ShowButtonPromptsParams carries three prompt visibility flags,
 * CareerStatusDisplay carries season, money, fan and momentum values, and ButtonInfo ties a label
 * to a payload string with a visibility flag.
 */
using System.Collections.Generic;
using DORNEMEX.AudioSystem;
using DORNEMEX.GameState;
using DORNEMEX.Types;
using DORNEMEX.UI;
using DORNEMEX.UI.Elements;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Screens.Career_Garage;
using DORNEMEX.UI.Screens.Popups;
using DORNEMEX.UI.Screens.Popups.MachPopup;
using DORNEMEX.Utility;
using UnityEngine;
using TMPro;

namespace DORNEMEX.UI.Screens.Career_Event
{
  /// <summary>
  /// String constants grouped in one class, so each text value is defined in one place for every
  /// code path that refers to it.
  /// </summary>
  public class CE_Constants
  {
    public const string START_NEXT_EVENT = "Start Next Event";
    public const string CAREER_SETTINGS = "Career Settings";
    public const string SIMULATE_RACE = "Simulate Race";
  }

  /// <summary>
  /// The parameterless constructor keeps every field default: show false, league LeagueType.MAX,
  /// all references null, counters -1 and an empty parts list.
  /// </summary>
  public class BigDisplayParams
  {
    public bool show = false;
    public bool showIncentive = false;
    /// <summary>
    /// LeagueType.MAX is the value Career_IntroHub also treats as no chosen series.
    /// </summary>
    public LeagueType league = LeagueType.MAX;
    public ITeamDisplay team = null;
    public IncentiveDisplay incentive = null;
    public HotSeatDisplay hotSeat = null;
    public IEventInfo eventInfo = null;
    public int raceCount = -1;
    public int totalRaceCount = -1;
    public int seasonCount = -1;
    public int currentWeekCount;
    /// <summary>
    /// Defaults to true, and the league-only constructor also sets it to true even though hotSeat
    /// stays null there, so this flag alone does not show whether hotSeat holds a value.
    /// </summary>
    public bool isHotSeat = true;
    public List<CarPartScreenDisplay> installedCarParts = new List<CarPartScreenDisplay>();
    public int totalPerformance = -1;
    public int maxPerformance = -1;

    public BigDisplayParams()
    {

    }

    /// <summary>
    /// Incentive variant: hotSeat is forced to null and isHotSeat to false. _team must not be null,
    /// because league is read from _team.league.
    /// </summary>
    public BigDisplayParams(ITeamDisplay _team, IncentiveDisplay _incentive, IEventInfo _event, List<CarPartScreenDisplay> installed_parts,
      int total_performance, int max_performance, int race_count, int total_race_count, int season_count, int current_week_count, bool show_incentive)
    {
      show = true;
      team = _team;
      incentive = _incentive;
      hotSeat = null;
      eventInfo = _event;
      showIncentive = show_incentive;
      seasonCount = season_count;
      currentWeekCount = current_week_count;
      raceCount = race_count;
      totalRaceCount = total_race_count;
      isHotSeat = false;
      league = _team.league;
      // Stores the caller's list reference, so later changes to that list show up here.
      installedCarParts = installed_parts;
      totalPerformance = total_performance;
      maxPerformance = max_performance;
    }

    /// <summary>
    /// Hot-seat variant that mirrors the incentive constructor: incentive is forced to null and
    /// isHotSeat to true. league again comes from _team, so _team must not be null.
    /// </summary>
    public BigDisplayParams(ITeamDisplay _team, HotSeatDisplay hot_seat, IEventInfo _event, List<CarPartScreenDisplay> installed_parts,
      int total_performance, int max_performance, int race_count, int total_race_count, int season_count, int current_week_count, bool show_incentive)
    {
      show = true;
      team = _team;
      incentive = null;
      hotSeat = hot_seat;
      eventInfo = _event;
      showIncentive = show_incentive;
      seasonCount = season_count;
      currentWeekCount = current_week_count;
      raceCount = race_count;
      totalRaceCount = total_race_count;
      isHotSeat = true;
      league = _team.league;
      installedCarParts = installed_parts;
      totalPerformance = total_performance;
      maxPerformance = max_performance;
    }

    /// <summary>
    /// League-only variant with no team. installedCarParts is set to null rather than an empty
    /// list, and both performance values are -1, so readers must handle a missing parts list.
    /// </summary>
    public BigDisplayParams(LeagueType _league, IEventInfo _event, int race_count, int total_race_count, int season_count, int current_week_count, bool show_incentive)
    {
      show = true;
      team = null;
      incentive = null;
      hotSeat = null;
      eventInfo = _event;
      showIncentive = show_incentive;
      seasonCount = season_count;
      currentWeekCount = current_week_count;
      raceCount = race_count;
      totalRaceCount = total_race_count;
      isHotSeat = true;
      league = _league;
      installedCarParts = null;
      totalPerformance = -1;
      maxPerformance = -1;
    }
  }

  public class CarPartScreenDisplay
  {
    public CarPartDisplay carPartInfo;
    public string departmentName;

    public CarPartScreenDisplay(CarPartDisplay car_part_display, string department_name)
    {
      carPartInfo = car_part_display;
      departmentName = department_name;
    }
  }

  public class ShowButtonPromptsParams
  {
    public bool showCancel;
    public bool showAlt1;
    public bool showAlt2;

    public ShowButtonPromptsParams(bool cancel, bool alt1, bool alt2)
    {
      showCancel = cancel;
      showAlt1 = alt1;
      showAlt2 = alt2;
    }
  }


  public class CareerStatusDisplay
  {
    public int seasonCount;
    public long moneyCount;
    public long fanCount;
    public bool hasMomentum;

    public CareerStatusDisplay(int season_count, long money_count, long fan_count, bool has_momentum)
    {
      seasonCount = season_count;
      moneyCount = money_count;
      fanCount = fan_count;
      hasMomentum = has_momentum;
    }
  }

  /// <summary>
  /// Because this is a struct, default(ButtonInfo) has show false, while the two-argument
  /// constructor sets show to true.
  /// </summary>
  public struct ButtonInfo
  {
    public string label;
    public string payload;
    public bool show;

    public ButtonInfo(string _label, string _payload)
    {
      label = _label;
      payload = _payload;
      show = true;
    }

    public ButtonInfo(string _label, string _payload, bool _show)
    {
      label = _label;
      payload = _payload;
      show = _show;
    }
  }
}
