using System;
using System.Collections.Generic;
using UnityEngine;

namespace DORNEMEX
{
    /// <summary>
    /// The car appearances one persona can drive.
    /// </summary>
    [Serializable]
    public class CarAppearanceMappingContainer
    {
        [SerializeField] private PersonaId m_persona_id;
        [SerializeField] private List<CarAppearanceManagerInfo> m_appearance_info_list = new List<CarAppearanceManagerInfo>();

        public PersonaId personaId { get { return m_persona_id; } }

        public List<CarAppearanceManagerInfo> appearanceInfoList { get { return m_appearance_info_list; } }

        /// <summary>
        /// Null when the persona has no such appearance.
        /// </summary>
        public CarAppearanceManagerInfo GetById(CarAppearanceId id)
        {
            return m_appearance_info_list.Find(info => info.id == id);
        }
    }
}
