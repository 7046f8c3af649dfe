/*
 * Swaps a car's chassis texture by time of day: ModifyChassis passes the day or night texture to
 * the given MaterialManager's SwapTextureUsingSuffix with the "Chassis" and "_CombinedTex"
 * strings, and any other TimeOfDay value leaves materials unchanged.
 */
using UnityEngine;
using DORNEMEX.EventData;
using DORNEMEX.Utility;

public class ChassisChanger : MonoBehaviour
{
  ///////////////////////////////////////////////////////
  /// VARIABLES
  [SerializeField] Texture m_day_chassis_maos;
  [SerializeField] Texture m_night_chassis_maos;

  //////////////////////////////
  void swap_textures(MaterialManager<MeshRenderer> mat_manager, Texture maos)
  {
    mat_manager.SwapTextureUsingSuffix("Chassis", maos, "_CombinedTex");
  }

  //////////////////////////////
  public void Copy(ChassisChanger other)
  {
    // Copies the texture references only, so both changers then share the same Texture objects.
    m_day_chassis_maos = other.m_day_chassis_maos;
    m_night_chassis_maos = other.m_night_chassis_maos;
  } // END Copy


  //////////////////////////////
  public void ModifyChassis(MaterialManager<MeshRenderer> mat_manager, TimeOfDay tod)
  {
    switch (tod)
    {
      case TimeOfDay.DAY:
        swap_textures(mat_manager, m_day_chassis_maos);
        break;
      case TimeOfDay.NIGHT:
        swap_textures(mat_manager, m_night_chassis_maos);
        break;
      default:
        break;
    }
  } // END ModifyChassis

} // END class ChassisChanger
