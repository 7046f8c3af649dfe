// SKELETON
namespace DORNEMEX
{
    public class RaceStoryManager : DORNEMEX.Types.BaseSingleton<RaceStoryManager>
    {
    }
}
