/*
 * Runs the caution screen as one state of the overlay system: each message goes through Update,
 * which returns the overlay itself to stay or the next overlay to show. The caution package is
 * shown while this overlay is current. The pit-stop package goes to a new PitStopOverlay when a
 * stop is chosen, together with this overlay. Every input is turned into a car through player_car.
 * Pit choices reach the physics engine twice: as pit tasks stored for that player and as the car's
 * intention to pit.
 */
using System.Collections.Generic;

namespace Overlay
{
    /// <summary>
    /// A caution in the race. The player picks: Primary pits once pit road is open (the crew takes
    /// fuel and four tires), Secondary stays out, Tertiary skips the rest of the caution. Up and
    /// down scroll the running order. It ends when the field goes green again.
    /// </summary>
    class CautionOverlay : IOverlay
    {
        IOverlayLibrary m_lib;
        IVisualPackage m_pkg;
        IVisualPackage m_pit_pkg;

        public CautionOverlay(IOverlayLibrary lib, IVisualLibrary vl)
        {
            m_lib = lib;
            m_pkg = vl["Caution"];
            // Looked up once here; every PitStopOverlay this caution creates shares the same
            // package.
            m_pit_pkg = vl["PitStop"];
        }

        /// <summary>
        /// A controller index at or beyond the player count falls back to player 0. For example,
        /// with two players, controller 3 maps to player 0's car.
        /// </summary>
        static int player_car(int controller_idx)
        {
            JalvoTixMaster gm = JalvoTixMaster.GetGlobal();
            return gm.GetPlayerCarOrAnyCar(controller_idx < gm.GetPlayerCount() ? controller_idx : 0);
        }

        /// <summary>
        /// Full fuel and four tires; the adjustments are left as they are.
        /// </summary>
        static NHostData.PitTasks make_stop_tasks()
        {
            NHostData.PitTasks t = new NHostData.PitTasks();
            t.fuel = NHostData.PitFuel.PIT_FUEL_FULL;
            t.tires = NHostData.PitTires.PIT_TIRES_FOUR;
            t.damage = NHostData.PitDamage.PIT_DAMAGE_REPAIR;
            t.wedge = 1.0e31f;
            t.pressure_lf = 1.0e31f;
            t.pressure_rf = 1.0e31f;
            t.pressure_lr = 1.0e31f;
            t.pressure_rr = 1.0e31f;
            t.tape = 1.0e31f;
            return t;
        }

        void forward(OverlayMessage k)
        {
            // When the package has no leaderboard controller, the scroll input is dropped.
            CautionLeaderboardController lb = OverlayHelper.GetComponentFromVisualPackage<CautionLeaderboardController>(m_pkg);
            if (lb != null)
            {
                lb.ButtonPress(k);
            }
        }

        IOverlay IOverlay.Update(OverlayMessage k)
        {
            JalvoTixMaster gm = JalvoTixMaster.GetGlobal();
            switch (k.msg)
            {
                case Message.Activate:
                    OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.Warning);
                    break;
                case Message.Tick:
                    // The overlay leaves for the race's in-game overlay as soon as the flag is
                    // anything but yellow, or when the contest is over even under yellow.
                    if (gm.GetRaceFlag() != PhysType.RaceFlag.RF_YELLOW || gm.GetDeityMessage().is_contest_over)
                    {
                        return m_lib[OverlayPolicy.GetInGameOverlay(PhysType.RaceMode.RM_RACE)];
                    }
                    break;
                case Message.PrimarySelect:
                {
                    int car = player_car(k.controller_idx);
                    PhysType.LCarStats cs = gm.GetFocusCarStats(OverlayHelper.GetDefaultViewportForPlayer(gm.GetPlayerIndex(car)));
                    // Pit road state is read from the stats of the focus car in the player's
                    // default viewport. While pit road is closed, the choice only plays the
                    // refusal sound and the overlay stays.
                    if (!cs.is_pit_open)
                    {
                        OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.Bonk);
                        break;
                    }
                    OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.Action);
                    // The tasks are stored under the player index, while the pit intention is set
                    // on the car number.
                    DORNEMEXProviderManager.GetGlobal().GetPitTasksProvider().Set(make_stop_tasks(), gm.GetPlayerIndex(car));
                    PhysDLL.YFSetIntendsToPit(car, true);
                    return new PitStopOverlay(m_pit_pkg, this, car);
                }
                case Message.SecondarySelect:
                    OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.AltAction);
                    // Clears the car's mark to pit, whether or not a stop was chosen before.
                    PhysDLL.YFSetIntendsToPit(player_car(k.controller_idx), false);
                    break;
                case Message.TertiarySelect:
                    OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.AltAction);
                    gm.NotifyCautionSkipped();
                    PhysDLL.YFSkipCaution();
                    break;
                case Message.Up:
                case Message.Down:
                case Message.AnalogUp:
                case Message.AnalogDown:
                    forward(k);
                    break;
                case Message.Start:
                    return m_lib[OverlayPolicy.GetPauseOverlay(PhysType.RaceMode.RM_RACE)];
            }
            return this;
        }

        string IOverlay.GetName()
        {
            return "Caution";
        }

        IEnumerator<IVisual> IOverlay.GetVisuals()
        {
            return m_pkg.GetVisuals().GetEnumerator();
        }

        bool IOverlay.ShouldReactivate()
        {
            return false;
        }
    }
}
