// SKELETON
public class CarDataProvider
{
}
