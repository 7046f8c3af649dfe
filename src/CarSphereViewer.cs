/*
 * Each time gizmos are drawn, builds a new CarBlendCollisionSphereManager and draws the spheres
 * its ForAllSpheres visits in half-transparent yellow.
 */
using UnityEngine;
using DORNEMEX.CarManager;
using DORNEMEX;

public class CarSphereViewer : MonoBehaviour
{
  static System.Action<CarBlendShape, CarBlendCollisionSphere> evn;

  private void OnDrawGizmos()
  {
    Color color = Color.yellow;
    color.a = .5f;
    Gizmos.color = color;

    var sphere_mgr = new CarBlendCollisionSphereManager();
    sphere_mgr.ForAllSpheres((bs, src) =>
    {
      Gizmos.DrawSphere(src.center, src.radius);
    });
  } // END OnDrawGizmos

} // END CarSphereViewer
