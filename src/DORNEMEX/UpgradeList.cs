/*
 * Wraps an UpgradeResourceList asset as an UpgradeId-keyed list and counts its upgrades of one
 * type.
 */
namespace DORNEMEX
{
    /// <summary>
    /// Upgrade list looked up by UpgradeId.
    /// </summary>
    public class UpgradeList : IdDataList<UpgradeResourceList, UpgradeInfo, IUpgradeInfo, UpgradeId>, IUpgradeList
    {
        public UpgradeList(UpgradeResourceList url) : base(url)
        {
        }

        /// <summary>
        /// Scans each entry by index; types BASE, CAREER, BASE asked for BASE give 2, an empty list
        /// 0.
        /// </summary>
        public int FindCountByUpgradeType(UpgradeData.UpgradeType upgrade_type)
        {
            int count = 0;
            for (int i = 0; i < Count; ++i)
            {
                if (this[i].type == upgrade_type)
                {
                    ++count;
                }
            }

            return count;
        }
    }
}
