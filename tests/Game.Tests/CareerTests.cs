using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DORNEMEX;
using DORNEMEX.Game;
using DORNEMEX.GameState;
using DORNEMEX.Types;
using DORNEMEX.UI.MachUI;
using DORNEMEX.Utility.Coroutines;
using DORNEMEX.Utility.MemCard;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A career as the career runner and its screens play it: the runner's calls on the career
    /// state, a race's results as the race day hands them in, and the keys a user presses.
    /// </summary>
    internal static class CareerPlay
    {
        public static ICareerProgress Progress { get { return GSProxy.gameState.GetCareerProgress(); } }

        public static ICareerPlayerState Player { get { return Progress.GetCareerPlayerState(); } }

        public static LeagueType League { get { return LeagueManager.Instance.GetCurrentLeagueInfo().leagueType; } }

        /// <summary>Runs a coroutine of the game on the running program until it ends.</summary>
        public static void Run(IEnumerator routine)
        {
            bool done = false;
            DORNEMEXCoroutine.StartCoroutine(then(routine, () => done = true));
            Boot.RunUntil(() => done, 2000);
        }

        private static IEnumerator then(IEnumerator routine, Action after)
        {
            yield return routine;
            after();
        }

        /// <summary>Frames until the condition holds, then a key's wait.</summary>
        public static void Until(Func<bool> done, int max_frames = 2000)
        {
            Boot.RunUntil(done, max_frames);
            Boot.Frames(30);
        }

        /// <summary>The key pressed until the condition holds (a screen may take a while to answer).</summary>
        public static void PressUntil(KeyCode key, Func<bool> done, int tries = 10)
        {
            for (int i = 0; i < tries && !done(); ++i)
            {
                Boot.Press(key);
            }
            Assert.True(done(), "no answer to " + key);
        }

        public static bool IsOpen(string screen)
        {
            return MachUIWindowManager.GetOpenScreens().Any(s => s.GetType().Name == screen && s.gameObject.activeInHierarchy);
        }

        /// <summary>What the open screens show, as the host prints it when it stops.</summary>
        public static string Shown()
        {
            StringWriter text = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(text);
            try
            {
                typeof(Program).GetMethod("print_open_screens", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            }
            finally
            {
                Console.SetOut(console);
            }
            return text.ToString();
        }

        /// <summary>The career the runner activates for the start league, in the next event's league.</summary>
        public static ICareerProgress Activate(LeagueType start_league = LeagueType.TRUCK)
        {
            GSProxy.SetCurrentGameMode(GSProxy.GameMode.CAREER);
            Run(Progress.Activate(GSProxy.gameState.GetGameDataProvider(), start_league));
            if (Progress.GetCurrentState() != CareerProgressState.POST_SEASON)
            {
                Run(LeagueManager.Instance.SetCurrentLeague(Progress.GetLeagueTypeForNextEvent()));
            }
            return Progress;
        }

        /// <summary>Leaves the career as the runner does: saved, then deactivated.</summary>
        public static void Leave()
        {
            Run(MemCardSystem.Save());
            Progress.Deactivate();
            GSProxy.SetCurrentGameMode(GSProxy.GameMode.MAIN_MENU);
        }

        /// <summary>
        /// The current event raced at the track: the field's results in the order given (the
        /// player at player_place, 0 a win) as the race day submits them, then committed as the
        /// runner commits a race run for real. The player's result comes back.
        /// </summary>
        public static RaceResultsHandler Race(int player_place)
        {
            ISeasonProgress sp = GSProxy.gameState.GetSeasonProgress();
            IEventInfo ev = sp.GetSeasonInfo().seasonEventList[sp.GetCurrentEventIdx()].eventInfo;
            List<CarEntry> field = ((IRosterGenerator)new SimpleRosterGenerator()).CreateRosterWithPlayers(sp);
            CarEntry player = field.Find(c => c.passport.participant_id == sp.GetPlayerParticipantId());
            field.Remove(player);
            field.Insert(Math.Min(player_place, field.Count), player);

            ISPParticipantRaceResults[] results = new ISPParticipantRaceResults[field.Count];
            for (int place = 0; place < field.Count; ++place)
            {
                results[place] = new SeasonProgress.SPParticipantRaceResults(field[place].passport.participant_id, field[place].passport.persona_id,
                    0, 0, place == 0 ? 10 : 0, 10, place, place, 30f + place, 50, 0);
            }
            GSProxy.gameState.GetStandingsResultsHandler().SubmitRaceResults(results);

            FinishOrder order = new FinishOrder(field.Count, field.IndexOf(player));
            RaceResultsHandler handler = new RaceResultsHandler(ev.track.id, ev.id, GSProxy.playerState.GetTrackRecord(League, ev.track.id, 0));
            handler.NotifyRaceFinished(order, order, new PlayerRaceResult.PRInput { car = 0, track_length = 1f }, new NHostData.DamageReport());
            GSProxy.gameState.GetStandingsResultsHandler().CommitRaceResults(handler);
            return handler;
        }

        /// <summary>The race's cars in finish order, the player's car (0) at its place.</summary>
        private class FinishOrder : ICarPassportListSupplier, IRaceRecordSupplier
        {
            private readonly int m_count;
            private readonly int m_player_place;

            public FinishOrder(int count, int player_place)
            {
                m_count = count;
                m_player_place = player_place;
            }

            public CarPassport GetPassport(int car) { return null; }
            public int GetRacingCarCount() { return m_count; }
            public int GetLapsLedByCar(int car) { return GetPlaceByCar(car) == 0 ? 10 : 0; }
            public int GetMostLedLaps() { return 10; }
            public int GetPlaceByCar(int car) { return car == 0 ? m_player_place : (car <= m_player_place ? car - 1 : car); }
            public int GetLapsAccruedByCar(int car) { return 10; }
            public int GetLapsDownByCar(int car) { return 0; }
            public float GetRaceTimeByCar(int car) { return 600f + GetPlaceByCar(car); }
            public int GetCarByPlace(int place) { for (int c = 0; c < m_count; ++c) { if (GetPlaceByCar(c) == place) { return c; } } return -1; }
        }

        /// <summary>
        /// The intro path as the runner takes it: the pre-season done, the intro showcase raced
        /// at the place given, the event completed: the post season follows.
        /// </summary>
        public static void RaceTheIntro(int player_place)
        {
            Run(Progress.NotifyPreSeasonComplete());
            Progress.NotifyReadyToRace();
            Race(player_place);
            Run(Progress.NotifyEventComplete());
        }

        /// <summary>
        /// The post season as the runner's steps take it for each planned league: the player's
        /// own team (the first logo, the given or first sponsor, the first chassis on offer),
        /// training, work and paint done; then the new season.
        /// </summary>
        public static void PlanAndStartNewSeason(TeamChassisType chassis = TeamChassisType.TCT_INVALID)
        {
            LeagueBundle<PostSeasonStatus> all = Progress.GetAllPostSeasonStatus();
            LeagueBundle<bool> plan = new LeagueBundle<bool>();
            LeagueManager.ForAllValidLeagues(l => plan.SetByLeague(l, all.GetByLeague(l).state != PostSeasonState.PSS_COMPLETE));
            Progress.SetPostSeasonStatusPlan(plan);
            for (PostSeasonStatus step = Progress.GetCurrentPostSeasonPlannedStatus(); step != null; step = Progress.GetCurrentPostSeasonPlannedStatus())
            {
                LeagueType league = step.league;
                Run(LeagueManager.Instance.SetCurrentLeague(league));
                SponsorId sponsor = Progress.GetAvailableSponsors(league)[0].id;
                if (Progress.HasPlayerOwnedTeamInLeague(league))
                {
                    Progress.ContinuePlayerOwnedTeam(league, sponsor);
                }
                else
                {
                    TeamChassisType first = Progress.GetAllInitialPurchaseableChassis(league)[0].type;
                    Progress.StartPlayerOwnedTeam("Thunder", Progress.GetCustomTeamLogoList()[0].id, league, chassis != TeamChassisType.TCT_INVALID ? chassis : first, sponsor);
                    Progress.NotifyPostSeasonTrainingDone(league);
                    Progress.NotifyPostSeasonWorkDone(league);
                }
                Progress.AcceptPaintJob(league);
            }
            Run(Progress.NotifyStartNewSeason());
            Run(LeagueManager.Instance.SetCurrentLeague(Progress.GetLeagueTypeForNextEvent()));
        }

        /// <summary>
        /// A new career past its intro and post season with its own truck team, at the first
        /// event of its first full season.
        /// </summary>
        public static ICareerProgress StartFirstFullSeason()
        {
            Activate();
            RaceTheIntro(0);
            PlanAndStartNewSeason();
            return Progress;
        }
    }

    [Collection("Player")]
    public class CareerTests
    {
        private static string overlay()
        {
            OverlaySys os = OverlaySys.GetGlobal();
            return os == null || os.GetCurrentOverlay() == null ? "" : os.GetCurrentOverlay().GetName();
        }

        // From the start: a new career is made on the main menu (intro hub, the intro movie, the
        // character creator) and its intro showcase, after the headlines, is raced at the track.
        [Fact]
        public void ANewCareerGoesFromTheMainMenuThroughTheCreatorAndTheHeadlinesToItsFirstRace()
        {
            MenuTests.StartAtMainMenu();
            Boot.Press(KeyCode.Return);
            CareerPlay.Until(() => CareerPlay.IsOpen("Career_IntroHub"));
            Assert.Contains("Start My Career", CareerPlay.Shown());

            // Start: the intro movie, then the creator with its welcome popup.
            Boot.Press(KeyCode.Return);
            CareerPlay.Until(() => CareerPlay.IsOpen("Common_CharacterCreator") && CareerPlay.IsOpen("MachPopup"));
            Assert.Contains("WELCOME TO CAREER", CareerPlay.Shown());
            // The welcome read, X saves the driver (the career's save prompt).
            Boot.Press(KeyCode.Return, KeyCode.X, KeyCode.Return);
            CareerPlay.Until(() => CareerPlay.IsOpen("Career_NewsHeadlines"));
            string shown = CareerPlay.Shown();
            Assert.Contains("Sponsor Showcase at Lakeside Road Course", shown);
            Assert.Contains("Rookie sensation Race Driver wins opportunity to enter race", shown);

            // The career is on: the intro in the truck series, its showcase next, its incentive taken.
            ICareerProgress cp = CareerPlay.Progress;
            Assert.True(cp.IsCareerInProgress());
            Assert.True(cp.ShouldTakeIntroPath());
            Assert.Equal(LeagueType.TRUCK, cp.GetIntroSeries());
            Assert.Equal(LeagueType.TRUCK, CareerPlay.League);
            Assert.NotNull(CareerPlay.Player.GetCurrentIncentive(LeagueType.TRUCK));
            Assert.True(cp.IsNextRaceShowcase());

            // The buttons come after a wait; accepting goes to the track.
            Boot.Frames(130);
            Boot.Press(KeyCode.Return);
            CareerPlay.Until(() => overlay() == "RaceDayPractice");
            Assert.Equal("Lakeside", DORNEMEXOptionsHub.GetGlobal().GetEventInfo().track.trackName);
            Assert.Equal(GSProxy.GameMode.CAREER, GSProxy.GetCurrentGameMode());
        }

        // A career left after its intro race comes back after a new start; the
        // post season's screens start the player's team, the hub's event tab takes an incentive
        // and sims a race, whose result and standings show.
        [Fact]
        public void ACareerPastItsIntroContinuesAfterANewStartThroughThePostSeasonToTheHubWhereARaceIsSimulated()
        {
            string dir = Boot.Start();
            CareerPlay.Activate();
            CareerPlay.RaceTheIntro(0);
            int money = CareerPlay.Player.GetMoney();
            CareerPlay.Leave();

            Boot.Start(dir);
            Boot.Frames(30);
            Boot.Press(KeyCode.Return);
            CareerPlay.Until(() => CareerPlay.IsOpen("Career_PostSeasonSplash"));
            Assert.Contains("Truck Series Preparation", CareerPlay.Shown());
            Boot.Press(KeyCode.Return);
            CareerPlay.Until(() => CareerPlay.IsOpen("Career_LogoSelection"));
            Assert.Contains("> Thunder", CareerPlay.Shown());
            Boot.Press(KeyCode.Return);
            CareerPlay.Until(() => CareerPlay.IsOpen("Career_SponsorSelection"));
            Assert.Contains("> Summit Oil", CareerPlay.Shown());

            // The sponsor taken starts the team: its signing bonus in, the team and its facility paid.
            Boot.Press(KeyCode.Return);
            CareerPlay.Until(() => CareerPlay.IsOpen("Career_CarPreview"));
            ICareerProgress cp = CareerPlay.Progress;
            ISponsorInfo sponsor = LeagueManager.Instance.GetLeagueDataProvider(LeagueType.TRUCK).sponsorInfoList[0];
            Assert.Equal(money + sponsor.signingBonus - cp.GetPlayerOwnedTeamCost(LeagueType.TRUCK) - cp.GetInitialFacilityUgradeCost(LeagueType.TRUCK), CareerPlay.Player.GetMoney());
            Assert.True(cp.HasPlayerOwnedTeamInLeague(LeagueType.TRUCK));
            Assert.Equal("Thunder", cp.GetPlayerOwnedTeam(LeagueType.TRUCK).teamName);
            Boot.Press(KeyCode.Return);
            CareerPlay.Until(() => CareerPlay.IsOpen("Career_PostSeasonConfirm"));
            Boot.Press(KeyCode.Return);

            // The new season's hub: the sponsor goal offer (its tutorial page first).
            CareerPlay.Until(() => CareerPlay.IsOpen("Career_IncentiveSelection_Popup"));
            Assert.Equal(1, cp.GetCurrentSeasonCount());
            Boot.Press(KeyCode.Return, KeyCode.Return);
            Assert.False(CareerPlay.IsOpen("Career_IncentiveSelection_Popup"));
            Assert.NotNull(CareerPlay.Player.GetCurrentIncentive(LeagueType.TRUCK));
            Assert.Contains("Race 1 / 4", CareerPlay.Shown());

            // Simulate Race, confirmed: the result shows, money and fans in.
            money = CareerPlay.Player.GetMoney();
            Boot.Press(KeyCode.DownArrow, KeyCode.Return);
            Assert.Contains("Are you sure you want to simulate this race?", CareerPlay.Shown());
            Boot.Press(KeyCode.Return);
            CareerPlay.Until(() => CareerPlay.IsOpen("Career_RaceSummary_Popup"));
            string shown = CareerPlay.Shown();
            Assert.Contains("Pine Valley<color=#000000> - Race Summary", shown);
            Assert.True(CareerPlay.Player.GetMoney() > money);
            // The drivers' tweets after the race: X answers the selected one kindly (the sender
            // likes the player better), Escape closes the feed; the schedule moves on.
            CareerPlay.PressUntil(KeyCode.Return, () => CareerPlay.IsOpen("Career_TweetFeed_Popup"), 20);
            shown = CareerPlay.Shown();
            Assert.True(shown.Contains("Good racing with you out there today.") || shown.Contains("Tough day at the track. On to the next one."));
            TweetDisplayInfo tweet = MenuTests.Open<DORNEMEX.UI.Screens.Popups.Career_TweetFeed_Popup.Career_TweetFeed_Popup>().GetValue<TweetDisplayInfo>("GetSelected");
            int relation = cp.GetCurrentRelation(tweet.persona).score;
            Boot.Press(KeyCode.X);
            Assert.True(cp.GetCurrentRelation(tweet.persona).score > relation);
            Boot.Press(KeyCode.Escape);
            CareerPlay.Until(() => CareerPlay.IsOpen("Championship_SeasonScheduleUpdate"));
            Assert.Contains("Just Raced", CareerPlay.Shown());
            Boot.Press(KeyCode.Return);
            CareerPlay.Until(() => !CareerPlay.IsOpen("Championship_SeasonScheduleUpdate"));
            Assert.Contains("Race 2 / 4", CareerPlay.Shown());

            // The standings tab: the field's points after the sim race, the player's row selected.
            Boot.Press(KeyCode.E, KeyCode.E);
            Assert.True(CareerPlay.IsOpen("Common_SeasonStandings"));
            shown = CareerPlay.Shown();
            ISeasonProgressPlayerViewModel standing = cp.GetCurrentSeasonProgressPlayerViewModel();
            Assert.True(standing.GetChampionshipPoints() > 0);
            Assert.Contains("> Race Driver: " + standing.GetChampionshipPoints() + " - " + (standing.GetPointsPos() + 1), shown);
            Assert.Equal(GSProxy.gameState.GetSeasonProgress().GetAllParticipantSeasonInfo().Length, shown.Split('\n').Count(l => System.Text.RegularExpressions.Regex.IsMatch(l, @": \d+ - \d+$")));
        }

        private static IncentiveDisplay take_medium_incentive()
        {
            IncentiveOfferDisplay offer = CareerPlay.Progress.GetIncentiveOffer();
            CareerPlay.Player.AcceptIncentiveContract(offer.mediumIncentive.id, CareerPlay.League);
            return offer.mediumIncentive;
        }

        // A full season as the hub plays it: the pre-season's sponsor goal offer, races run at the
        // track and simulated, the calendar moving on, money, fans and standings as the screens
        // read them, the goal met and paid, the showcase's sponsors, the post season's choices
        // and the new season.
        [Fact]
        public void ASeasonGoesFromItsPreSeasonOffersThroughRacesAndSimsToThePostSeasonAndANewSeason()
        {
            Boot.Start();
            ICareerProgress cp = CareerPlay.StartFirstFullSeason();
            ICareerPlayerState player = CareerPlay.Player;
            Assert.Equal(CareerProgressState.PRE_SEASON, cp.GetCurrentState());
            Assert.Equal(1, cp.GetCurrentSeasonCount());

            // The pre-season's offer: three goals over the same races, harder ones paying more;
            // the leader's goals pay (payout ranks count from the top).
            CareerPlay.Run(cp.NotifyPreSeasonComplete());
            Assert.Equal(CareerProgressState.PRE_EVENT, cp.GetCurrentState());
            IncentiveOfferDisplay offer = cp.GetIncentiveOffer();
            Assert.True(0 < offer.easyIncentive.payout && offer.easyIncentive.payout < offer.mediumIncentive.payout && offer.mediumIncentive.payout < offer.hardIncentive.payout);
            Assert.Equal(offer.easyIncentive.numberOfRaces, offer.hardIncentive.numberOfRaces);
            IncentiveDisplay goal = take_medium_incentive();
            Assert.Equal(goal.id, player.GetCurrentIncentive(LeagueType.TRUCK).id);

            // A race won at the track: prize money and fans in, the player leads the standings.
            cp.NotifyReadyToRace();
            Assert.Equal(CareerProgressState.READY_TO_RACE, cp.GetCurrentState());
            Assert.True(cp.IsPlayerInRace());
            int week = cp.GetCurrentWeek();
            CareerPlay.Race(0);
            Assert.Equal(CareerProgressState.POST_EVENT, cp.GetCurrentState());
            RaceResultDisplay result = cp.GetRaceResultDisplay();
            Assert.True(result.moneyFinish > result.moneyStart && result.fanFinish > result.fanStart);
            Assert.Equal(result.moneyFinish, player.GetMoney());
            Assert.Equal(result.fanFinish, player.GetFans());
            SPParticipantStandingsDisplayRow[] standings = cp.GetCurrentSeasonProgressViewModel().GetPointsSortedStandings();
            Assert.Equal(GSProxy.gameState.GetSeasonProgress().GetPlayerParticipantId(), standings[0].participantId);
            Assert.Equal(1, standings[0].winTotal);
            // The win makes the news and the drivers' tweets.
            Assert.Contains(cp.GetCareerNews(), n => n.headline == "Rookie takes a first career win" && n.league == LeagueType.TRUCK);
            Assert.Contains(cp.GetTweets(), t => t.message.Contains("win"));
            Assert.False(cp.GetIncentiveResult().complete);

            // The calendar moves on to the next event's week.
            CareerPlay.Run(cp.NotifyEventComplete());
            Assert.True(cp.GetCurrentWeek() > week);
            Assert.Equal(1, GSProxy.gameState.GetSeasonProgress().GetCurrentEventIdx());

            // A simulated race: the second top 10 meets the goal, which pays its payout.
            cp.NotifyReadyToRace();
            cp.FakeRace();
            IncentiveResultDisplay met = cp.GetIncentiveResult();
            Assert.True(met.complete && met.success);
            Assert.Equal(goal.payout, met.moneyFinish - met.moneyStart);
            Assert.Equal(met.moneyFinish, player.GetMoney());
            Assert.Null(player.GetCurrentIncentive(LeagueType.TRUCK));
            Assert.Equal(2, GSProxy.gameState.GetSeasonProgress().GetCurrentEventIdx());

            // A new goal is offered before the next event.
            CareerPlay.Run(cp.NotifyEventComplete());
            Assert.Equal(CareerProgressState.PRE_EVENT, cp.GetCurrentState());
            take_medium_incentive();
            cp.NotifyReadyToRace();
            CareerPlay.Race(2);
            CareerPlay.Run(cp.NotifyEventComplete());

            // The last event is the truck showcase: its sponsors are earned for this series and
            // the next. The save after it takes the finished season.
            Assert.True(cp.IsNextRaceShowcase());
            cp.NotifyReadyToRace();
            CareerPlay.Race(1);
            List<RecentlyEarnedSponsor> earned = cp.GetRecentlyEarnedSponsors();
            Assert.Contains(earned, e => e.league == LeagueType.TRUCK);
            Assert.Contains(earned, e => e.league == LeagueType.XFINITY);
            CareerPlay.Run(MemCardSystem.Save());

            // The post season: each series with a sponsor can go on, the others are done.
            CareerPlay.Run(cp.NotifyEventComplete());
            Assert.Equal(CareerProgressState.POST_SEASON, cp.GetCurrentState());
            Assert.Equal(PostSeasonState.PSS_TEAM, cp.GetPostSeasonStatus(LeagueType.TRUCK).state);
            Assert.Equal(PostSeasonState.PSS_TEAM, cp.GetPostSeasonStatus(LeagueType.XFINITY).state);
            Assert.Equal(PostSeasonState.PSS_COMPLETE, cp.GetPostSeasonStatus(LeagueType.CUP).state);
            Assert.False(cp.AreSeriesAvailableToRace());

            // Both planned: the truck team goes on, an xfinity team is started; the new season.
            int money = player.GetMoney();
            SponsorDisplay truck_sponsor = cp.GetAvailableSponsors(LeagueType.TRUCK)[0];
            SponsorDisplay xfinity_sponsor = cp.GetAvailableSponsors(LeagueType.XFINITY)[0];
            CareerPlay.PlanAndStartNewSeason();
            Assert.Equal(money + truck_sponsor.signingBonus + xfinity_sponsor.signingBonus - cp.GetPlayerOwnedTeamCost(LeagueType.XFINITY) - cp.GetInitialFacilityUgradeCost(LeagueType.XFINITY), player.GetMoney());
            Assert.Equal(2, cp.GetCurrentSeasonCount());
            Assert.Equal(CareerProgressState.PRE_SEASON, cp.GetCurrentState());
            Assert.NotNull(player.GetJoinedTeamByLeague(LeagueType.TRUCK));
            Assert.NotNull(player.GetJoinedTeamByLeague(LeagueType.XFINITY));
            Assert.Equal(0, GSProxy.gameState.GetSeasonProgress().GetCurrentEventIdx());
            Assert.Equal(0, cp.GetCurrentSeasonProgressPlayerViewModel().GetChampionshipPoints());
            // The career's wins: the intro's and the season's.
            Assert.Equal(2, cp.CalcTotalWinsInLeague(LeagueType.TRUCK));

            // A team bought past the balance (the post season takes a plan it can't afford)
            // leaves the wallet below nothing; the next money in leaves it at nothing, not at
            // its cap.
            ICareerPlayerStateController wallet = (ICareerPlayerStateController)player;
            wallet.RemoveMoney(player.GetMoney() + 5000);
            wallet.AddMoney(1000);
            Assert.Equal(0, player.GetMoney());
        }

        // A season with no team of one's own is a hot seat season: each week's hot seat rides for
        // a team of the player's hot seat rank; meeting its finish pays and raises the rank.
        [Fact]
        public void WithNoTeamTheSeasonRidesHotSeatsThatPayAndRaiseTheRankWhenTheirFinishIsMet()
        {
            Boot.Start();
            ICareerProgress cp = CareerPlay.Activate();
            CareerPlay.RaceTheIntro(0);
            // The series left unplanned: the confirm screen's start without a series.
            Assert.Equal(PostSeasonState.PSS_TEAM, cp.GetPostSeasonStatus(LeagueType.TRUCK).state);
            CareerPlay.Run(cp.NotifyStartNewSeason());
            CareerPlay.Run(LeagueManager.Instance.SetCurrentLeague(cp.GetLeagueTypeForNextEvent()));

            ICareerPlayerState player = CareerPlay.Player;
            ICareerPlayerStateController ctrl = (ICareerPlayerStateController)player;
            Assert.Empty(player.GetJoinedTeams());
            Assert.True(player.PlayerIsInHotSeatLeague());
            Assert.Equal(LeagueType.TRUCK, player.GetHotSeatLeague());
            Assert.Equal(3, ctrl.GetHotSeatRank());

            // The season starts at the first hot seat event; the hot seat is offered that week.
            CareerPlay.Run(cp.NotifyPreSeasonComplete());
            Assert.Equal(CareerProgressState.PRE_EVENT, cp.GetCurrentState());
            Assert.True(cp.GetOffer().hasOffer);
            HotSeatOfferDisplay offer = cp.GetHotSeatOffer();
            HotSeatDisplay hot_seat = player.GetActiveHotSeat();
            Assert.Equal(3, hot_seat.team.ranking);
            Assert.Equal(LeagueType.TRUCK, hot_seat.team.league);

            // Raced and won: the finish asked for is met, the payout is in and the rank goes up.
            cp.NotifyReadyToRace();
            Assert.True(cp.IsPlayerInRace());
            int money = player.GetMoney();
            CareerPlay.Race(0);
            HotSeatOfferDisplay done = cp.GetHotSeatResult();
            Assert.True(done.success);
            Assert.Equal(money + offer.payout, player.GetMoney());
            Assert.Equal(4, ctrl.GetHotSeatRank());
            Assert.Null(player.GetActiveHotSeat());
            Assert.Contains(hot_seat.team.id, ctrl.GetUnlockedHotSeatTeamIds());
        }

        // A career saved mid-season is the same after a new start: money, fans, the season's
        // place and standings, the goal taken, the team.
        [Fact]
        public void ACareerSavedMidSeasonLoadsBackTheSameAfterANewStart()
        {
            string dir = Boot.Start();
            ICareerProgress cp = CareerPlay.StartFirstFullSeason();
            CareerPlay.Run(cp.NotifyPreSeasonComplete());
            IncentiveDisplay goal = take_medium_incentive();
            cp.NotifyReadyToRace();
            CareerPlay.Race(3);
            CareerPlay.Run(cp.NotifyEventComplete());
            int money = CareerPlay.Player.GetMoney();
            int fans = CareerPlay.Player.GetFans();
            int week = cp.GetCurrentWeek();
            DORNEMEX.GameState.DayOfWeek day = cp.GetCurrentDay();
            int points = cp.GetCurrentSeasonProgressPlayerViewModel().GetChampionshipPoints();
            int races_done = CareerPlay.Player.GetCurrentIncentive(LeagueType.TRUCK).numberOfRacesCompleted;
            CareerProgressState state = cp.GetCurrentState();
            CareerPlay.Leave();

            Boot.Start(dir);
            Assert.True(cp.IsCareerInProgress());
            Assert.Equal(2, cp.GetSummary().seasonCount + 1);
            cp = CareerPlay.Activate();
            Assert.Equal(state, cp.GetCurrentState());
            Assert.Equal(money, CareerPlay.Player.GetMoney());
            Assert.Equal(fans, CareerPlay.Player.GetFans());
            Assert.Equal(week, cp.GetCurrentWeek());
            Assert.Equal(day, cp.GetCurrentDay());
            Assert.Equal(1, GSProxy.gameState.GetSeasonProgress().GetCurrentEventIdx());
            Assert.Equal(points, cp.GetCurrentSeasonProgressPlayerViewModel().GetChampionshipPoints());
            Assert.Equal(goal.id, CareerPlay.Player.GetCurrentIncentive(LeagueType.TRUCK).id);
            Assert.Equal(races_done, CareerPlay.Player.GetCurrentIncentive(LeagueType.TRUCK).numberOfRacesCompleted);
            Assert.Equal("Thunder", cp.GetPlayerOwnedTeam(LeagueType.TRUCK).teamName);
            Assert.Equal("Harbor City", cp.GetCurrentEventDay().todaysEvent.track.trackName);
        }
    }
}
