/*
 * Disposes the compute buffers held in the CarData blend_buffers grid, for every LOD and damage
 * level, when the component is destroyed; without an Init call first, nothing is released.
 */
using UnityEngine;
using DORNEMEX.CarManager;

namespace DORNEMEX
{
  [ExecuteInEditMode]
  public class CarBlendDebugContainer : MonoBehaviour
  {
    CarData m_car_data;

    public void Init(CarData data) { m_car_data = data; }

    void OnDestroy()
    {
      if (m_car_data != null && m_car_data.blend_buffers != null)
      {
        for (int lod = 0; lod < (int)CarLOD.MAX; ++lod)
        {
          for (int i = 0; i < (int)CarDamageLevel.MAX; ++i)
          {
            if (m_car_data.blend_buffers[lod, i] != null)
            {
              m_car_data.blend_buffers[lod, i].Dispose();
            }
          } // END for i
        } // END for lod
      }
    }

  } // END CLASS CarBlendDebugContainer


} // END namespace DORNEMEX
