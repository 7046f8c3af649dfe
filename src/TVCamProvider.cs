// SKELETON
public class TVCamProvider
{
}
