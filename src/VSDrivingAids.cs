// SKELETON
public class VSDrivingAids
{
}
