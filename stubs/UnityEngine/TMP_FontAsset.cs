// Stand-in for TextMesh Pro: TMP_FontAsset, a font; art, so a blank placeholder where content has none.
using UnityEngine;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject, IArtAsset
    {
    }
}
