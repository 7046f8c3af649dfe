// SKELETON
namespace DORNEMEX
{
    public class RaceDayAnimations : DORNEMEX.Types.BaseMonoSingleton<RaceDayAnimations, RaceDayAnimations>
    {
    }
}
