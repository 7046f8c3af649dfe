using UnityEngine;

namespace DORNEMEX
{
    public static class TransformExtensions
    {
        /// <summary>
        /// The first T on any object below xform, searched depth first, inactive objects included;
        /// xform's own object is not searched. Null when there is none.
        /// </summary>
        public static T GetChildComponentInHierarchy<T>(this Transform xform) where T : Component
        {
            for (int i = 0; i < xform.childCount; ++i)
            {
                Transform child = xform.GetChild(i);
                T found = child.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }

                found = child.GetChildComponentInHierarchy<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
