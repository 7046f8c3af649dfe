// CarUpgrades is found through the same usings as UpgradeCollection, the implementation.
using NHostData;

namespace DORNEMEX.GameState
{
    /// <summary>
    /// The upgrades the player's car has for the coming race, read by the race setup.
    /// </summary>
    public interface IUpgradeCollection
    {
        bool HasUpgrade(UpgradeId upgrade);

        /// <summary>
        /// The car's upgrade values on a track of the given type: the base upgrades every race car
        /// has, then the upgrades in this collection.
        /// </summary>
        CarUpgrades GetCarUpgrades(DORNEMEX.TrackData.TrackType track_type);
    }
}
