/*
 * Drives a test-input popup. At init it passes the player index to the screen, then polls input
 * once per frame until cancel is pressed, and returns HA_BACK with accept set to false.
 */
using DORNEMEX.UI.MachUI;
using System.Collections;

namespace DORNEMEX.UI.Screens.Popups.TestInput_Popup
{
   public class TestInput_PopupHandler : AMachScreenHandler<TestInput_PopupReturn>
   {
      private enum UpdateState
      {
         UPDATE,
         EXIT
      }
      private UpdateState m_update_state;


      private int m_player_idx;
      
      public TestInput_PopupHandler(HandlerAction action_to_enter, int player_idx) : base(typeof(TestInput_Popup).ToString(), action_to_enter)
      {
         m_update_state = UpdateState.UPDATE;
         m_player_idx = player_idx;
      }

      protected override void mach_init()
      {
         // SetPlayerIdx is sent before base.mach_init runs, so the screen already has the index
         // during the rest of the base initialization.
         m_screen.DoImmediateAction<int>("SetPlayerIdx", m_player_idx);
         base.mach_init();
      }


      protected override IEnumerator mach_transition_on()
      {
         yield return base.mach_transition_on();
      }

      protected override IEnumerator mach_update()
      {
         while (m_update_state != UpdateState.EXIT)
         {
            switch (m_update_state)
            {
               case UpdateState.UPDATE:

                  if (m_input_state.CANCEL_BTN)
                  {
                     var exit_info = new TestInput_PopupReturn(HandlerAction.HA_BACK);
                     exit_info.accept = false;
                     // Setting EXIT ends the while loop, and the break leaves the switch without
                     // yielding, so the coroutine finishes in the same frame that cancel was seen.
                     m_update_state = UpdateState.EXIT;
                     SetReturnValue(exit_info);
                     break;
                  }

                  // Waits one frame before polling again; without this yield the loop would spin
                  // inside a single frame, because input could never change.
                  yield return null;
                  break;
            }
         }

         yield break;
      }

      protected override IEnumerator mach_transition_off()
      {
         yield return base.mach_transition_off();
      }

      public override TestInput_PopupReturn GetExitValue()
      {
         // A forced exit reports HA_EXIT, unlike a cancel press, which reports HA_BACK.
         return new TestInput_PopupReturn(HandlerAction.HA_EXIT);
      }
   }
}
