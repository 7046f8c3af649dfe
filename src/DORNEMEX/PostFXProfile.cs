using UnityEngine;

namespace DORNEMEX
{
    /// <summary>
    /// A saved set of post effect settings a camera's PostFX can start from.
    /// </summary>
    public class PostFXProfile : ScriptableObject
    {
        public PostFXSettings settings = new PostFXSettings();
    }
}
