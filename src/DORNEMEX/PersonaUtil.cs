using System.Collections.Generic;

namespace DORNEMEX
{
    /// <summary>
    /// Persona helpers.
    /// </summary>
    public static class PersonaUtil
    {
        private const string UNLOCK_CATEGORY = "Persona";

        /// <summary>
        /// The personas the player may pick, in list order: those with no unlock key and those
        /// whose unlock the player has.
        /// </summary>
        public static List<IPersona> FilterLockedPersonas(IPersonaList persona_list)
        {
            List<IPersona> unlocked = new List<IPersona>();
            for (int i = 0; i < persona_list.Count; ++i)
            {
                IPersona persona = persona_list[i];
                if (string.IsNullOrEmpty(persona.unlockKey) || DLCUnlockManager.Instance.IsUnlocked(UNLOCK_CATEGORY, persona.unlockKey))
                {
                    unlocked.Add(persona);
                }
            }

            return unlocked;
        }
    }
}
