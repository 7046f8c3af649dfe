/*
 * Two MonoBehaviours drive a race car's visuals. CarInstance sits on the car shell: it applies
 * paint jobs and time-of-day chassis changes through a MaterialManager, switches clip transparency
 * when a physics packet reports alpha below one, resets damage on pit repair for its own index,
 * and offsets the model by a speed-based shake. CarInstancePlayer is added only for player cars
 * and reads the CarInstance on the same object. Each frame it decides cockpit, shell and wheel
 * visibility from its requestors and the camera type, then draws the hood and flap submeshes
 * itself, with motion vectors when the camera renders them.
 */
using System.Collections.Generic;
using DORNEMEX.EventData;
using DORNEMEX.GameState;
using static DORNEMEX.GameState.SettingsAddenda1;
using DORNEMEX.Utility;
using UnityEngine;
using UnityEngine.Rendering;

namespace DORNEMEX.CarManager
{
    /// <summary>
    /// The base car-object. This attaches to the "Front-end versions" of the cars.
    /// This is what attaches to the car-display at the student dash, and also the "endless sim" car.
    /// </summary>
    public class CarInstance : MonoBehaviour
    {
        const int HOOD_REFLECTIONS_PASS = 0;

        MaterialManager<MeshRenderer> m_mat_manager;
        CarBlender m_cb;
        Renderer[] m_renderers;
        bool m_use_clip_transparency;
        ChassisChanger m_chassis_changer;
        /// <summary>
        /// Stays -1 until SetIndex is called; Start registers the packet callback under this index,
        /// and the damage-repair handler ignores events for any other index.
        /// </summary>
        int m_car_idx = -1;

        /// <summary>
        /// The hood lookup is cached in the hood fields only once a mesh is found; while the search
        /// returns null, every call searches again.
        /// </summary>
        public Mesh GetHoodSubmesh(out int submesh_idx, out Material hood_mat)
        {
            if (m_hood_mesh == null)
                m_hood_mesh = search_for_submesh(out m_hood_submesh, out m_hood_mat, "body_hood");
            hood_mat = m_hood_mat;
            submesh_idx = m_hood_submesh;

            return m_hood_mesh;
        }

        /// <summary>
        /// Not cached: each call repeats the renderer search for a material whose name starts with
        /// "flaps".
        /// </summary>
        public Mesh SearchForFlapSubmesh(out int submesh_idx, out Material flap_mat)
        {
            return search_for_submesh(out submesh_idx, out flap_mat, "flaps");
        }

        /// <summary>
        /// Includes inactive children, so the blender is found even while the shell is hidden.
        /// </summary>
        public CarBlender GetCarBlender()
        {
            if (m_cb == null)
                m_cb = GetComponentInChildren<CarBlender>(true);
            return m_cb;
        }
        public void UpdateModelOffset(Vector3 model_offset)
        {
            m_default_pos = model_offset;
        }

        /// <summary>
        /// Every paint refreshes the chassis for the current time of day, and later changes arrive
        /// through update_tod. Unlike CarInstanceUI, a null combined or normal map leaves the
        /// current texture in place rather than restoring an original.
        /// </summary>
        public void SetPaintjob(ICarAppearance appearance)
        {
            if (m_mat_manager == null)
                m_mat_manager = new MaterialManager<MeshRenderer>(gameObject);

            if (m_chassis_changer == null)
                m_chassis_changer = GetComponentInChildren<ChassisChanger>(true);
            if (m_chassis_changer != null)
                m_chassis_changer.ModifyChassis(m_mat_manager, TimeOfDayToggle.GetGlobal().GetCurrentTimeOfDay());

            m_mat_manager.SwapTexture("Body", appearance.paintjob, null);
            m_mat_manager.SwapTexture("Body", appearance.matmap, "_MatMap");

            if (appearance.combinedmap != null) m_mat_manager.SwapTexture("Body", appearance.combinedmap, "_CombinedTex");
            if (appearance.normalmap != null) m_mat_manager.SwapTexture("Body", appearance.normalmap, "_BumpMap");

            m_mat_manager.SwapColor("Spoiler", appearance.spoilerColor, "_SpoilerColor");
        }

