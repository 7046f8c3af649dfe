/*
 * Horizontal list of incentive contracts with a fixed set of track text boxes that SetTracks fills
 * from a list of names.
 */
using DORNEMEX.UI.Elements.MachElements;
using System.Collections.Generic;
using UnityEngine;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
    public class IncentiveContractSelectionHorizontalListController : MachHorizontalListController<MachIncentiveListDataElement, IncentiveContractButton>
    {
        [SerializeField]
        private FlexibleTextBox[] m_track_displays;

        /// <summary>
        /// With 2 names and 4 boxes, boxes 0 and 1 get the names and boxes 2 and 3 are cleared.
        /// More names than boxes throws IndexOutOfRangeException.
        /// </summary>
        public void SetTracks(List<string> track_names)
        {
            for(int i = 0; i < track_names.Count; i++)
            {
                m_track_displays[i].SetData(track_names[i]);
            }
            for(int i = track_names.Count; i < m_track_displays.Length;i ++)
            {
                m_track_displays[i].SetData(string.Empty);
            }
        }
    }
}
