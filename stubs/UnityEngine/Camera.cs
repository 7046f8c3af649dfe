// Stand-in for the Unity engine: UnityEngine.Camera. Nothing is drawn; the camera keeps its
// settings, computes its projection from them and holds the command buffers attached to it. The
// player loop renders each camera that is on every frame: its scripts hear the render messages.
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public enum MonoOrStereoscopicEye
        {
            Left,
            Right,
            Mono
        }

        [SerializeField]
        float m_field_of_view = 60f;

        [SerializeField]
        float m_near_clip_plane = 0.3f;

        [SerializeField]
        float m_far_clip_plane = 1000f;

        readonly Dictionary<CameraEvent, List<CommandBuffer>> m_command_buffers = new Dictionary<CameraEvent, List<CommandBuffer>>();
        Matrix4x4? m_projection;

        /// <summary>The size of the screen the camera draws to when it has no target texture.</summary>
        public const int SCREEN_WIDTH = 1920;
        public const int SCREEN_HEIGHT = 1080;

        /// <summary>
        /// Unlike Unity, which returns the first enabled camera tagged MainCamera, this returns the
        /// first active and enabled camera of any tag, or null.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c.isActiveAndEnabled)
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public float fieldOfView
        {
            get { return m_field_of_view; }
            set { m_field_of_view = value; }
        }

        public float nearClipPlane
        {
            get { return m_near_clip_plane; }
            set { m_near_clip_plane = value; }
        }

        public float farClipPlane
        {
            get { return m_far_clip_plane; }
            set { m_far_clip_plane = value; }
        }

        public RenderTexture targetTexture { get; set; }
        public DepthTextureMode depthTextureMode { get; set; }
        public int cullingMask { get; set; } = -1;
        public bool allowHDR { get; set; } = true;
        public float depth { get; set; }
        public Color backgroundColor { get; set; }
        public bool useJitteredProjectionMatrixForTransparentRendering { get; set; }

        /// <summary>
        /// Without a target texture the size here is the fixed 1920 by 1080, where Unity uses the
        /// actual screen or window size.
        /// </summary>
        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : SCREEN_WIDTH; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : SCREEN_HEIGHT; } }
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }

        public Matrix4x4 projectionMatrix
        {
            get { return m_projection ?? Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane); }
            set { m_projection = value; }
        }

        public Matrix4x4 nonJitteredProjectionMatrix { get; set; }

        public void ResetProjectionMatrix() { m_projection = null; }

        /// <summary>World to camera space: the camera looks down its negative z, as the engine's view matrix does.</summary>
        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                Matrix4x4 flip = Matrix4x4.identity;
                flip.m22 = -1f;
                return flip * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
            }
        }

        public Matrix4x4 previousViewProjectionMatrix { get; private set; } = Matrix4x4.identity;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector4 clip = projectionMatrix * (worldToCameraMatrix * new Vector4(position.x, position.y, position.z, 1f));
            if (clip.w == 0f)
            {
                return new Vector3(float.NaN, float.NaN, float.NaN);
            }
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((clip.x / clip.w * 0.5f + 0.5f) * pixelWidth, (clip.y / clip.w * 0.5f + 0.5f) * pixelHeight, local.z);
        }

        public void CalculateFrustumCorners(Rect viewport, float z, MonoOrStereoscopicEye eye, Vector3[] outCorners)
        {
            float half_h = z * Mathf.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
            float half_w = half_h * aspect;
            float x0 = (viewport.xMin * 2f - 1f) * half_w;
            float x1 = (viewport.xMax * 2f - 1f) * half_w;
            float y0 = (viewport.yMin * 2f - 1f) * half_h;
            float y1 = (viewport.yMax * 2f - 1f) * half_h;
            outCorners[0] = new Vector3(x0, y0, z);
            outCorners[1] = new Vector3(x0, y1, z);
            outCorners[2] = new Vector3(x1, y1, z);
            outCorners[3] = new Vector3(x1, y0, z);
        }

        public void AddCommandBuffer(CameraEvent evt, CommandBuffer buffer)
        {
            if (!m_command_buffers.TryGetValue(evt, out List<CommandBuffer> l))
            {
                l = new List<CommandBuffer>();
                m_command_buffers[evt] = l;
            }
            l.Add(buffer);
        }

        public void RemoveCommandBuffer(CameraEvent evt, CommandBuffer buffer)
        {
            if (buffer != null && m_command_buffers.TryGetValue(evt, out List<CommandBuffer> l))
            {
                l.Remove(buffer);
            }
        }

        public CommandBuffer[] GetCommandBuffers(CameraEvent evt)
        {
            return m_command_buffers.TryGetValue(evt, out List<CommandBuffer> l) ? l.ToArray() : new CommandBuffer[0];
        }

        /// <summary>
        /// Does nothing here, while Unity's Render draws the camera immediately and its scripts
        /// hear the render messages during the call.
        /// </summary>
        public void Render() { }
    }
}
