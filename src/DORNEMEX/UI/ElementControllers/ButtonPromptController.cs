/*
 * Adds to the generic button prompt element controller one public GameObject slot, AttachPoint.
 */
using UnityEngine;
using UnityEngine.Assertions;

namespace DORNEMEX.UI.ElementControllers
{
	using DORNEMEX.UI.Elements;

	public class ButtonPromptController : AElementController<IButtonPromptElement>
	{
		public GameObject AttachPoint;
	}
}
