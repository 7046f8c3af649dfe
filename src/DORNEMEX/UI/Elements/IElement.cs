using UnityEngine;

namespace DORNEMEX.UI.Elements
{
	/// <summary>
	/// A menu element an element controller gathers from its children.
	/// </summary>
	public interface IElement
	{
		Transform GetTransform();
	}
}
