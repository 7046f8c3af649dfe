// SKELETON
public class CamTypeProperties
{
}
