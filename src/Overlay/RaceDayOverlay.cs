using System.Collections;
using System.Collections.Generic;
using DORNEMEX;

namespace Overlay
{
    /// <summary>
    /// Drives the race-day menu for one race mode (practice, qualify or race) by turning incoming
    /// messages into the next overlay. An Activate message runs on_activate, which starts race-day
    /// audio, activates heats, applies race stories, reloads AI skill and starts the qualify
    /// sequence as the mode needs. Select messages return fade-restart overlays that either enter
    /// the current mode or skip to the next enabled one. The garage and leave-track dialogs are
    /// also returned from here, and any other message keeps this overlay. Two static flags are
    /// shared by all instances, and RacedayIsActive reports whether either one is set.
    /// </summary>
    class RaceDayOverlay : IOverlay
    {
        string m_name;
        /// <summary>
        /// Fetched once in the constructor from the visual package named by m_name.
        /// </summary>
        System.Collections.Generic.IEnumerable<IVisual> m_vis;
        IVisualLibrary m_vl;
        IOverlayLibrary m_lib;
        PhysType.RaceMode m_rm;
        /// <summary>
        /// Created only in practice mode; every use in Update is inside practice-only branches.
        /// </summary>
        LapCounter m_lc;
        /// <summary>
        /// Null when the RaceDayAnimations singleton did not exist at construction.
        /// </summary>
        RaceDayAnimations m_rd_anim;
        /// <summary>
        /// Set by Activate and cleared by Deactivate of any race-day overlay instance.
        /// </summary>
        static bool s_rd_is_active;
        /// <summary>
        /// Set just before handing off to the garage or leave-track dialog so race day still counts
        /// as active; the next Activate clears it.
        /// </summary>
        static bool s_pretend_rd_is_active;

        public RaceDayOverlay(IOverlayLibrary l, IVisualLibrary vl, PhysType.RaceMode rm)
        {
            m_name = OverlayPolicy.GetRaceDayMenuOverlay(rm);
            m_rm = rm;
            m_vl = vl;
            m_lib = l;
            m_vis = vl[m_name].GetVisuals();
            m_rd_anim = DORNEMEX.Types.BaseMonoSingleton<DORNEMEX.RaceDayAnimations, DORNEMEX.RaceDayAnimations>.isInstantiated ? DORNEMEX.Types.BaseMonoSingleton<DORNEMEX.RaceDayAnimations, DORNEMEX.RaceDayAnimations>.Instance : null;

            if (rm == PhysType.RaceMode.RM_PRACTICE)
            {
                m_lc = new LapCounter(JalvoTixMaster.GetGlobal().GetDefaultFocusCar(0));
            }
        }

        /// <summary>
        /// True only in qualify mode while the qualify manager is still uninitialized, so
        /// on_activate starts the sequence once and not on later activations.
        /// </summary>
        bool should_restart_qualify_sequence()
        {
            if (m_rm != PhysType.RaceMode.RM_QUALIFY) return false;

            PhysType.QualifyStatus qs;
            PhysDLL.QMGetQualifyStatus(out qs);

            return qs.state == PhysType.QMState.Uninitialized;
        }

