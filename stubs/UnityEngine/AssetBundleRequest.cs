// Stand-in for the Unity engine: UnityEngine.AssetBundleRequest, the answer to an asset load from a
// bundle. Loads finish at once here.
namespace UnityEngine
{
    public class AssetBundleRequest : AsyncOperation
    {
        internal Object m_asset;
        internal Object[] m_all = new Object[0];

        public Object asset { get { return m_asset; } }

        public Object[] allAssets { get { return m_all; } }
    }
}
