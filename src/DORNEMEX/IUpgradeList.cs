/*
 * An upgrade list keyed by UpgradeId, plus a count of the upgrades of one type.
 */
using DORNEMEX;

namespace DORNEMEX
{
    public interface IUpgradeList : IDataList<IUpgradeInfo, UpgradeId>
    {
        int FindCountByUpgradeType(UpgradeData.UpgradeType upgrade_type);
    }
}
