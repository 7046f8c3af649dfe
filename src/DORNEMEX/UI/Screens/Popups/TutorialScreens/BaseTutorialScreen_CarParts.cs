namespace DORNEMEX.UI.Screens.Popups.TutorialScreens
{
   /// <summary>
   /// The tutorial on buying and fitting car parts (BaseTutorialScreenHandler's "CarParts" screen).
   /// </summary>
   public class BaseTutorialScreen_CarParts : BaseTutorialScreen
   {
   }
}
