using UnityEngine;

namespace DORNEMEX.UI.Elements
{
	/// <summary>
	/// Base of the menu elements: Awake and Start run the element's own Element_Awake and
	/// Element_Start; the screen calls DoPostScreenRegister once it has registered its elements.
	/// </summary>
	public abstract class AElement : MonoBehaviour, IElement
	{
		protected virtual void Awake()
		{
			Element_Awake();
		}

		protected virtual void Start()
		{
			Element_Start();
		}

		protected virtual void Element_Awake()
		{
		}

		protected virtual void Element_Start()
		{
		}

		/// <summary>
		/// Runs when the element is edited in the editor.
		/// </summary>
		protected virtual void OnValidate()
		{
		}

		public virtual void DoPostScreenRegister()
		{
		}

		public Transform GetTransform()
		{
			return transform;
		}
	}
}
