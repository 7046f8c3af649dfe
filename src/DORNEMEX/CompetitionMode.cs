// SKELETON
namespace DORNEMEX
{
    public static class CompetitionMode
    {
    }
}