        /// <summary>
        /// If qualifying is in progress, marks each stage complete and advances until QMAdvance
        /// reports IS_COMPLETE; the loop has no other exit, and any other state is left untouched.
        /// </summary>
        static void ensure_qualify_mode_is_completed()
        {
            PhysType.QualifyStatus qs;
            PhysDLL.QMGetQualifyStatus(out qs);

            if (qs.state == PhysType.QMState.InProgress)
            {
                while (true)
                {
                    PhysDLL.QMNotifyQualifyStageIsComplete(false);
                    var qmar = PhysDLL.QMAdvance();
                    
                    if(qmar == PhysType.QMAdvanceResult.IS_COMPLETE)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing in the track project or in splitscreen.
        /// </summary>
        void set_raceday_anim_active(bool b)
        {
            if (OverlayHelper.IsTrackProject()) return;
            if (OverlayHelper.IsSplitscreen()) return;

            if (b)
            {
                m_rd_anim.ActivateAnim();
            }
            else
            {
                m_rd_anim.DeactivateAnim();
            }
        }

        /// <summary>
        /// AI skill is reloaded for race and qualify only when hard AI is not being forced.
        /// </summary>
        bool should_reload_ai_skill()
        {
            return (m_rm == PhysType.RaceMode.RM_RACE) && (DORNEMEXProviderManager.GetGlobal().IsForcingHardAI() == false);
        }

        bool should_reload_ai_skill_qualify()
        {
            return (m_rm == PhysType.RaceMode.RM_QUALIFY) && (DORNEMEXProviderManager.GetGlobal().IsForcingHardAI() == false);
        }

        /// <summary>
        /// If the player's qualify result is invalid, the racing car count is used as the place;
        /// with 40 racing cars, an unqualified player is treated as 40th.
        /// </summary>
        static int get_player_qualify_place(int player_idx)
        {
            JalvoTixMaster mgm = JalvoTixMaster.GetGlobal();

            PhysType.DetailedQualifyResult dqr;
            PhysDLL.QMGetQualifyResult(out dqr, mgm.GetPlayerCar(player_idx));

            return dqr.is_valid ? dqr.place : CarList.GetGlobal().GetRacingCarCount();
        }

        void on_activate()
        {
            if (!OverlayHelper.IsTrackProject())
            {
                DORNEMEX.AudioSystem.DORNEMEXAudio.spotterPlayer.StartRacedayAnnouncerChatter();

                DORNEMEX.Types.BaseMonoSingleton<DORNEMEX.AudioSystem.DORNEMEXOverlayAudioFader, DORNEMEX.AudioSystem.DORNEMEXOverlayAudioFader>.Instance.NotfiyRacedayEntered();
            }

            s_rd_is_active = true;
            
            if (m_rm == PhysType.RaceMode.RM_RACE)
            {
                // The check on HMHeatsAreActive keeps heats from being activated again on later
                // activations.
                if (JalvoTixMaster.GetGlobal().AreHeatsEnabled() && !PhysDLL.HMHeatsAreActive())
                {
                    PhysDLL.HMActivateHeats();
                    OverlayHelper.SkipPlayerlessHeats();
                }
            }

            RacedayRaceModeHelper.NotifyNewRacedayMode(m_rm);

            // Only practice and race apply stories; qualify has no story hook here.
            if (DORNEMEX.Types.BaseSingleton<RaceStoryManager>.isInstantiated)
            {
                switch (m_rm)
                {
                    case PhysType.RaceMode.RM_PRACTICE:
                        DORNEMEX.Types.BaseSingleton<RaceStoryManager>.Instance.ApplyStories(RaceStoryApplyTime.BEFORE_PRACTICE);
                        break;
                    case PhysType.RaceMode.RM_RACE:
                        DORNEMEX.Types.BaseSingleton<RaceStoryManager>.Instance.ApplyStories(RaceStoryApplyTime.BEFORE_RACE);
                        break;
                }
            }

            set_raceday_anim_active(true);

            // The race rating is derived from player 0's qualify place, and spectator mode skips
            // the reload.
            if (should_reload_ai_skill())
            {
                if (!JalvoTixMaster.GetGlobal().IsSpectatorMode())
                {
                    int qual_place = get_player_qualify_place(0);
            
                    int display_rating = DORNEMEXOptionsHub.GetGlobal().GetTrackRatingController().CalcRaceRating(qual_place);

                    OverlayHelper.ReloadAiSkill(display_rating);
                }
            }

            if (should_reload_ai_skill_qualify())
            {
                int display_rating = DORNEMEXOptionsHub.GetGlobal().GetTrackRatingController().CalcQualifyRating();
                OverlayHelper.ReloadAiSkill(display_rating);
            }

            if (should_restart_qualify_sequence())
            {
                PhysDLL.QMStartQualifySequence();
                OverlayHelper.SkipPointlessQualifyStages();
            }

            // Runs last, after every mode-specific setup step.
            OverlayHelper.LeaveSplitscreenMode();
        }

        void on_deactivate()
        {
            s_rd_is_active = false;
        }

        /// <summary>
        /// Runs as the custom action of a fade restart, turning the race-day animation off when the
        /// restart iterates it.
        /// </summary>
        IEnumerator deactivate_anim_cort()
        {
            set_raceday_anim_active(false);
            yield break;
        }

        /// <summary>
        /// Practice restarts as VRM_SLEEPY_PRACTICE unless a long intro is due; the time slot is
        /// still taken from the current mode. When requested, it starts the intro movie and yields
        /// frame by frame until the player reports it is playing.
        /// </summary>
        IEnumerator restart_new_race_mode_action(bool do_intro_movie)
        {
            set_raceday_anim_active(false);

            PhysType.RaceMode restart_rm = m_rm == PhysType.RaceMode.RM_PRACTICE ? PhysType.RaceMode.VRM_SLEEPY_PRACTICE : m_rm;
            var time_slot = TimeOfDayToggle.GetTimeSlotForStartOfRaceMode(m_rm);

            if(OverlayHelper.ShouldDoLongIntro(m_rm))
            {
                restart_rm = PhysType.RaceMode.VRM_RACE_LONG_INTRO;
            }

            yield return OverlayHelper.RestartNewRaceModeAction(restart_rm, OverlayHelper.RestartType.NormalEvent, time_slot);

            if(do_intro_movie)
            {
                var vs = OverlayHelper.GetComponentFromVisualPackage<VSMoviePlayer>(m_vl["RaceIntro"]);
                vs.StartPlaying();

                //wait for the movie to start
                while(vs.IsMoviePlayingOK() == false)
                {
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Fades from this overlay into the event-start overlay picked for the mode and movie flag
        /// while the restart coroutine runs.
        /// </summary>
        IOverlay make_restart_new_race_mode_overlay()
        {
            bool play_movie = OverlayHelper.ShouldPlayRaceIntroMovie(m_rm);

            return new FadeTransitionOverlay(m_lib[m_name],
                restart_new_race_mode_action(play_movie),
                m_lib[OverlayPolicy.GetEventStartOverlay(m_rm, play_movie, true)],
                m_vl["fade"]
            );
        }

        /// <summary>
        /// The select mapping and popup flag are rebuilt on every call. Normally PrimarySelect
        /// enters the current mode and TertiarySelect skips ahead.
        /// </summary>
        IOverlay IOverlay.Update(OverlayMessage k)
        {
            var vs = OverlayHelper.GetComponentFromVisualPackage<VSRaceDayFlow>(m_vl[m_name]);

            Message primary_select = Message.PrimarySelect;
            Message secondary_select = Message.TertiarySelect;
            var do_practice_missed_popup = false;

            bool timetrail = !OverlayHelper.IsSplitscreen() && !OverlayHelper.IsCareer();

            if(m_rm == PhysType.RaceMode.RM_PRACTICE)
            {
                // Once the practice goal is met the two swap, so TertiarySelect enters practice
                // and PrimarySelect moves on.
                if(vs.IsPracticeGoalAchieved())
                {
                    primary_select = Message.TertiarySelect;
                    secondary_select = Message.PrimarySelect;
                }
                else if(timetrail && (m_lc.GetLapCount() >= 5))
                {
                    var data = DORNEMEX.GameState.GSProxy.gameState.GetTrackSettingsData();

                    if(data != null)
                    {
                        int easy_value = TrackSettingsConfig.GetAIFactorInfo(TrackSettingsConfig.AIFactorType.EASY).value;

                        if(data.custom_ai > easy_value)
                        {
                            do_practice_missed_popup = true;
                        }
                    }
                }
            }

            if(k.msg == Message.Activate)
            {
                on_activate();
                vs.SetRacedayMode(m_rm);

                // Returning to race day clears the pretend flag set before a garage or leave-track
                // hand-off.
                s_pretend_rd_is_active = false;

                vs.SetPracticeMissedDlgEnabled(do_practice_missed_popup);
            }

            if(k.msg == Message.Deactivate)
            {
                on_deactivate();
            }

            if (k.msg == primary_select)
            {
                OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.Action);
                DORNEMEX.Types.BaseMonoSingleton<DORNEMEX.AudioSystem.DORNEMEXOverlayAudioFader, DORNEMEX.AudioSystem.DORNEMEXOverlayAudioFader>.Instance.NotifyGoingToRaceMode(m_rm);
                return make_restart_new_race_mode_overlay();
            }

            if(k.msg == Message.SecondarySelect)
            {
                if(VSChangeSetup.IsGarageButtonActive())
                {
                    OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.AltAction);
                    s_pretend_rd_is_active = true;

                    return GarageHelper.MakePreGarageSelectPresetOrCustom(m_vl, this, k.controller_idx);
                }
                else
                {
                    OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.Bonk);
                }
            }

            // Start counts only while the popup condition computed above holds for this call.
            if(k.msg == Message.Start && m_rm == PhysType.RaceMode.RM_PRACTICE && do_practice_missed_popup)
            {
                var data = DORNEMEX.GameState.GSProxy.gameState.GetTrackSettingsData();

                if(data != null)
                {
                    //dial back AI Factor so that player might... just might have a chance :D
                    int easy_value = TrackSettingsConfig.GetAIFactorInfo( TrackSettingsConfig.AIFactorType.EASY ).value;
                    data.aiFactor = TrackSettingsConfig.AIFactorType.CUSTOM;
                    // Lowers custom AI by 3 but never below easy; with easy 5, custom 10 becomes 7
                    // and custom 6 becomes 5.
                    data.custom_ai = DORNEMEXMath.iMax(easy_value, data.custom_ai - 3);

                    {
                        var hub = DORNEMEXOptionsHub.GetGlobal();
                        var trc = hub.GetTrackRatingController();

                        trc.UpdateEffectiveRating(false);    
                    }
                    JalvoTixMaster.GetGlobal().ReloadAiSkill(DORNEMEXOptionsHub.GetGlobal().GetTrackRatingController().GetEffectiveRating());

                    vs.SetPracticeMissedDlgEnabled(false);

                    // Resetting the lap counter means five more laps are needed before the popup
                    // can return.
                    m_lc.Reset();
                    do_practice_missed_popup = false;

                    OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.AltAction);

                    // Restarts the entire weekend straight into the practice race-day menu with
                    // the lowered AI.
                    return OverlayHelper.MakeFadeRestartOverlayWithCustomAction(m_lib, m_vl, "empty",
                        OverlayPolicy.GetRaceDayMenuOverlay(PhysType.RaceMode.RM_PRACTICE), PhysType.RaceMode.RM_PRACTICE,
                        TimeOfDayToggle.GetTimeSlotForStartOfRaceMode(PhysType.RaceMode.RM_PRACTICE),
                        OverlayHelper.RestartType.EntireWeekend,
                        deactivate_anim_cort()
                        );
                }
            }

            // Skipping ahead is not offered in race mode.
            if (k.msg == secondary_select && m_rm != PhysType.RaceMode.RM_RACE)
            {
                OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.AltAction);

                // Qualifying is finished before leaving so later modes have results.
                if (m_rm == PhysType.RaceMode.RM_QUALIFY)
                {
                    ensure_qualify_mode_is_completed();
                }

                var new_rm = OverlayPolicy.GetNextEnabledRaceMode(m_rm);
                var time_slot = TimeOfDayToggle.GetTimeSlotForStartOfRaceMode(new_rm);


                // Reloads as VRM_SLEEPY_PRACTICE and lands on the next mode's race-day menu.
                return OverlayHelper.MakeFadeRestartOverlayWithCustomAction(m_lib, m_vl, m_name,
                    OverlayPolicy.GetRaceDayMenuOverlay(new_rm), PhysType.RaceMode.VRM_SLEEPY_PRACTICE, time_slot, OverlayHelper.RestartType.ToRaceday,
                    deactivate_anim_cort());
            }

            if(k.msg == Message.Cancel)
            {
                OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.Back);

                s_pretend_rd_is_active = true;

                var conf =
                    OverlayHelper.MakeLeaveTrackDialog(m_vl, this, 
                        m_lib["AbandonContest"], null, k.controller_idx);
		
                return conf;
            }
            
            // Returning this overlay keeps it on screen for the next message.
            return this;
        }

        string IOverlay.GetName()
        {
            return m_name;
        }

        IEnumerator<IVisual> IOverlay.GetVisuals()
        {
            return m_vis.GetEnumerator();
        }

        public static bool RacedayIsActive()
        {
            return s_rd_is_active || s_pretend_rd_is_active;
        }

        /// <summary>
        /// Always false, so the overlay system is never asked to reactivate this overlay.
        /// </summary>
        bool IOverlay.ShouldReactivate()
        {
            return false;
        }
    }
}
