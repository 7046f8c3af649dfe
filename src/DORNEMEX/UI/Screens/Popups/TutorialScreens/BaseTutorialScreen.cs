using DORNEMEX.UI.MachUI;
using System.Collections;
using UnityEngine;

namespace DORNEMEX.UI.Screens.Popups.TutorialScreens
{
   /// <summary>
   /// Slideshow of display objects; each page change plays an off animation for the old page and an
   /// on animation for the new one.
   /// </summary>
   public class BaseTutorialScreen : AMachScreen
   {
      [SerializeField]
      GameObject[] m_displays = null;

      /// <summary>
      /// -1 means no page is showing, so set_display has nothing to turn off.
      /// </summary>
      int current_index = -1;

      private const bool IS_NOT_LOOPING = false;
      private const bool CAN_SKIP = true;
      private const bool CANT_SKIP = false;

      //================================================

      protected override void mach_init()
      {
         base.mach_init();

         // Set picks one of m_displays in the display array. It takes an integer as param that sets the index to set it.
         this.m_msg_handler_registry.RegisterAction<int>("SetDisplay", this.set_display);

         //returns how many elements are in the m_displays array. Is used by the handler to specify when the slideshow is done.
         this.m_msg_handler_registry.RegisterRequest("GetDisplayCount", get_page_count);
      }
      //================================================

      private int get_page_count()
      {
         return m_displays.Length;
      }

      //===========================================================

      private IEnumerator set_display(int screen_index)
      {

         // The old page must finish animating off before the new page starts. The off animation
         // can't be skipped, but the on animation can.
         if (current_index != -1)
         {
            // Turn off the previous window if there was one.
            Animator m_anim_off = m_displays[current_index].GetComponent<Animator>();
            DORNEMEXAnimator display_off = new DORNEMEXAnimator(m_anim_off, "VisualTransitionOff", IS_NOT_LOOPING);
            yield return m_anim_system.PlayTransition(display_off, CANT_SKIP);
         }

         // An index of -1 hides the current page and shows nothing. The handler uses this to close
         // the slideshow.
         if (screen_index != -1)
         {
            // Turn On the new window showing the new image.
            Animator m_anim_on = m_displays[screen_index].GetComponent<Animator>();
            DORNEMEXAnimator display_on = new DORNEMEXAnimator(m_anim_on, "VisualTransitionOn", IS_NOT_LOOPING);
            yield return m_anim_system.PlayTransition(display_on, CAN_SKIP);
         }

         current_index = screen_index;
      }
   }
}
