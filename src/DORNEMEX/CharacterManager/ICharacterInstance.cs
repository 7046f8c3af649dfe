namespace DORNEMEX.CharacterManager {

	using UnityEngine;

	/// <summary>
	/// A placed character that can be animated, shown and hidden.
	/// </summary>
	public interface ICharacterInstance {     
		void 				Play            ();		//play the animation
		void 				Hide			();		//hide the character
		void 				Show			();		//show the character
		GameObject 			GetGameObject	();			
	}

}
