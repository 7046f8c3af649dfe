namespace DORNEMEX.AudioSystem.SerializableTypes {

    using UnityEngine;

    /// <summary>
    /// EventRef lets the inspector pick an FMOD event for this string, so no custom editor is
    /// needed.
    /// </summary>
    [System.Serializable]
    public struct FMOD_EventWrapper {
        //This lets us reference the fmod events in inspector without me having to extend the editor to use a non-verious serializable dictionary
        [FMODUnity.EventRef]
        public string FMOD_Event;
    }
}
