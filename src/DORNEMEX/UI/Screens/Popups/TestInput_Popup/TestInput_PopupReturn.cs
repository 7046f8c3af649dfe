using DORNEMEX.UI.MachUI;

namespace DORNEMEX.UI.Screens.Popups.TestInput_Popup
{
   /// <summary>
   /// The input test's result; accept stays false, as the test only ends by backing out.
   /// </summary>
   public class TestInput_PopupReturn : HandlerReturn
   {
      public bool accept;

      public TestInput_PopupReturn(HandlerAction action_to_exit) : base(action_to_exit)
      {
      }
   }
}
