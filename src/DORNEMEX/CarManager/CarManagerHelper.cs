/*
 * Maps three CarModel values to display names; any other value, MAX included, yields an empty
 * string.
 */
namespace DORNEMEX.CarManager
{
    public static class CarManagerHelper
    {
        public static string GetCarModelDisplayName(CarModel car_model)
        {
            switch (car_model)
            {
                case (CarModel.FORD):
                    return "Ford";
                case (CarModel.CHEVY):
                    return "Chevrolet";
                case (CarModel.TOYOTA):
                    return "Toyota";
                default:
                    return string.Empty;
            }
        }
    }
}
