using DORNEMEX.Utility;
using UnityEngine;

namespace DORNEMEX.CharacterManager
{
    /// <summary>
    /// What a character instance hands its manager to be brought up to a new state: the state, the
    /// material manager of the character's renderers and its animator.
    /// </summary>
    public class UpdateCharacterParams
    {
        public CharacterState characterState;
        public MaterialManager<SkinnedMeshRenderer> materialManager;
        public Animator animator;
    }
}
