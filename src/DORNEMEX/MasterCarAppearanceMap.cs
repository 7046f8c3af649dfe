using System.Collections.Generic;
using UnityEngine;

namespace DORNEMEX
{
    /// <summary>
    /// Asset mapping every persona to the car appearances it can drive; each persona appears once.
    /// </summary>
    public class MasterCarAppearanceMap : ScriptableObject
    {
        [SerializeField]
        private List<CarAppearanceMappingContainer> m_map = new List<CarAppearanceMappingContainer>();

        public List<CarAppearanceMappingContainer> map { get { return m_map; } }
    }
}
