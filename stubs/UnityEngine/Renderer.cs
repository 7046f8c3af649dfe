// Stand-in for the Unity engine: UnityEngine.Renderer. Nothing is drawn; the materials and the
// property block set on a renderer are kept. Content gives the materials in the field m_materials.
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField]
        Material[] m_materials = new Material[0];

        MaterialPropertyBlock m_property_block;
        bool m_instanced;

        public bool enabled { get; set; } = true;

        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;

        public bool receiveShadows { get; set; } = true;

        /// <summary>
        /// Here visible means enabled and active in the hierarchy; Unity's isVisible is true only
        /// while some camera renders the object.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

        public Material sharedMaterial
        {
            get { return m_materials.Length > 0 ? m_materials[0] : null; }
            set
            {
                if (m_materials.Length == 0)
                {
                    m_materials = new Material[1];
                }
                m_materials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_materials.Clone(); }
            set { m_materials = value != null ? (Material[])value.Clone() : new Material[0]; }
        }

        /// <summary>The renderer's own copies of its materials, made on first use as the engine does.</summary>
        public Material[] materials
        {
            get
            {
                instance_materials();
                return (Material[])m_materials.Clone();
            }
            set
            {
                m_materials = value != null ? (Material[])value.Clone() : new Material[0];
                m_instanced = true;
            }
        }

        public Material material
        {
            get
            {
                instance_materials();
                return m_materials.Length > 0 ? m_materials[0] : null;
            }
            set
            {
                instance_materials();
                sharedMaterial = value;
            }
        }

        void instance_materials()
        {
            if (m_instanced)
            {
                return;
            }
            for (int i = 0; i < m_materials.Length; ++i)
            {
                if (m_materials[i] != null)
                {
                    Material copy = new Material(m_materials[i]);
                    copy.name = m_materials[i].name + " (Instance)";
                    m_materials[i] = copy;
                }
            }
            m_instanced = true;
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            if (properties == null)
            {
                m_property_block = null;
                return;
            }
            if (m_property_block == null)
            {
                m_property_block = new MaterialPropertyBlock();
            }
            m_property_block.CopyFrom(properties);
        }

        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            if (m_property_block != null)
            {
                dest.CopyFrom(m_property_block);
            }
            else
            {
                dest.Clear();
            }
        }
    }
}
