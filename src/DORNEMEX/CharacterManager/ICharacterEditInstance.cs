/*
 * Contract for a character instance being edited. It covers showing and hiding it, exposing its
 * GameObject, applying a CharacterState and playing an intro animation. Head pose has two turn
 * commands and an isHeadForward query.
 */
namespace DORNEMEX.CharacterManager {

	using UnityEngine;

    public interface ICharacterEditInstance { 
        void                 Hide();
        void                 Show();
        GameObject           GetGameObject	();
        void                 UpdateCharacter	(CharacterState character_state);
        void                 TurnHeadSide	();
        void                 TurnHeadFront	();
        void                 IntroAnimation	();
        bool                 isHeadForward	();
    }
}