        public void SetIndex(int idx)
        {
            m_car_idx = idx;
        }

        public void SetCustomDriverNameRenderer(MeshRenderer r)
        {
            m_custom_driver_name = r;
        }

        public MeshRenderer GetCustomDriverNameRenderer()
        {
            return m_custom_driver_name;
        }

        /// <summary>
        /// Cached on first use, including inactive renderers, so renderers added later are not
        /// seen.
        /// </summary>
        Renderer[] get_renderers()
        {
            if (m_renderers == null)
                m_renderers = GetComponentsInChildren<Renderer>(true);
            return m_renderers;
        }

        /// <summary>
        /// Searches for a submesh LOD0 for this car starting with mat_prefix as it's material name.
        /// </summary>
        Mesh search_for_submesh(out int result_submesh, out Material result_mat, string mat_prefix)
        {
            Mesh mesh = null;
            // Returning -1 and null tells callers that no matching material was found.
            result_submesh = -1;
            result_mat = null;

            Renderer[] renderers = get_renderers();

            foreach (Renderer r in renderers)
            {
                string obj_name = r.name;

                // Only the first renderer whose name contains "LOD0" is examined; the outer break
                // below ends the search even if that renderer has no matching material.
                if (obj_name.Contains("LOD0"))
                {
                    Material[] mats = r.sharedMaterials;
                    for (int i = 0; i < mats.Length; i++)
                    {
                        Material mat = mats[i];
                        // Uses a case-insensitive prefix match, and the material index doubles as
                        // the submesh index: with prefix "body_hood", materials [Body,
                        // Body_Hood_Carbon] give submesh 1.
                        if (mat.name.StartsWith(mat_prefix, System.StringComparison.InvariantCultureIgnoreCase))
                        {
                            result_mat = mat;
                            result_submesh = i;
                            // Without a MeshFilter the submesh index and material are still
                            // returned but the mesh stays null, which draw_hood treats as nothing
                            // to draw.
                            MeshFilter filter = r.GetComponent<MeshFilter>();
                            if (filter != null)
                                mesh = filter.sharedMesh;
                           
                            break;
                        }
                    }
                    
                    break;
                }
            }

            return mesh;
        }

        void set_transparent(bool b)
        {
            // Skips all work when the state is unchanged, since this runs for every physics
            // packet.
            if (b == m_use_clip_transparency) return;

            CarBlender cb = GetCarBlender();

            Renderer[] renderers = get_renderers();

            m_use_clip_transparency = b;

            foreach(Renderer renderer in renderers)
            {
                // Renderers named "Shadow_Body" are hidden while the car is transparent and shown
                // again when it is opaque.
                if (renderer.name == "Shadow_Body")
                    renderer.enabled = !m_use_clip_transparency;
            }

            if (cb != null)
            {
                cb.SetTransparent(m_use_clip_transparency);
                // After the blender changes transparency, the custom driver name renderer takes
                // the blender's LOD0 property block so it matches the body.
                if (m_custom_driver_name != null)
                    m_custom_driver_name.SetPropertyBlock(cb.GetCarPropertyBlockHandler(CarLOD.LOD0).pblock);
            }
            
        }

        private void cb_damage_repaired(int car_idx)
        {
            // The pit provider raises this event for every car, so only the event for this
            // instance's index resets damage.
            if (car_idx != m_car_idx)
                return;

            CarBlender cb = GetCarBlender();
            if (cb != null)
                cb.ResetDamage();
        }

        /// <summary>
        /// Start subscribes this only when a chassis changer exists, so m_chassis_changer is set
        /// whenever it runs.
        /// </summary>
        private void update_tod(EventData.TimeOfDay tod)
        {
            m_chassis_changer.ModifyChassis(m_mat_manager, tod);
        }

