/*
 * Wraps one fixed UnityEngine Color as an IMGIColor and returns that same color from both the
 * display and the basement getter.
 */
using System;
using UnityEngine;

namespace DORNEMEX
{
    [Serializable]
    public class DORNEMEXBasicColor : IMGIColor
    {
        private Color m_color;
        
        public DORNEMEXBasicColor(Color our_color)
        {
            m_color = our_color;
        }

        public Color GetColorDisplay()
        {
            return m_color;
        }
        
        public Color GetColorBasement()
        {
            return m_color;
        }
    }
}
