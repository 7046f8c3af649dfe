using System;

namespace DORNEMEX.UI.Elements
{
	/// <summary>
	/// A menu element holding a value; e_onSelected hears the value when the element is acted on.
	/// </summary>
	public abstract class AValueElement<T> : AElement
	{
		private T m_value;

		public event Action<T> e_onSelected;

		protected void SetElementValue(T value)
		{
			m_value = value;
		}

		public T GetElementValue()
		{
			return m_value;
		}

		protected void OnInteractionEvent()
		{
			if (e_onSelected != null)
			{
				e_onSelected(m_value);
			}
		}
	}
}
