// SKELETON
public class TimeWarp
{
}
