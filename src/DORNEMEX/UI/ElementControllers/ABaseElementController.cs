namespace DORNEMEX.UI.ElementControllers
{
    using UnityEngine;

    public abstract class ABaseElementController : MonoBehaviour
    {
        /// <summary>
        /// Empty hooks, so subclasses override only the ones they need.
        /// </summary>
        public virtual void DoPostScreenRegister() { }
        public virtual void DoPreScreenTransitionOff() { }
        public virtual void DoPostScreenTransitionOff() { }
        public virtual void SetInBackground(bool in_background) { }
    }

    public abstract class AElementController<T> : ABaseElementController where T : Elements.IElement
    {
        protected T[] m_elements;

        /// <summary>
        /// If any children contains an IElement, populate us an array of everything even deep in the hierarchy.
        /// </summary>
        private void populate_from_children()
        {
            // The array is replaced on every call, so elements that were destroyed or moved
            // elsewhere drop out; inactive children are skipped.
            m_elements = GetComponentsInChildren<T>();
            for (int i = 0; i < m_elements.Length; ++i)
            {
                var button = m_elements[i].GetTransform().GetComponent<UnityEngine.UI.Button>();
                // Elements without a Button on the same object are kept in the array but left
                // untouched.
                if (button != null)
                {
                    // A fresh Navigation with mode None stops automatic keyboard and gamepad
                    // movement between these buttons.
                    var navigation = new UnityEngine.UI.Navigation();
                    navigation.mode = UnityEngine.UI.Navigation.Mode.None;
                    button.navigation = navigation;
                }
            }
        }

        /// <summary>
        /// Populate from children, by default.
        /// </summary>
        protected virtual void Start()
        {
            populate_from_children();
        }

        /// <summary>
        /// After rebuilding the element's hierarchy in code, call this to re-register all elements
        /// found among the children of this.
        /// </summary>
        protected void RepopulateFromChildren()
        {
            populate_from_children();
        }

        /// <summary>
        /// When you create a child at runtime, call this with it to re-register the child in the element array.
        /// </summary>
        protected virtual void AddChild(T newChild)
        {
            // The child is parented before the rescan, since the scan only sees objects already
            // under this transform.
            newChild.GetTransform().SetParent(transform);
            populate_from_children();
        }
    }
}
