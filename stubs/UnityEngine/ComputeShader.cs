// Stand-in for the Unity engine: UnityEngine.ComputeShader. Nothing runs on a GPU here; kernels
// are numbered by name as a shader asset would list them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class ComputeShader : Object, IArtAsset
    {
        readonly List<string> m_kernels = new List<string>();

        public int FindKernel(string name)
        {
            int idx = m_kernels.IndexOf(name);
            if (idx < 0)
            {
                m_kernels.Add(name);
                idx = m_kernels.Count - 1;
            }
            return idx;
        }

        public bool HasKernel(string name) { return m_kernels.Contains(name); }

        /// <summary>The game's kernels are written for 8x8x1 thread groups.</summary>
        public void GetKernelThreadGroupSizes(int kernelIndex, out uint x, out uint y, out uint z)
        {
            x = 8;
            y = 8;
            z = 1;
        }

        public void Dispatch(int kernelIndex, int threadGroupsX, int threadGroupsY, int threadGroupsZ) { }
    }
}