        private void Start()
        {
            // Registers under m_car_idx as it stands at Start, so SetIndex has to be called before
            // then; with the default the registration is made for index -1.
            DORNEMEXPhysXProvider.GetGlobal().AddNewCarPacketNotification(m_car_idx, notify_new_car_packet);

            m_xform = transform;
            // The prefab's local position becomes the rest point that ApplyShake offsets from;
            // UpdateModelOffset can replace it later.
            m_default_pos = m_xform.localPosition;

            // Listen for when this car's damage has been repaired.
            CPitTasksProvider pitprov = DORNEMEXProviderManager.GetGlobal().GetPitTasksProvider();
            pitprov.DamageRepaired += cb_damage_repaired;

            m_chassis_changer = GetComponentInChildren<ChassisChanger>(true);
            if (m_chassis_changer != null)
                TimeOfDayToggle.GetGlobal().TimeOfDayUpdateEvent += update_tod;
        }

        /// <summary>
        /// Upper bound, in local units, on the length of the shake offset.
        /// </summary>
        const float MAX_SHAKE = 0.008f;

        Vector3 m_default_pos;
        Transform m_xform;

        /// <summary>
        /// CarInstancePlayer calls this on each frame it updates visibility for its viewport.
        /// </summary>
        public void ApplyShake()
        {
            SettingsAddenda1 sa = GSProxy.playerState.GetSettingsAddenda();
            Patch1Data sa1 = sa.GetSettingsAddendum1Data();

            Vector3 shake = Vector3.zero;
            // While the game is paused the shake stays zero, so the car returns to its rest
            // position.
            if (!DORNEMEXPauseController.GetGlobal().IsPaused())
            {
                if (m_rbody == null)
                    m_rbody = GetComponentInParent<Rigidbody>();
                // Example: at a speed of 80 with shakeAmt 1, strength is 80 × 0.00005 × 1 = 0.004,
                // below MAX_SHAKE; with shakeAmt 3 it is 0.012, and the clamp limits the offset to
                // 0.008.
                float strength = m_rbody.velocity.magnitude * 0.00005f * sa1.shakeAmt;
                shake = Vector3.ClampMagnitude(UnityEngine.Random.insideUnitSphere * strength, MAX_SHAKE);

                // Only shake the car up:
                if (shake.y > 0)
                    shake.y *= -1;
            }

            // The offset is added to the stored rest position rather than to the current one, so
            // successive shakes never accumulate.
            m_xform.localPosition = m_default_pos + shake;
        }

        private void OnDestroy()
        {
            m_mat_manager.DestroyMaterials();
        }

        #region Logic for clip_transparency

        /// <summary>
        /// Registered in Start; an alpha below 1.0 switches the car to clip transparency, and 1.0
        /// or more switches it back.
        /// </summary>
        private void notify_new_car_packet(PhysType.LCarPacket p)
        {
            set_transparent(p.alpha < 1.0f);
        }

        #endregion
        #region Car Hood Reflection Code
        /// <summary>
        /// Filled lazily by GetHoodSubmesh and shared with CarInstancePlayer through that method's
        /// out parameters.
        /// </summary>
        Material m_hood_mat;
        Mesh m_hood_mesh;
        int m_hood_submesh = -1;

        #endregion

        /// <summary>
        /// Set from outside through SetCustomDriverNameRenderer; set_transparent and
        /// CarInstancePlayer.set_shell_vis both act on it when present.
        /// </summary>
        private MeshRenderer m_custom_driver_name;

        /// <summary>
        /// Found among the parents on the first unpaused shake and reused afterward.
        /// </summary>
        private Rigidbody m_rbody;
    }

