// SKELETON
namespace DORNEMEX
{
    public class DORNEMEXHeatRecords
    {
    }
}
