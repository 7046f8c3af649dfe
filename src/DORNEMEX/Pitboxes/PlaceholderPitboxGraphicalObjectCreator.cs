using UnityEngine;

namespace DORNEMEX.Pitboxes
{
    /// <summary>
    /// Pit box graphics without the pit box art: the driver's war wagon texture comes from the car
    /// appearance, and the pit boxes themselves have no levels of detail to draw.
    /// </summary>
    internal class PlaceholderPitboxGraphicalObjectCreator : IPitboxGraphicalObjectCreator
    {
        Texture IPitboxGraphicalObjectCreator.GetDriverTexture(int car_idx)
        {
            CarAppearanceId id = CarList.GetGlobal()[car_idx].passport.appearance_id;
            return CarAppearanceManager.GetCarAppearance(id).warWagonPrimary;
        }

        PitboxGraphics IPitboxGraphicalObjectCreator.GetPitboxGraphics(int car_idx)
        {
            PitboxGraphics gfx = new PitboxGraphics();
            gfx.lod_chain = new PitboxLOD[0];
            return gfx;
        }

        void IPitboxGraphicalObjectCreator.ReleasePitboxGraphics(PitboxGraphics gfx)
        {
            gfx.lod_chain = null;
        }
    }
}