    /// <summary>
    /// Component that lives on the actual player-controlled car instance.
    /// Handles region visibilty and updates the hood reflection.
    /// </summary>
    public class CarInstancePlayer : MonoBehaviour
    {
        /// <summary>
        /// Each requestor below MAX owns one slot in m_vis_requests; MAX only sizes the array.
        /// </summary>
        public enum VIS_REQUESTOR { PIT_ANIM, MAX };
        /// <summary>
        /// The car counts as visible only while every slot is true; Start sets all slots to true.
        /// </summary>
        bool[] m_vis_requests;

        const string CMD_BUFFER_NAME = "Hood Motion Vectors";
        const int MOTION_VECTOR_PASS = 0;

        Rigidbody m_rbody;
        NetAnimController m_net_anim;
        GameObject m_cockpit;

        bool m_found_hood_components = false;
        CarBlender m_car_blender;
        int m_hood_submesh = -1;
        Mesh m_hood_mesh;
        Material m_hood_mat;
        int m_flap_submesh = -1;
        Mesh m_flap_mesh;
        Material m_flap_mat;
        CarBlender.CarPropertyBlockHandler m_hood_pbh;
        /// <summary>
        /// Holds the world matrix from the previous update, which the motion-vector pass uses as
        /// the hood's previous transform.
        /// </summary>
        Matrix4x4 m_hood_previous_xform;
        /// <summary>
        /// Created in find_hood_components and rebuilt by draw_hood each frame.
        /// </summary>
        CommandBuffer m_hood_motion_vector_commands;
        Transform m_transform;
        DORNEMEXEngineSoundController m_engine_sounds;
        DORNEMEXTransmissionSoundController m_trans_sounds;

        CarInstance m_ci;

        /// <summary>
        /// MakeCarShell calls this right after adding the component, so the cockpit and its
        /// NetAnimController are known before Start and Update use them.
        /// </summary>
        public void SetCockpit(GameObject o)
        {
            m_cockpit = o;
            m_net_anim = m_cockpit.GetComponentInChildren<NetAnimController>(true);
        }

        public void SetVisibility(VIS_REQUESTOR r, bool vis)
        {
            m_vis_requests[(int)r] = vis;
        }

        public void MuteEngine(bool mute)
        {
            if (m_engine_sounds != null)
                m_engine_sounds.Mute(mute);
        }

        public void MuteTransmission(bool mute)
        {
            if (m_trans_sounds != null)
                m_trans_sounds.Mute(mute);
        }

        private LODGroup m_lod_group;
        private GameObject[] m_lod_objs;
        private int m_car_number = -1;

        /// <summary>
        /// Runs up to the first yield before the first Update, so m_ci and m_vis_requests exist
        /// when Update needs them.
        /// </summary>
        System.Collections.IEnumerator Start()
        {
            m_ci = GetComponent<CarInstance>();

            m_vis_requests = new bool[(int)VIS_REQUESTOR.MAX];
            for (int i = 0; i < m_vis_requests.Length; i++)
                m_vis_requests[i] = true;

            m_transform = transform;
            m_rbody = GetComponentInParent<Rigidbody>();
            m_found_hood_components = false;
            m_engine_sounds = GetComponentInParent<DORNEMEXEngineSoundController>();
            m_trans_sounds = GetComponentInParent<DORNEMEXTransmissionSoundController>();

            // Start up with the cockpit visible first,
            // to ensure that the filters are cached for this instance.
            // This keeps us from having unexpected dips in performance due to cache misses.

            yield return null;

            set_cockpit_vis(true);

            yield return null;

            // After the cockpit has been shown for one frame it is hidden again, and visibility is
            // left to Update.
            set_cockpit_vis(false);
        }

        public void SetCarNumber(int c)
        {
            m_car_number = c;
        }

        /// <summary>
        /// Visibility is updated only when a JalvoTixMaster exists, using the default viewport of
        /// this car's player; the cockpit animation speed follows the body speed in either case.
        /// </summary>
        private void Update()
        {
            JalvoTixMaster gm = JalvoTixMaster.TryGlobal();
            if (gm != null)
            {
                int cur_viewport_idx = Overlay.OverlayHelper.GetDefaultViewportForPlayer(gm.GetPlayerIndex(m_car_number));
                update_vis_for_viewport(cur_viewport_idx, gm.GetCameraProperties(cur_viewport_idx));
            }

            if (m_net_anim != null && m_rbody != null)
                m_net_anim.SetSpeed(m_rbody.velocity.magnitude);
        }

