// SKELETON
public class ViewportManager
{
}
