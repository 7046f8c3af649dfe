using System;
using UnityEngine;

namespace RaceCameras
{
    /// <summary>
    /// The race's cameras: one per viewport (one in single view, two in split screen), each placed
    /// every frame by its viewport's camera type behind, on or above the car it follows. A
    /// viewport's camera can be overridden (a cut scene's camera); listeners hear each change of a
    /// viewport's camera object.
    /// </summary>
    public class RaceCameraPackage : MonoBehaviour
    {
        public enum CameraMode
        {
            SINGLE,
            SPLIT
        }

        public const int MAX_VIEWPORTS = 2;

        private static RaceCameraPackage s_instance;

        public event Action<int, Camera, Camera> CameraObjectChangedEvent;

        private Camera[] m_cameras = new Camera[MAX_VIEWPORTS];
        private Camera[] m_overrides = new Camera[MAX_VIEWPORTS];

        /// <summary>
        /// The scene's cameras, made when the scene has none.
        /// </summary>
        public static RaceCameraPackage Instance
        {
            get
            {
                if (s_instance == null)
                {
                    new GameObject("RaceCameraPackage").AddComponent<RaceCameraPackage>();
                }
                return s_instance;
            }
        }

        private void Awake()
        {
            s_instance = this;
            CameraObjectChangedEvent += (vp, old_cam, new_cam) => { };
            for (int i = 0; i < MAX_VIEWPORTS; ++i)
            {
                Transform t = transform.Find("Camera" + i);
                m_cameras[i] = t == null ? null : t.GetComponent<Camera>();
                if (m_cameras[i] == null)
                {
                    GameObject go = new GameObject("Camera" + i);
                    go.transform.SetParent(transform, false);
                    m_cameras[i] = go.AddComponent<Camera>();
                }
            }
        }

        private void OnDestroy()
        {
            if (s_instance == this)
            {
                s_instance = null;
            }
        }

        public CameraMode GetMode()
        {
            ViewportManager vm = ViewportManager.GetGlobal();
            return (vm != null && vm.GetCurrentViewportCount() > 1) ? CameraMode.SPLIT : CameraMode.SINGLE;
        }

        /// <summary>
        /// The camera viewport vp shows through: its override when one is set.
        /// </summary>
        public Camera GetCamera(int vp)
        {
            return m_overrides[vp] != null ? m_overrides[vp] : m_cameras[vp];
        }

        public bool IsUsingOverride(int vp)
        {
            return m_overrides[vp] != null;
        }

        /// <summary>
        /// Shows viewport vp through cam, or through its own camera again with null.
        /// </summary>
        public void SetOverride(int vp, Camera cam)
        {
            Camera old_cam = GetCamera(vp);
            m_overrides[vp] = cam;
            Camera new_cam = GetCamera(vp);
            if (old_cam != new_cam)
            {
                CameraObjectChangedEvent(vp, old_cam, new_cam);
            }
        }

        /// <summary>
        /// Where the camera type puts the camera relative to the car, in the car's space.
        /// </summary>
        private static Vector3 offset_for(PhysType.CameraTypeEnum t)
        {
            switch (t)
            {
                case PhysType.CameraTypeEnum.CAMERA_BUMPER: return new Vector3(0f, 0.9f, 0.2f);
                case PhysType.CameraTypeEnum.CAMERA_HOOD: return new Vector3(0f, 1.0f, 0.6f);
                case PhysType.CameraTypeEnum.CAMERA_ALT_HOOD: return new Vector3(0f, 1.1f, 0.1f);
                case PhysType.CameraTypeEnum.CAMERA_NEAR_CHASE: return new Vector3(0f, 2.3f, -5.5f);
                default: return new Vector3(0f, 12f, -25f);
            }
        }

        private void LateUpdate()
        {
            JalvoTixMaster gm = JalvoTixMaster.TryGlobal();
            DORNEMEXPhysXProvider px = DORNEMEXPhysXProvider.GetGlobal();
            if (gm == null || px == null || !gm.HasPhysicsStarted())
            {
                return;
            }
            for (int vp = 0; vp < gm.GetMaxViewports() && vp < MAX_VIEWPORTS; ++vp)
            {
                Transform car = px.GetCarTransform(gm.GetFocusCar(vp));
                if (car == null || m_cameras[vp] == null)
                {
                    continue;
                }
                Transform cam = m_cameras[vp].transform;
                cam.position = car.position + car.rotation * offset_for(gm.GetCameraProperties(vp).GetCameraType());
                cam.rotation = car.rotation;
            }
        }
    }
}
