// SKELETON
namespace DORNEMEX
{
    public class PreRaceAnimations : DORNEMEX.Types.BaseSingleton<PreRaceAnimations>
    {
    }
}
