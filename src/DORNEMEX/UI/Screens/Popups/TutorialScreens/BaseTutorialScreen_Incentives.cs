namespace DORNEMEX.UI.Screens.Popups.TutorialScreens
{
   /// <summary>
   /// The tutorial on incentives and what they pay (BaseTutorialScreenHandler's "Incentives" screen).
   /// </summary>
   public class BaseTutorialScreen_Incentives : BaseTutorialScreen
   {
   }
}
