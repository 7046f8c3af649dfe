// Stand-in for the Unity engine: UnityEngine.AssetBundleCreateRequest, the answer to a bundle load.
// Loads finish at once here.
namespace UnityEngine
{
    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle m_bundle;

        public AssetBundle assetBundle { get { return m_bundle; } }
    }
}
