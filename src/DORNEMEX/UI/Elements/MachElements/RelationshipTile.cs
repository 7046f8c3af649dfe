/*
 * Shows one driver's relationship with the player as a list tile: headshot, name, a row of level
 * markers indexed 0 (most hostile) to 10 (friendliest), a tinted status background and a status
 * word. SetData reads the item's score, turns it into a marker index through RelationManager and
 * convert_internal_level_to_level_index, then lights that marker and writes the matching word.
 * Select and deselect callbacks from the owning list only set flags, and Update then plays the
 * normal or dimmed animator state on the next frame. UpdateLevel is a coroutine that walks the lit
 * marker one step at a time from the last shown index to the index of a new score.
 * m_last_level_index links the display and the animation, so SetData must run before UpdateLevel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DORNEMEX;
using DORNEMEX.Game;
using TMPro;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class RelationshipTile : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable
    {
        [SerializeField]
        private Image m_driver_headshot;

        [SerializeField]
        private TextMeshProUGUI m_driver_name;

        /// <summary>
        /// One object per level index, 0 to 10. An active darkener means that level is dimmed, so
        /// the lit level is the one whose darkener is inactive.
        /// </summary>
        [SerializeField]
        private GameObject[] m_relationship_level_darkeners;

        /// <summary>
        /// Background tint for each level index, read with the same index as the darkeners, so it
        /// needs entries up to index 10.
        /// </summary>
        [SerializeField]
        private Color[] m_relationship_colors;

        [SerializeField]
        private Image m_relationship_status_background;

        [SerializeField]
        private TextMeshProUGUI m_relationship_status;

        [SerializeField]
        private GameObject m_full_group;

        [SerializeField]
        private GameObject m_empty_group;

        [SerializeField]
        private Animator m_tile_anim;

        /// <summary>
        /// When set, SetData uses the selected look even if the list never selected this tile.
        /// </summary>
        [SerializeField]
        private bool m_display_only;

        /// <summary>
        /// Each hash is computed once per instance, so Play does not hash the state name on every
        /// call.
        /// </summary>
        private int normal_anim = Animator.StringToHash("Tile_Normal");

        private int deselected_anim = Animator.StringToHash("Tile_Deselected");

        private const string FRIEND_5_TITLE = "FRIEND";

        private const string FRIEND_4_TITLE = "HAPPY";

        private const string FRIEND_3_TITLE = "KIND";

        private const string FRIEND_2_TITLE = "NICE";

        private const string FRIEND_1_TITLE = "POLITE";

        private const string NEUTRAL_0_TITLE = "NEUTRAL";

        private const string RIVAL_1_TITLE = "ANNOYED";

        private const string RIVAL_2_TITLE = "UPSET";

        private const string RIVAL_3_TITLE = "MAD";

        private const string RIVAL_4_TITLE = "ANGRY";

        private const string RIVAL_5_TITLE = "RIVAL";

        /// <summary>
        /// These index constants follow the darkener order: 0 is the most hostile level, 5 is
        /// neutral and 10 is the friendliest.
        /// </summary>
        private const int RIVAL_5_INDEX = 0;

        private const int RIVAL_4_INDEX = 1;

        private const int RIVAL_3_INDEX = 2;

        private const int RIVAL_2_INDEX = 3;

        private const int RIVAL_1_INDEX = 4;

        private const int NEUTRAL_0_INDEX = 5;

        private const int FRIEND_1_INDEX = 6;

        private const int FRIEND_2_INDEX = 7;

        private const int FRIEND_3_INDEX = 8;

        private const int FRIEND_4_INDEX = 9;

        private const int FRIEND_5_INDEX = 10;

        private bool m_is_selected;

        /// <summary>
        /// The state methods set this flag and Update consumes it, so the animator change happens
        /// on the next frame rather than inside the list callback.
        /// </summary>
        private bool m_should_update_visual_state;

        /// <summary>
        /// The index currently lit. UpdateLevel starts its walk from here, and
        /// set_relationship_level_display keeps it current.
        /// </summary>
        private int m_last_level_index;

        private IMachMenuButtonDisplayable m_data;

        private void set_state_to_regular()
        {
            m_full_group.SetActive(true);
            m_empty_group.SetActive(false);
            m_tile_anim.Play(normal_anim);
        }

        /// <summary>
        /// Shows a placeholder tile. The texts become "--", the headshot hides, every marker is
        /// dimmed and then index 5 is relit, so a disabled tile keeps the neutral marker and colour
        /// behind the empty group.
        /// </summary>
        private void set_state_to_disabled()
        {
            m_should_update_visual_state = true;
            m_driver_name.text = "--";
            m_driver_headshot.gameObject.SetActive(false);
            GameObject[] relationship_level_darkeners = m_relationship_level_darkeners;
            foreach (GameObject relationship_level_darkener in relationship_level_darkeners)
            {
                relationship_level_darkener.SetActive(true);
            }
            set_relationship_level_display(5);
            m_relationship_status.text = "--";
            m_full_group.SetActive(false);
            m_empty_group.SetActive(true);
        }

        private void set_state_to_selected()
        {
            m_should_update_visual_state = true;
            m_is_selected = true;
            m_full_group.SetActive(true);
            m_empty_group.SetActive(false);
        }

        /// <summary>
        /// For a disabled item this also redraws the placeholder. In either case the flag makes
        /// Update choose between the normal and dimmed states on the next frame.
        /// </summary>
        private void set_state_to_deselected()
        {
            m_should_update_visual_state = true;
            if (!m_data.IsEnabled())
            {
                set_state_to_disabled();
            }
            m_is_selected = false;
        }

        private void update_visual_state()
        {
            // Disabled tiles keep the normal state even when not selected, so only enabled,
            // unselected tiles play Tile_Deselected.
            if (m_is_selected || !m_data.IsEnabled())
            {
                m_tile_anim.Play(normal_anim);
            }
            else
            {
                m_tile_anim.Play(deselected_anim);
            }
            m_should_update_visual_state = false;
        }

        private void maybe_update_visual_state()
        {
            if (m_should_update_visual_state)
            {
                update_visual_state();
            }
        }

        /// <summary>
        /// Turns off only one darkener. Callers dim the others first: SetData dims all of them and
        /// UpdateLevel dims the previous step. Without that, two levels would appear lit.
        /// </summary>
        private void set_relationship_level_display(int value)
        {
            m_relationship_level_darkeners[value].SetActive(false);
            m_relationship_status_background.color = m_relationship_colors[value];
            m_last_level_index = value;
        }

        /// <summary>
        /// Coroutine that animates a score change. Example: the last index is 5 and the new score
        /// maps to 7. Step 6 dims marker 5, clears the text, waits 0.08 s, lights 6 and waits
        /// again; step 7 does the same. That takes about 0.32 s before "NICE" is written. When the
        /// indices are equal, no step runs and only the text is rewritten.
        /// </summary>
        public IEnumerator UpdateLevel(int new_score)
        {
            int new_level_idx = calculate_level_index_from_score(new_score);
            // Equal indices take this branch, and the loop then runs zero times.
            if (new_level_idx >= m_last_level_index)
            {
                for (int i = m_last_level_index + 1; i <= new_level_idx; i++)
                {
                    m_relationship_level_darkeners[i - 1].SetActive(true);
                    m_relationship_status.text = string.Empty;
                    yield return new WaitForSeconds(0.08f);
                    set_relationship_level_display(i);
                    yield return new WaitForSeconds(0.08f);
                }
            }
            else
            {
                // Walking down mirrors the upward walk: it dims the marker above each newly lit
                // one.
                for (int i = m_last_level_index - 1; i >= new_level_idx; i--)
                {
                    m_relationship_level_darkeners[i + 1].SetActive(true);
                    m_relationship_status.text = string.Empty;
                    yield return new WaitForSeconds(0.08f);
                    set_relationship_level_display(i);
                    yield return new WaitForSeconds(0.08f);
                }
            }
            // The last loop step already set this. The assignment also covers the case where no
            // step ran.
            m_last_level_index = new_level_idx;
            m_relationship_status.text = determine_text_based_on_level_idx(new_level_idx);
        }

        /// <summary>
        /// The owning list calls this whenever the bound item changes. For an enabled item it dims
        /// every marker and then lights the one for the GetInt score, so any earlier level is
        /// cleared before the new one shows. Visibility is applied last, so it can hide a tile that
        /// was just filled.
        /// </summary>
        void IMachListable<IMachMenuButtonDisplayable>.SetData(IMachMenuButtonDisplayable data)
        {
            m_data = data;
            if (m_data.IsEnabled())
            {
                m_driver_headshot.gameObject.SetActive(true);
                m_driver_headshot.sprite = m_data.GetImage();
                m_driver_name.text = m_data.GetTitle();
                GameObject[] relationship_level_darkeners = m_relationship_level_darkeners;
                foreach (GameObject relationship_level_darkener in relationship_level_darkeners)
                {
                    relationship_level_darkener.SetActive(true);
                }
                int score = m_data.GetInt();
                int level_index = calculate_level_index_from_score(score);
                set_relationship_level_display(level_index);
                m_relationship_status.text = determine_text_based_on_level_idx(level_index);
                // m_is_selected survives rebinding, so a tile that was selected keeps its
                // highlighted look with the new data.
                if (m_is_selected || m_display_only)
                {
                    set_state_to_selected();
                }
                else
                {
                    set_state_to_deselected();
                }
            }
            else
            {
                set_state_to_disabled();
            }
            base.gameObject.SetActive(m_data.IsVisible());
        }

        private int calculate_level_index_from_score(int score)
        {
            int level = calculate_internal_level_based_on_score(score);
            return convert_internal_level_to_level_index(level);
        }

        /// <summary>
        /// A fresh RelationManager converts the score on each call. Its level is negated when the
        /// score is negative; for example, a returned 3 for a negative score becomes -3.
        /// </summary>
        private int calculate_internal_level_based_on_score(int score)
        {
            RelationManager relation_manager = new RelationManager();
            int level = relation_manager.ConvertScoreToLevel(score);
            level *= ((score < 0) ? (-1) : 1);
            return level;
        }

        /// <summary>
        /// Clamps the signed level into index 0 to 10. A level of -5 or lower gives 0, 0 gives 5,
        /// and 5 or higher gives 10. For example, -2 gives 3 ("UPSET") and 3 gives 8 ("KIND").
        /// </summary>
        private int convert_internal_level_to_level_index(int level)
        {
            if (level <= -5)
            {
                return 0;
            }
            if (level <= -4)
            {
                return 1;
            }
            if (level <= -3)
            {
                return 2;
            }
            if (level <= -2)
            {
                return 3;
            }
            if (level <= -1)
            {
                return 4;
            }
            if (level < 1)
            {
                return 5;
            }
            if (level < 2)
            {
                return 6;
            }
            if (level < 3)
            {
                return 7;
            }
            if (level < 4)
            {
                return 8;
            }
            if (level < 5)
            {
                return 9;
            }
            return FRIEND_5_INDEX;
        }

        /// <summary>
        /// Maps index 0 to 10 to the same words as the title constants, from "RIVAL" to "FRIEND".
        /// Any other index yields an empty string.
        /// </summary>
        private string determine_text_based_on_level_idx(int level_idx)
        {
            if (level_idx == 0)
            {
                return "RIVAL";
            }
            if (level_idx == 1)
            {
                return "ANGRY";
            }
            if (level_idx == 2)
            {
                return "MAD";
            }
            if (level_idx == 3)
            {
                return "UPSET";
            }
            if (level_idx == 4)
            {
                return "ANNOYED";
            }
            if (level_idx == 5)
            {
                return "NEUTRAL";
            }
            if (level_idx == 6)
            {
                return "POLITE";
            }
            if (level_idx == 7)
            {
                return "NICE";
            }
            if (level_idx == 8)
            {
                return "KIND";
            }
            if (level_idx == 9)
            {
                return "HAPPY";
            }
            if (level_idx == FRIEND_5_INDEX)
            {
                return "FRIEND";
            }
            return string.Empty;
        }

        /// <summary>
        /// Polls the dirty flag each frame, so the animator is only touched on the frame after a
        /// state change.
        /// </summary>
        private void Update()
        {
            maybe_update_visual_state();
        }

        void IMachListable<IMachMenuButtonDisplayable>.OnSelected()
        {
            set_state_to_selected();
        }

        /// <summary>
        /// Interacting with the tile does nothing, and the coroutine ends at once.
        /// </summary>
        IEnumerator IMachListable<IMachMenuButtonDisplayable>.OnInteracted()
        {
            yield break;
        }

        void IMachListable<IMachMenuButtonDisplayable>.OnDeselected()
        {
            set_state_to_deselected();
        }

        /// <summary>
        /// These three queries read m_data directly, so SetData must have run first.
        /// </summary>
        bool IMachListable<IMachMenuButtonDisplayable>.IsEnabled()
        {
            return m_data.IsEnabled();
        }

        bool IMachListable<IMachMenuButtonDisplayable>.IsSelectable()
        {
            return m_data.IsSelectable();
        }

        bool IMachListable<IMachMenuButtonDisplayable>.IsVisible()
        {
            return m_data.IsVisible();
        }
    }
}