        /// <summary>
        /// Only a shell with a LODGroup marks the hood parts as found; without one, this method
        /// runs again on every set_shell_vis call.
        /// </summary>
        void find_hood_components()
        {
            m_lod_group = GetComponentInChildren<LODGroup>();
            
            if (m_lod_group != null)
            {
                Transform xform = m_lod_group.transform;
                int children = xform.childCount;
                // The LODGroup's direct children are cached so set_shell_vis can toggle them
                // without searching again.
                m_lod_objs = new GameObject[children];

                for (int i = 0; i < children; i++)
                    m_lod_objs[i] = xform.GetChild(i).gameObject;

                m_hood_mesh = m_ci.GetHoodSubmesh(out m_hood_submesh, out m_hood_mat);
                m_flap_mesh = m_ci.SearchForFlapSubmesh(out m_flap_submesh, out m_flap_mat);
                m_car_blender = m_ci.GetCarBlender();
                // Hood draws use the blender's LOD0 property block, so the hood gets the same
                // blend properties as the visible body.
                m_hood_pbh = m_car_blender.GetCarPropertyBlockHandler(CarLOD.LOD0);
                m_hood_motion_vector_commands = new CommandBuffer();
                m_hood_motion_vector_commands.name = CMD_BUFFER_NAME;
                m_found_hood_components = true;
            }
        }

        void set_cockpit_vis(bool vis)
        {
            m_cockpit.SetActive(vis);
        }

        /// <summary>
        /// With a LODGroup, the component and its children are toggled; otherwise only renderers
        /// are switched, so the child objects stay active.
        /// </summary>
        void set_shell_vis(bool vis)
        {
            if (!m_found_hood_components)
                find_hood_components();

            if (m_lod_group != null)
            {
                m_lod_group.enabled = vis;

                if (m_lod_objs != null)
                {
                    for (int i = 0; i < m_lod_objs.Length; i++)
                        m_lod_objs[i].SetActive(vis);
                }
            }
            else
            {
                // Need to toggle the EXTERIOR renderers ON and OFF. Not the whole GameObject.
                int children = transform.childCount;
                for (int i = 0; i < children; i++)
                {
                    GameObject go = transform.GetChild(i).gameObject;
                    // Children whose names contain "Cockpit" or "Mirror" are skipped, which leaves
                    // the cockpit under the control of set_cockpit_vis.
                    if (go.name.Contains("Cockpit") || go.name.Contains("Mirror"))
                        continue;

                    Renderer[] rends = go.GetComponentsInChildren<Renderer>(true);
                    foreach (Renderer r in rends)
                        r.enabled = vis;
                }
            }

            MeshRenderer mr = m_ci.GetCustomDriverNameRenderer();
            if (mr != null)
                mr.enabled = vis;
        }

        /// <summary>
        /// Passes the number given to SetCarNumber, which MakeCarShell sets to the same car index
        /// used when the wheels were added.
        /// </summary>
        void set_wheels_vis(bool vis)
        {
            DORNEMEXWheelDrawer.SetWheelsVisible(vis, m_car_number);
        }

