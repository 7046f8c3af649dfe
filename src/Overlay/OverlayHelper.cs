using System.Collections;
using DORNEMEX;
using DORNEMEX.AudioSystem;
using TMPro;
using UnityEngine;

namespace Overlay
{
    /// <summary>
    /// What the race-day overlays and views share: null-safe view changes, sounds, restarting a
    /// session, the heats and qualifying skips, and the viewport and player lookups.
    /// </summary>
    public static class OverlayHelper
    {
        /// <summary>
        /// NormalEvent starts a session from its menu, EntireWeekend restarts the weekend from
        /// practice, ToRaceday parks the cars and returns to a race-day menu.
        /// </summary>
        public enum RestartType
        {
            NormalEvent,
            EntireWeekend,
            ToRaceday
        }

        // Null-safe view changes.

        public static void SafeGameObjectSetActive(GameObject go, bool b)
        {
            if (go != null)
            {
                go.SetActive(b);
            }
        }

        public static void SafeMonoBehaviourSetGameObjectActive(Component c, bool b)
        {
            if (c != null)
            {
                c.gameObject.SetActive(b);
            }
        }

        public static void SafeMonoBehaviourSetEnabled(Behaviour b, bool e)
        {
            if (b != null)
            {
                b.enabled = e;
            }
        }

        public static void SafeTMProSetText(TMP_Text t, string s)
        {
            if (t != null)
            {
                t.text = s;
            }
        }

        public static void SafeTMProSetColor(TMP_Text t, Color c)
        {
            if (t != null)
            {
                t.color = c;
            }
        }

        public static void PlaySound(UISound s)
        {
            if (!IsTrackProject())
            {
                DORNEMEXAudio.PlayUISound(s);
            }
        }

