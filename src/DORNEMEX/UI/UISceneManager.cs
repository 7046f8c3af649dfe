using DORNEMEX.Types;
using UnityEngine;

namespace DORNEMEX.UI
{
    /// <summary>
    /// The UI scenes: named root objects that can be switched off as a whole (the front end while a
    /// race or a movie runs). A scene without a root (no content for it) is never active.
    /// </summary>
    public class UISceneManager : MonoPersistentLazySingleton<UISceneManager>
    {
        public class SceneHandle
        {
            public readonly string name;
            public readonly GameObject root;

            public SceneHandle(string scene_name, GameObject scene_root)
            {
                name = scene_name;
                root = scene_root;
            }
        }

        public SceneHandle AddScene(string scene_name, GameObject root)
        {
            return new SceneHandle(scene_name, root);
        }

        public void EnableScene(SceneHandle handle)
        {
            if (handle.root != null)
            {
                handle.root.SetActive(true);
            }
        }

        public void DisableScene(SceneHandle handle)
        {
            if (handle.root != null)
            {
                handle.root.SetActive(false);
            }
        }

        public bool IsSceneActive(SceneHandle handle)
        {
            return handle.root != null && handle.root.activeSelf;
        }
    }
}
