namespace DORNEMEX.CharacterManager {

    /// <summary>
    /// Prefixes in the filenames of the fbx files
    /// </summary>
    public enum AssetPrefixes {
        /// <summary>
        /// Single-letter prefixes used in fbx file names.
        /// </summary>
        A,
        L,
        M,
        N,
        S
    };
}
