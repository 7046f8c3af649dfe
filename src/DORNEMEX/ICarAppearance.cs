using UnityEngine;

namespace DORNEMEX
{
    /// <summary>
    /// The loaded look of one car: its body paint and maps, the pit crew's uniform and helmet, the
    /// war wagon (pit box) art, the number and the rim and spoiler colours. Textures a load did not
    /// ask for stay null.
    /// </summary>
    public interface ICarAppearance
    {
        CarAppearanceId id { get; }
        LeagueType league { get; }
        Texture warWagonPrimary { get; }
        Texture warWagonLogo { get; }
        Texture uniform { get; }
        Texture helmet { get; }
        Texture paintjob { get; }
        Texture matmap { get; }
        Texture combinedmap { get; }
        Texture normalmap { get; }
        CarManager.CarModel model { get; }
        string tireColor { get; }
        Color spoilerColor { get; }
        string displayName { get; }
        int car_number { get; }
        Sprite car_number_sprite { get; }
    }
}
