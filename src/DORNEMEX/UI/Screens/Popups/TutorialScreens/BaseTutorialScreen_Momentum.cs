namespace DORNEMEX.UI.Screens.Popups.TutorialScreens
{
   /// <summary>
   /// The tutorial on momentum and what it awards (BaseTutorialScreenHandler's "Momentum" screen).
   /// </summary>
   public class BaseTutorialScreen_Momentum : BaseTutorialScreen
   {
   }
}
