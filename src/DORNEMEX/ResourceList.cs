using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DORNEMEX
{
    /// <summary>
    /// Editor asset holding an ordered list of resource assets. Items are read as TExposed, the
    /// interface the game uses, while the list itself keeps the concrete asset type so the editor
    /// and the loader can fill it.
    /// </summary>
    [System.Serializable]
    public class ResourceList<TBase, TExposed> : ScriptableObject, IEnumerable where TBase : TExposed
    {
        [SerializeField]
        protected List<TBase> m_resources = new List<TBase>();

        public int Count { get { return m_resources.Count; } }

        public TBase this[int i] { get { return m_resources[i]; } }

        public IEnumerator GetEnumerator()
        {
            return m_resources.GetEnumerator();
        }
    }
}
