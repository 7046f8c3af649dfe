/*
 * Implements the pitbox graphics interface explicitly, sending texture and graphics lookups for a
 * car index to the PitboxLoader singleton and releases to a static PitboxLoader method.
 */
using DORNEMEX.Types;
using UnityEngine;

namespace DORNEMEX.Pitboxes
{
   internal class PitboxGraphicalObjectCreator : IPitboxGraphicalObjectCreator
   {
      Texture IPitboxGraphicalObjectCreator.GetDriverTexture(int car_idx)
      {
         return BaseMonoSingleton<PitboxLoader, PitboxLoader>.Instance.GetPrimaryTexture(car_idx);
      }

      PitboxGraphics IPitboxGraphicalObjectCreator.GetPitboxGraphics(int car_idx)
      {
         return BaseMonoSingleton<PitboxLoader, PitboxLoader>.Instance.GetPitboxGraphics(car_idx);
      }

      void IPitboxGraphicalObjectCreator.ReleasePitboxGraphics(PitboxGraphics gfx)
      {
         // Release uses a static method, so unlike the two lookups it does not go through the
         // singleton instance.
         PitboxLoader.ReleasePitboxGraphics(gfx);
      }
   }
}