        /// <summary>
        /// The first T in a visual package's objects, or null.
        /// </summary>
        public static T FindComponentInVisualPackage<T>(IVisualPackage p) where T : class
        {
            foreach (IVisual v in p.GetVisuals())
            {
                T c = v.GetGameObject().GetComponentInChildren<T>(true);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>
        /// The first T in a visual package's objects. A package whose content lacks the view gets
        /// a blank one of it (the engine's made-up view, as a screen without a view gets), so the
        /// overlays run on the keys fed to them; null only for a package with no object or a T
        /// that is not a component class.
        /// </summary>
        public static T GetComponentFromVisualPackage<T>(IVisualPackage p) where T : class
        {
            T c = FindComponentInVisualPackage<T>(p);
            if (c != null || !typeof(Component).IsAssignableFrom(typeof(T)) || typeof(T).IsAbstract)
            {
                return c;
            }
            foreach (IVisual v in p.GetVisuals())
            {
                return Player.BlankView(typeof(T), v.GetGameObject().transform) as T;
            }
            return null;
        }

        // The game around the race.

        public static bool IsTrackProject()
        {
            return !DORNEMEX.Globals.AppManager.AppRunModeIsGameProject();
        }

        public static bool IsSplitscreen()
        {
            JalvoTixMaster gm = JalvoTixMaster.TryGlobal();
            return gm != null && gm.GetPlayerCount() > 1;
        }

        public static bool IsCareer()
        {
            return DORNEMEX.GameState.GSProxy.IsCareerMode();
        }

        /// <summary>
        /// The cars in the contest: the current stage's field with heats, else every racing car.
        /// </summary>
        public static int GetActiveRacingCarCount()
        {
            if (PhysDLL.HMHeatsAreActive())
            {
                int stage = PhysDLL.HMGetCurrentStageIdx();
                int n = 0;
                int cars = CarList.GetGlobal().GetRacingCarCount();
                for (int i = 0; i < cars; ++i)
                {
                    if (PhysDLL.HMIsCarParticipatingInStage(stage, i))
                    {
                        n++;
                    }
                }
                return n;
            }
            return CarList.GetGlobal().GetRacingCarCount();
        }

        /// <summary>
        /// Player i's view is viewport i.
        /// </summary>
        public static int GetDefaultViewportForPlayer(int player_idx)
        {
            return player_idx < 0 ? 0 : player_idx;
        }

        /// <summary>
        /// The player a viewport belongs to; viewports past the players' show player 0.
        /// </summary>
        public static int GetDefaultPlayerForViewport(int viewport_idx)
        {
            JalvoTixMaster gm = JalvoTixMaster.GetGlobal();
            return viewport_idx < gm.GetPlayerCount() ? viewport_idx : 0;
        }

        /// <summary>
        /// Race-day menus show one view even in split screen; each session returns to one view per
        /// player.
        /// </summary>
        public static void LeaveSplitscreenMode()
        {
            ViewportManager.GetGlobal().SetSplitscreen(false);
        }

        public static void EnterSplitscreenMode()
        {
            ViewportManager.GetGlobal().SetSplitscreen(IsSplitscreen());
        }

        public static void ReloadAiSkill(int rating)
        {
            JalvoTixMaster.GetGlobal().ReloadAiSkill(rating);
        }

        // Heats and qualifying.

        /// <summary>
        /// Stages no player races are not run: each gets its results at once and the heats move
        /// on, until a stage with a player is pending or none is left.
        /// </summary>
        public static void SkipPlayerlessHeats()
        {
            if (!PhysDLL.HMHeatsAreActive())
            {
                return;
            }
            while (PhysDLL.HMGetPendingStageIdx() < PhysDLL.HMGetStageCount())
            {
                int stage = PhysDLL.HMGetPendingStageIdx();
                if (HeatHelper.IsAnyPlayerParticipatingInStage(stage))
                {
                    break;
                }
                PhysDLL.HMSimulateStage(stage);
                PhysDLL.HMAdvance();
            }
        }

        /// <summary>
        /// With no player to qualify, qualifying is settled at once.
        /// </summary>
        public static void SkipPointlessQualifyStages()
        {
            if (!JalvoTixMaster.GetGlobal().IsSpectatorMode())
            {
                return;
            }
            PhysType.QualifyStatus qs;
            PhysDLL.QMGetQualifyStatus(out qs);
            while (qs.state == PhysType.QMState.InProgress)
            {
                PhysDLL.QMNotifyQualifyStageIsComplete(false);
                PhysDLL.QMAdvance();
                PhysDLL.QMGetQualifyStatus(out qs);
            }
        }

        // Starting sessions.

        /// <summary>
        /// The race display has a movie player in its "RaceIntro" package.
        /// </summary>
        static bool has_race_intro_movie()
        {
            OverlaySys os = OverlaySys.GetGlobal();
            return os != null && os.GetVisualLibrary() != null
                && FindComponentInVisualPackage<VSMoviePlayer>(os.GetVisualLibrary()["RaceIntro"]) != null;
        }

        /// <summary>
        /// The intro movie plays before a race that is not a heat, when the display has one.
        /// </summary>
        public static bool ShouldPlayRaceIntroMovie(PhysType.RaceMode rm)
        {
            return rm == PhysType.RaceMode.RM_RACE && !PhysDLL.HMHeatsAreActive() && !IsSplitscreen() && has_race_intro_movie();
        }

        /// <summary>
        /// The long intro (the cut scene of the field before the start) runs before a race when the
        /// track has one.
        /// </summary>
        public static bool ShouldDoLongIntro(PhysType.RaceMode rm)
        {
            return rm == PhysType.RaceMode.RM_RACE && !IsSplitscreen()
                && DORNEMEX.Types.BaseSingleton<RaceIntroCutScene>.isInstantiated && RaceIntroCutScene.Instance.HasIntro();
        }

        /// <summary>
        /// Closes the current session, sets the lighting for the next and starts it in the engine.
        /// Restarting the entire weekend also clears the practice and qualifying goals.
        /// </summary>
        public static IEnumerator RestartNewRaceModeAction(PhysType.RaceMode rm, RestartType t, TimeOfDayToggle.TimeSlot time_slot)
        {
            JalvoTixMaster gm = JalvoTixMaster.GetGlobal();
            gm.NotifyAboutToRestartRaceMode();
            if (t == RestartType.EntireWeekend)
            {
                gm.ClearBeatPracticeAndQualifyGoals();
            }
            TimeOfDayToggle tod = TimeOfDayToggle.TryGlobal();
            if (tod != null)
            {
                tod.SetTimeSlot(time_slot);
            }
            PhysDLL.PhysicsRestartRaceMode(rm);
            gm.NotifyNewRaceMode(rm);
            yield return null;
        }

        static IEnumerator sequence(IEnumerator first, IEnumerator second)
        {
            if (first != null)
            {
                yield return first;
            }
            yield return second;
        }

        /// <summary>
        /// A fade from the named overlay that runs custom_action, restarts the engine in restart_rm
        /// and then shows the overlay named to_name.
        /// </summary>
        public static IOverlay MakeFadeRestartOverlayWithCustomAction(IOverlayLibrary lib, IVisualLibrary vl, string from_name, string to_name,
            PhysType.RaceMode restart_rm, TimeOfDayToggle.TimeSlot time_slot, RestartType t, IEnumerator custom_action)
        {
            return new FadeTransitionOverlay(lib[from_name],
                sequence(custom_action, RestartNewRaceModeAction(restart_rm, t, time_slot)),
                lib[to_name],
                vl["fade"]);
        }

        /// <summary>
        /// Asks to leave the track. Accepting shows abandon_overlay when one is given, else leaves at
        /// once; restart_overlay, when given, is where the alternate choice goes; backing out returns
        /// to back.
        /// </summary>
        public static IOverlay MakeLeaveTrackDialog(IVisualLibrary vl, IOverlay back, IOverlay abandon_overlay, IOverlay restart_overlay, int controller_idx)
        {
            return new LeaveTrackDialogOverlay(vl["LeaveTrack"], back, abandon_overlay, restart_overlay, controller_idx);
        }

        /// <summary>
        /// Ends the race day: the race scene's services are released and the game is told the
        /// track is left.
        /// </summary>
        public static void LeaveTrack()
        {
            DORNEMEXProviderManager pm = DORNEMEXProviderManager.GetGlobal();
            if (pm != null)
            {
                pm.LeaveTrack();
            }
            RaceDayExit.NotifyTrackLeft();
        }
    }
}
