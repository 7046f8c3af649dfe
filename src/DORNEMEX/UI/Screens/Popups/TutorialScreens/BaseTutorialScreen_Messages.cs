namespace DORNEMEX.UI.Screens.Popups.TutorialScreens
{
   /// <summary>
   /// The tutorial on the messages the team gets (BaseTutorialScreenHandler's "Messages" screen).
   /// </summary>
   public class BaseTutorialScreen_Messages : BaseTutorialScreen
   {
   }
}