        /// <summary>
        /// Returns false as soon as any requestor has asked to hide the car, for example when
        /// PIT_ANIM is set to false.
        /// </summary>
        bool is_visible()
        {
            for (int i = 0; i < m_vis_requests.Length; i++)
            {
                if (!m_vis_requests[i])
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Draws the hood and flaps directly rather than through their renderers, so they appear
        /// even while set_shell_vis has hidden the shell.
        /// </summary>
        private void draw_hood(Camera cam)
        {
            // A missing mesh, material or submesh index skips both the color draw and the
            // motion-vector draw.
            if (m_hood_mesh == null || m_hood_mat == null || m_hood_submesh < 0)
                return;

            Matrix4x4 mat = m_transform.localToWorldMatrix;
            // Layer 10 and a null camera queue the mesh for every camera this frame, with the
            // blender's LOD0 properties.
            Graphics.DrawMesh(m_hood_mesh, mat, m_hood_mat, 10, null, m_hood_submesh, m_hood_pbh.pblock);
            if (m_flap_mesh != null)
                Graphics.DrawMesh(m_flap_mesh, mat, m_flap_mat, 10, null, m_flap_submesh, m_hood_pbh.pblock);

            // The motion-vector pass is recorded only if this camera renders motion vectors.
            if ((cam.depthTextureMode & DepthTextureMode.MotionVectors) == 0)
                return;

            // The previous model matrix comes from the last update, and the two view-projection
            // matrices let the pass compare this frame's position with the last one.
            m_hood_pbh.pblock.SetMatrix("_PreviousM", m_hood_previous_xform);
            m_hood_pbh.pblock.SetMatrix("_NonJitteredVP", GL.GetGPUProjectionMatrix(cam.nonJitteredProjectionMatrix, true) * cam.worldToCameraMatrix);
            m_hood_pbh.pblock.SetMatrix("_PreviousVP", cam.previousViewProjectionMatrix);

            // Draw camera motion vectors using a command buffer because DrawMesh doesn't support multiple passes in Unity:
            m_hood_motion_vector_commands.Clear();
            // Writes into the motion vector target while using the camera target for depth.
            m_hood_motion_vector_commands.SetRenderTarget(BuiltinRenderTextureType.MotionVectors, BuiltinRenderTextureType.CameraTarget);
            m_hood_motion_vector_commands.DrawMesh(m_hood_mesh, mat, m_hood_mat, m_hood_submesh, MOTION_VECTOR_PASS, m_hood_pbh.pblock);
            if (m_flap_mesh != null)
                m_hood_motion_vector_commands.DrawMesh(m_flap_mesh, mat, m_flap_mat, m_flap_submesh, MOTION_VECTOR_PASS, m_hood_pbh.pblock);

            // update_vis_for_viewport removes this buffer before each call, so the buffer is
            // attached at most once per camera.
            cam.AddCommandBuffer(CameraEvent.BeforeImageEffectsOpaque, m_hood_motion_vector_commands);

            // The block is cleared and refilled from the blender so the motion-vector matrices do
            // not stay in the shared LOD0 block.
            m_hood_pbh.pblock.Clear();
            m_car_blender.SetCarProperties(m_hood_pbh);
        }

        /// <summary>
        /// Order matters: shake first, then visibility, then the old command buffer is removed
        /// before the hood may be drawn again, and finally the current matrix is stored as the next
        /// frame's previous transform.
        /// </summary>
        void update_vis_for_viewport(int cur_viewport_idx, CamTypeProperties cam_prop)
        {
            // Apply a car shake if its applicable:
            m_ci.ApplyShake();

            bool vis = is_visible();

            set_cockpit_vis(vis && cam_prop.IsFocusCarCockpitVisible());
            set_shell_vis(vis && cam_prop.IsFocusCarShellVisible());
            set_wheels_vis(vis && cam_prop.AreFocusCarWheelsVisible());

            Camera current_camera = RaceCameras.RaceCameraPackage.Instance.GetCamera(cur_viewport_idx);
            // Removed every frame, even when the hood is not redrawn, so a hidden cockpit leaves
            // no leftover motion-vector draw on the camera.
            current_camera.RemoveCommandBuffer(CameraEvent.BeforeImageEffectsOpaque, m_hood_motion_vector_commands);

            if(vis && cam_prop.IsFocusCarCockpitVisible())
                draw_hood(current_camera);

            m_hood_previous_xform = m_transform.localToWorldMatrix;
        }
    }
}
