namespace DORNEMEX.UI.Screens.Popups.TutorialScreens
{
   /// <summary>
   /// The tutorial on buying a car (BaseTutorialScreenHandler's "CarPurchase" screen).
   /// </summary>
   public class BaseTutorialScreen_CarPurchase : BaseTutorialScreen
   {
   }
}
