// Stand-in for the Unity engine: UnityEngine.ComputeBuffer. The data set on it is kept in memory
// so that it can be read back.
using System;

namespace UnityEngine
{
    public sealed class ComputeBuffer : IDisposable
    {
        Array m_data;
        bool m_valid;

        public ComputeBuffer(int count, int stride) : this(count, stride, ComputeBufferType.Default) { }

        public ComputeBuffer(int count, int stride, ComputeBufferType type)
        {
            this.count = count;
            this.stride = stride;
            m_valid = true;
        }

        public int count { get; private set; }
        public int stride { get; private set; }

        public bool IsValid() { return m_valid; }


        public void SetData(Array data)
        {
            m_data = (Array)data.Clone();
        }

        /// <summary>
        /// Out-of-range indices grow the stored array here instead of raising the exception Unity
        /// throws.
        /// </summary>
        public void SetData(Array data, int managedBufferStartIndex, int computeBufferStartIndex, int count)
        {
            if (m_data == null || m_data.Length < computeBufferStartIndex + count || m_data.GetType() != data.GetType())
            {
                Array grown = Array.CreateInstance(data.GetType().GetElementType(), Math.Max(this.count, computeBufferStartIndex + count));
                if (m_data != null && m_data.GetType() == data.GetType())
                {
                    Array.Copy(m_data, grown, Math.Min(m_data.Length, grown.Length));
                }
                m_data = grown;
            }
            Array.Copy(data, managedBufferStartIndex, m_data, computeBufferStartIndex, count);
        }

        /// <summary>
        /// An array of another type is left untouched here, while Unity copies the raw bytes into
        /// it.
        /// </summary>
        public void GetData(Array data)
        {
            if (m_data != null && m_data.GetType() == data.GetType())
            {
                Array.Copy(m_data, data, Math.Min(m_data.Length, data.Length));
            }
        }

        public void Release()
        {
            m_data = null;
            m_valid = false;
        }

        public void Dispose() { Release(); }
    }
}
