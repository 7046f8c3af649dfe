/*
 * Loads a race camera package into the scene, either from the global physics prefab warehouse
 * through the static method or from a serialized prefab, then renames it and attaches it to a
 * parent.
 */
using RaceCameras;
using UnityEngine;

public class LoadPhysCam : MonoBehaviour
{
   private static void cleanup_cam_package(RaceCameraPackage pkg, Transform parent)
   {
      pkg.name = "RaceCameraPackage";
      // With a null parent the instance keeps its default place in the hierarchy.
      if (parent != null)
      {
         pkg.transform.SetParent(parent);
      }
   }

   public static void DoLoadPhysCam(Transform parent)
   {
      var cam_package = DORNEMEXPhysicsPrefabWarehouse.GetGlobal().InstantiateRaceCameraPackage();

      cleanup_cam_package(cam_package, parent);
   }

   [SerializeField] RaceCameraPackage m_theCameraPackage;

   public void LoadPhysCamToScene()
   {
      var cam_package = UnityEngine.Object.Instantiate(m_theCameraPackage);
      cleanup_cam_package(cam_package, this.transform);
   }
}
