// Stand-in for the Unity engine: UnityEngine.Rendering.CommandBuffer. No GPU runs the commands;
// the buffer keeps the names of the commands recorded since it was last cleared.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public class CommandBuffer : IDisposable
    {
        readonly List<string> m_commands = new List<string>();

        public string name { get; set; } = "";

        /// <summary>
        /// A made-up 16 bytes per recorded command; Unity reports the size of the real command
        /// data.
        /// </summary>
        public int sizeInBytes { get { return m_commands.Count * 16; } }

        /// <summary>The commands recorded since the last Clear.</summary>
        public int commandCount { get { return m_commands.Count; } }

        /// <summary>
        /// Like commandCount, this list exists only in this stub; Unity's CommandBuffer does not
        /// expose its commands.
        /// </summary>
        public IList<string> commands { get { return m_commands.AsReadOnly(); } }

        /// <summary>
        /// Every command keeps only its name, and the arguments of each method are dropped; Unity
        /// records them for the GPU.
        /// </summary>
        void record(string command) { m_commands.Add(command); }

        public void Clear() { m_commands.Clear(); }

        /// <summary>
        /// Release only clears the list here; Unity also frees the buffer's native memory.
        /// </summary>
        public void Release() { m_commands.Clear(); }

        public void Dispose() { Release(); }

        public void BeginSample(string name) { record("BeginSample " + name); }

        public void EndSample(string name) { record("EndSample " + name); }

        public void SetRenderTarget(RenderTargetIdentifier rt) { record("SetRenderTarget"); }

        public void SetRenderTarget(RenderTargetIdentifier color, RenderTargetIdentifier depth) { record("SetRenderTarget"); }

        public void ClearRenderTarget(bool clearDepth, bool clearColor, Color backgroundColor) { record("ClearRenderTarget"); }

        public void GetTemporaryRT(int nameID, RenderTextureDescriptor desc, FilterMode filter) { record("GetTemporaryRT"); }

        public void GetTemporaryRT(int nameID, int width, int height, int depthBuffer, FilterMode filter, RenderTextureFormat format) { record("GetTemporaryRT"); }

        public void ReleaseTemporaryRT(int nameID) { record("ReleaseTemporaryRT"); }

        public void SetGlobalTexture(int nameID, RenderTargetIdentifier value) { record("SetGlobalTexture"); }

        public void SetGlobalTexture(string name, RenderTargetIdentifier value) { record("SetGlobalTexture"); }

        public void SetGlobalFloat(int nameID, float value) { record("SetGlobalFloat"); }

        public void SetGlobalVector(int nameID, Vector4 value) { record("SetGlobalVector"); }

        public void SetGlobalMatrix(int nameID, Matrix4x4 value) { record("SetGlobalMatrix"); }

        public void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material) { record("DrawMesh"); }

        public void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int submeshIndex, int shaderPass) { record("DrawMesh"); }

        public void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int submeshIndex, int shaderPass, MaterialPropertyBlock properties) { record("DrawMesh"); }

        public void DrawMeshInstanced(Mesh mesh, int submeshIndex, Material material, int shaderPass, Matrix4x4[] matrices, int count, MaterialPropertyBlock properties)
        {
            record("DrawMeshInstanced");
        }

        public void DrawRenderer(Renderer renderer, Material material, int submeshIndex, int shaderPass) { record("DrawRenderer"); }

        public void DrawProcedural(Matrix4x4 matrix, Material material, int shaderPass, MeshTopology topology, int vertexCount) { record("DrawProcedural"); }

        public void Blit(RenderTargetIdentifier source, RenderTargetIdentifier dest) { record("Blit"); }

        public void Blit(RenderTargetIdentifier source, RenderTargetIdentifier dest, Material mat) { record("Blit"); }

        public void SetComputeTextureParam(ComputeShader computeShader, int kernelIndex, int nameID, RenderTargetIdentifier rt) { record("SetComputeTextureParam"); }

        public void SetComputeVectorParam(ComputeShader computeShader, int nameID, Vector4 val) { record("SetComputeVectorParam"); }

        public void SetComputeFloatParam(ComputeShader computeShader, int nameID, float val) { record("SetComputeFloatParam"); }

        public void SetComputeFloatParams(ComputeShader computeShader, int nameID, params float[] values) { record("SetComputeFloatParams"); }

        public void SetComputeBufferParam(ComputeShader computeShader, int kernelIndex, int nameID, ComputeBuffer buffer) { record("SetComputeBufferParam"); }

        public void DispatchCompute(ComputeShader computeShader, int kernelIndex, int threadGroupsX, int threadGroupsY, int threadGroupsZ) { record("DispatchCompute"); }

        public void IssuePluginEvent(IntPtr callback, int eventID) { record("IssuePluginEvent"); }

        public void IssuePluginEventAndData(IntPtr callback, int eventID, IntPtr data) { record("IssuePluginEventAndData"); }

        public void GenerateMips(RenderTexture rt) { record("GenerateMips"); }
    }
}
