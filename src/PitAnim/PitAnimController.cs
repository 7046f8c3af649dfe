/*
 * Drives the pit-stop animations for one player's car. Init registers for pause notices and for
 * the race-restart and caution-skipped events, then starts the update coroutine. The coroutine
 * starts a tasks animation for tires and fuel, or a repair animation if that fails, then polls the
 * car's physics pit-stop status each frame. A status change can adjust the tasks animation's speed
 * or queue the repair behind it. A return to Inactive, Terminate or either event ends the loop.
 * After that, clean_up terminates the animations, drops every registration and sets IsFinished.
 */
using UnityEngine;



using DORNEMEX.Types;
using DORNEMEX.Utility.Coroutines;

namespace PitAnim
{
    public class PitAnimController : IPauseListener
    {

        private int m_player_idx;
        private Vector3 m_pit_location;

        private GameObject m_anim_attach;
        private IPitAnimInstance m_task_anim;
        private IPitAnimInstance m_damage_anim;
        private float m_task_anim_start_time;

        private bool m_should_play_damage_anim_after_pit_tasks = false;
        private bool m_should_update = true;

        private bool m_is_finished = false;

        /// <summary>
        /// Each call registers and subscribes again and starts another update coroutine, so call it
        /// once per controller.
        /// </summary>
        public void Init( int player_idx, GameObject anim_attach, Vector3 pit_stall_location )
        {
            m_player_idx = player_idx;
            m_anim_attach = anim_attach;
            m_pit_location = pit_stall_location;

            DORNEMEXPauseController.GetGlobal().Register( this );

            var gm = JalvoTixMaster.GetGlobal();
            gm.RestartNewRaceModeEvent += restart_new_race_mode;
            gm.CautionSkipped += caution_skipped;

            DORNEMEXCoroutine.StartCoroutine( update() );
        }

        public bool IsPlayingTasksAnimation()
        {
            return m_task_anim != null;
        }

        public bool IsFinished()
        {
            return m_is_finished;
        }

        /// <summary>
        /// Only requests a stop. The coroutine sees it on its next step and runs clean_up then, so
        /// IsFinished stays false until that happens.
        /// </summary>
        public void Terminate()
        {
            m_should_update = false;
        }

        void IPauseListener.NotifyPauseStatus( bool pause )
        {
            if ( m_task_anim != null )
            {
                m_task_anim.NotifyPause( pause );
            }

            if ( m_damage_anim != null )
            {
                m_damage_anim.NotifyPause( pause );
            }
        }

        private System.Collections.IEnumerator update()
        {
            var ptp = DORNEMEXProviderManager.GetGlobal().GetPitTasksProvider();
            NHostData.PitTasks tasks;
            // Tasks are read once here; later changes in the provider don't change which animation
            // starts.
            ptp.Get( out tasks, m_player_idx );

            // On a pit stop, we might have either pit tasks or damage repair.

            // If we have pit tasks, play tasks anim and then damage anim if we need it.
            if ( !start_pit_task_animation( tasks.tires, tasks.fuel ) )
            {
                // Nothing in the pits, play the repair animation if we have repair items.
                start_damage_animation();
            }

            // The status starts at Inactive, so an Inactive reading counts only after another
            // status has been seen. The loop waits until the stop begins and ends when the status
            // returns to Inactive.
            PhysType.PitStopStatus status = PhysType.PitStopStatus.Inactive;

            debug_log( "START!" );
            debug_log( "Tasks: TIRES[" + tasks.tires + "] FUEL[" + tasks.fuel + "] DAMAGE[" + tasks.damage + "]" );

            while ( m_should_update )
            {
                JalvoTixMaster mgm = JalvoTixMaster.TryGlobal();
                // With no game master, or in spectator mode, polling is skipped, but the loop
                // still yields and can still be stopped.
                if ( mgm != null && !mgm.IsSpectatorMode() )
                {
                    PhysType.LCarPitStopStatus ps_status;
                    PhysDLL.LMPhysicsGetPitStopStatus( out ps_status, mgm.GetPlayerCar( m_player_idx ) );

                    if ( ps_status.status != status )
                    {
                        status = ps_status.status;
                        handle_status_change( ps_status );
                    }
                }

                yield return null;
            }

            clean_up();

            debug_log( "FINISHED!" );
        }

        private void handle_status_change( PhysType.LCarPitStopStatus ps_status )
        {
            // Once a stop has been requested, further status changes are ignored.
            if ( !m_should_update )
            {
                return;
            }

            PhysType.PitStopStatus status = ps_status.status;

            debug_log( "Status: " + status );

            switch ( status )
            {
                case PhysType.PitStopStatus.PitTasks:
                    maybe_adjust_task_anim_speed( ps_status );
                    break;

                case PhysType.PitStopStatus.DamageRepair:
                case PhysType.PitStopStatus.Penalty:
                    maybe_play_damage_animation();
                    break;

                case PhysType.PitStopStatus.Inactive:
                    m_should_update = false;
                    break;

                default:
                    break;
            }
        }


