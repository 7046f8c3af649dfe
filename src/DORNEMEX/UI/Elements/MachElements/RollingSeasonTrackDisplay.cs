/*
 * Shows the track row of a rolling season. Initialize binds each child RollingSeasonTile, in
 * hierarchy order, to the data element at the same index. Animate_Update plays the row's "Update"
 * animator state through a DORNEMEXAnimationSystem. Unlike the points display, this class keeps no
 * total.
 */
using System.Collections;
using System.Collections.Generic;
using DORNEMEX.AudioSystem;
using UnityEngine;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class RollingSeasonTrackDisplay : MonoBehaviour
    {
        private DORNEMEXAnimationSystem m_anim_system = new DORNEMEXAnimationSystem();

        private List<RollingSeasonDataElement> m_data;

        [SerializeField]
        private Transform m_button_attach_point;

        [SerializeField]
        private Animator m_anim;

        private const string UPDATE = "Update";

        private const bool IS_NOT_SKIPPABLE = false;

        private const bool IS_NOT_LOOPING = false;

        private const bool IS_SKIPPABLE = true;

        private const int ROLLING_SEASON_RACE_COUNT = 4;

        /// <summary>
        /// data_els needs at least one element per child of m_button_attach_point, because child j
        /// reads data_els[j].
        /// </summary>
        public void Initialize(List<RollingSeasonDataElement> data_els, bool is_leader)
        {
            m_data = data_els;
            List<RollingSeasonTile> button_list = new List<RollingSeasonTile>();
            for (int i = 0; i < m_button_attach_point.childCount; i++)
            {
                Transform child = m_button_attach_point.GetChild(i);
                RollingSeasonTile active = child.GetComponent<RollingSeasonTile>();
                button_list.Add(active);
            }
            for (int j = 0; j < button_list.Count; j++)
            {
                ((IMachListable<IMachMenuButtonDisplayable>)button_list[j]).SetData(m_data[j]);
            }
        }

        /// <summary>
        /// Wraps the single "Update" animator in a one-step sequence and yields until m_anim_system
        /// has played it as a transition.
        /// </summary>
        public IEnumerator Animate_Update(bool plays_sound)
        {
            List<IAnimatableSequenceBlock> trans_seq_list = new List<IAnimatableSequenceBlock>();
            DORNEMEXAnimator update_animation = new DORNEMEXAnimator(m_anim, UPDATE, false);
            trans_seq_list.Add(new DORNEMEXAnimSequenceAnimator(update_animation, true));
            DORNEMEXAnimSequence trans_seq = new DORNEMEXAnimSequence(trans_seq_list, false);
            yield return m_anim_system.PlayTransition(trans_seq, false);
        }
    }
}
