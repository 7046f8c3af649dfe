// SKELETON
namespace DORNEMEX
{
    public class RaceIntroCutScene : DORNEMEX.Types.BaseSingleton<RaceIntroCutScene>
    {
    }
}