        private void maybe_adjust_task_anim_speed( PhysType.LCarPitStopStatus ps_status )
        {
            if ( m_task_anim != null )
            {
                m_task_anim.AdjustSpeed( ps_status, m_task_anim_start_time );
            }
        }

        /// <summary>
        /// Allows at most one repair animation. While a tasks animation is playing, the repair is
        /// deferred to tasks_anim_over.
        /// </summary>
        private void maybe_play_damage_animation()
        {
            if ( m_damage_anim != null )
            {
                return;
            }

            if ( m_task_anim == null )
            {
                start_damage_animation();
            }
            else
            {
                m_should_play_damage_anim_after_pit_tasks = true;
            }
        }

        /// <summary>
        /// The tasks animation calls this when it ends. It clears m_task_anim, so
        /// IsPlayingTasksAnimation turns false, then starts any deferred repair.
        /// </summary>
        private void tasks_anim_over()
        {
            debug_log( "PitTasks animation finished!" );

            m_task_anim.Terminate();
            m_task_anim = null;

            if ( m_should_play_damage_anim_after_pit_tasks )
            {
                start_damage_animation();
            }
        }

        /// <summary>
        /// TryGlobal is used because these globals may be gone by the time the loop ends.
        /// m_is_finished is set last.
        /// </summary>
        private void clean_up()
        {
            if ( m_task_anim != null )
            {
                m_task_anim.Terminate();
                m_task_anim = null;
            }

            if ( m_damage_anim != null )
            {
                m_damage_anim.Terminate();
                m_damage_anim = null;
            }

            DORNEMEXPauseController pc = DORNEMEXPauseController.TryGlobal();
            if ( pc != null )
            {
                pc.Unregister( this );
            }

            JalvoTixMaster gm = JalvoTixMaster.TryGlobal();
            if ( gm != null )
            {
                gm.RestartNewRaceModeEvent -= restart_new_race_mode;
                gm.CautionSkipped -= caution_skipped;
            }

            m_is_finished = true;
        }

        /// <summary>
        /// Returns false without creating anything when the player's default viewport uses a camera
        /// override or the factory returns null.
        /// </summary>
        private bool start_pit_task_animation( NHostData.PitTires tires, NHostData.PitFuel fuel )
        {
            int vp_idx = Overlay.OverlayHelper.GetDefaultViewportForPlayer( m_player_idx );
            if ( RaceCameras.RaceCameraPackage.Instance.IsUsingOverride( vp_idx ) )
            {
                return false;
            }

            GameObject go = PitAnimFactory.Instance.FabricateAnimation( tires, fuel, m_player_idx );
            if ( go == null )
            {
                return false;
            }

            GameObject car = m_anim_attach;
            go.transform.SetParent( car.transform );

            // On tracks with mirrored pit boxes the animation gets a fixed local offset from the
            // car; otherwise it sits at the car's origin.
            if ( DORNEMEXOptionsHub.GetGlobal().GetEventInfo().track.mirrorPitBoxes )
            {
                go.transform.localPosition = new Vector3( 0.63f, 0.01f, 0.06f );
            }
            else
            {
                go.transform.localPosition = Vector3.zero;
            }

            go.transform.localRotation = Quaternion.identity;

            m_task_anim = go.GetComponent<IPitAnimInstance>();
            // The start time is kept so that AdjustSpeed can use it on later PitTasks status
            // changes.
            m_task_anim_start_time = Time.time;
            m_task_anim.Init( m_player_idx );
            m_task_anim.RegisterAnimOverCallback( tasks_anim_over );

            debug_log( "Start pit tasks animation!" );

            return true;
        }

        /// <summary>
        /// Parented to the car but placed at the pit stall in world space, turned to the car's
        /// rotation, then moved 1.5 units along its forward. Unlike the tasks animation, it is
        /// initialised with the viewport index rather than the player index. It registers no end
        /// callback, so it runs until clean_up.
        /// </summary>
        private void start_damage_animation()
        {
            if ( m_damage_anim != null )
            {
                return;
            }

            int vp_idx = Overlay.OverlayHelper.GetDefaultViewportForPlayer( m_player_idx );

            GameObject go = PitAnimFactory.Instance.FabricateRepairAnimation( vp_idx );
            go.transform.SetParent( m_anim_attach.transform );
            go.transform.position = m_pit_location;
            go.transform.localRotation = Quaternion.identity;
            go.transform.position += go.transform.forward * 1.5f;

            m_damage_anim = go.GetComponent<IPitAnimInstance>();
            m_damage_anim.Init( vp_idx );

            debug_log( "Start damage animation!" );
        }

        /// <summary>
        /// Both event handlers only request a stop; clean_up runs on the coroutine's next step.
        /// </summary>
        private void restart_new_race_mode( PhysType.RaceMode rm )
        {
            m_should_update = false;
        }

        private void caution_skipped()
        {
            m_should_update = false;
        }

        private void debug_log( string log )
        {
        }
    }
}
