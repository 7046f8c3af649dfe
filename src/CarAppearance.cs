/*
 * Plain data holder for everything needed to dress a car: textures from a bundle or a paint kit,
 * model, league, tire and spoiler colors, display name and number sprite. CarAppearanceLoader
 * fills it in, and DestroyCarAppearance frees its textures.
 */
using UnityEngine;

using DORNEMEX;
using DORNEMEX.CarManager;

public class CarAppearance : ICarAppearance {
    public CarAppearanceId id { get; set; }

    public LeagueType league { get; set; }

    public Texture warWagonPrimary { get; set; }

    public Texture warWagonLogo { get; set; }

    public Texture uniform { get; set; }

    public Texture helmet { get; set; }

    public Texture paintjob { get; set; }

    public Texture matmap { get; set; }

    public Texture combinedmap { get; set; }

    public Texture normalmap { get; set; }

    public CarModel model { get; set; }

    public string tireColor { get; set; }

    public Color spoilerColor { get; set; }

    public string displayName { get; set; }

    public int car_number { get; set; }

    public Sprite car_number_sprite { get; set; }

    /// <summary>
    /// The pace car gets only an id, a model and a league; every texture, color and name stays at
    /// its default.
    /// </summary>
    public static CarAppearance 
    CreatePaceCarAppearance() 
    {
        return new CarAppearance {
            id = CarAppearanceId.PACE_CAR_ID,
            model = CarModel.MAX,
            league = LeagueType.MAX
        };
    }
}
