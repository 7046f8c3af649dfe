namespace DORNEMEX.CharacterManager {

    /// <summary>
    /// Where to get the character
    /// </summary>
    public enum CharacterType {
        /// <summary>
        /// Source the character is taken from.
        /// </summary>
        CT_ANIM,    //CharacterType == animation
        CT_MOCAP,   //CharacterType == motion capture
        CT_EDITOR,  //development
        CT_VICTORY  //retrieved from victory lane
    };
}
