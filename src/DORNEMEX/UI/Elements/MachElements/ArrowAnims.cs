/*
 * Holds four animators for a horizontal arrow, all built on the same Unity Animator, and plays one
 * of them through a shared animation system when asked. Callers choose the arrow's look: normal,
 * pressed, turned off, or pressed and then turned off in one play. ToggleArrow and
 * PressAndPossiblyHide each turn a flag into one of these plays.
 */
using UnityEngine;
using UnityEngine.UI;
using DORNEMEX.Utility;

namespace DORNEMEX.UI.Elements.MachElements
{
    /// <summary>
    /// A default instance of this struct has a null animation system, so it must be built with the
    /// constructor before any method is called.
    /// </summary>
    public struct ArrowAnims
    {
        public DORNEMEXAnimator normal_anim;
        public DORNEMEXAnimator pressed_anim;
        public DORNEMEXAnimator pressed_and_turn_off_anim;
        public DORNEMEXAnimator turn_off_anim;
        private DORNEMEXAnimationSystem m_anim_sys;

        public ArrowAnims( Animator init_animator, DORNEMEXAnimationSystem anim_system )
        {
            m_anim_sys              = anim_system;
            normal_anim             = new DORNEMEXAnimator( init_animator
                                                , "HorizArrowMachNormal"
                                                , false );
            pressed_anim            = new DORNEMEXAnimator( init_animator
                                                , "HorizArrowMachPressed"
                                                , false );
            pressed_and_turn_off_anim    = new DORNEMEXAnimator( init_animator
                                                , "HorizArrowMachPressAndTurnOff"
                                                , false );

            turn_off_anim            = new DORNEMEXAnimator( init_animator
                                                , "HorizArrowMachTurnOff"
                                                , false );
        }

        public void TurnOffArrow( )
        {
            m_anim_sys.PlayDecoration( turn_off_anim );
        }

        public void NormalArrow( )
        {
            m_anim_sys.PlayDecoration( normal_anim );
        }

        public void PressedArrow( )
        {
            m_anim_sys.PlayDecoration( pressed_anim );
        }

        public void ToggleArrow( bool is_turned_off )
        {
            if ( is_turned_off )
                TurnOffArrow( );
            else
                NormalArrow( );
        }

        /// <summary>
        /// When is_at_edge is true, the combined press-and-turn-off animation plays in place of the
        /// plain press, so hiding the arrow needs no second call.
        /// </summary>
        public void PressAndPossiblyHide( bool is_at_edge )
        {
            m_anim_sys.PlayDecoration( is_at_edge ? pressed_and_turn_off_anim : pressed_anim );
        }
    }
}
