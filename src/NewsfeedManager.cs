// SKELETON
public class NewsfeedManager : DORNEMEX.Types.BaseSingleton<NewsfeedManager>
{
}
