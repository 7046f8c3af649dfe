using UnityEngine;

namespace DORNEMEX.Pitboxes
{
    /// <summary>
    /// Makes the graphics of a car's pit box (its war wagon): the driver's war wagon texture and
    /// the meshes and materials to draw. Graphics handed out must be given back with
    /// ReleasePitboxGraphics.
    /// </summary>
    public interface IPitboxGraphicalObjectCreator
    {
        Texture GetDriverTexture(int car_idx);
        PitboxGraphics GetPitboxGraphics(int car_idx);
        void ReleasePitboxGraphics(PitboxGraphics gfx);
    }
}
