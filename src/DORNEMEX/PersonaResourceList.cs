using UnityEngine;

namespace DORNEMEX
{
    /// <summary>
    /// Editor asset collecting a league's personas.
    /// </summary>
    [System.Serializable]
    [CreateAssetMenu(fileName = "New Persona List.asset", menuName = "DORNEMEX/Persona List")]
    public class PersonaResourceList : IdResourceList<Persona, IPersona, PersonaId>
    {
    }
}
