namespace DORNEMEX.CharacterManager {

    /// <summary>
    /// Receives character state changes.
    /// </summary>
    public interface ICharacterInstanceManager {
        void  UpdateCharacter			(UpdateCharacterParams ucp);	//Notify us with new state changes
    }
}
