/*
 * Inspector handle on one blend shape of a CarBlender. GetBlends copies that shape's light, medium
 * and heavy weights into the public fields, and PushBlends writes the edited fields back. DoImpact
 * applies m_crush as extra damage, and OnDrawGizmosSelected draws the sphere. Init must supply the
 * blender first, since every action calls through it.
 */
using UnityEngine;
using DORNEMEX.CarManager;

[ExecuteInEditMode]
public class CarDebugSphere : MonoBehaviour
{
  // SPHERE DATA
  public float m_light;
  public float m_medium;
  public float m_heavy;
  public float m_crush;
  public CarBlendShape m_shape;
  public float m_radius;

  CarBlender m_blender;

  public void Init(CarBlender blender, CarBlendShape shape, float radius)
  {
    m_blender = blender;
    m_shape = shape;
    m_radius = radius;
  }

  public void GetBlends()
  {
    m_light = m_blender.DebugGetBlendForSphere(m_shape, CarDamageLevel.LIGHT);
    m_medium = m_blender.DebugGetBlendForSphere(m_shape, CarDamageLevel.MEDIUM);
    m_heavy = m_blender.DebugGetBlendForSphere(m_shape, CarDamageLevel.HEAVY);
  }
  public void DoImpact()
  {
    m_blender.DebugImpactSphere(m_shape, m_crush);
  }
  public void PushBlends()
  {
    m_blender.DebugSetBlendsForSphere(m_shape, m_light, m_medium, m_heavy);
  }
  public void ResetAllBlends()
  {
    m_blender.DebugResetBlends();
  }

  private void OnDrawGizmosSelected()
  {
    Gizmos.color = new Color(1f, 1f, 1f, 0.5f);
    Gizmos.DrawSphere(this.transform.position, m_radius);
  }

} // END CarDebugSphere
