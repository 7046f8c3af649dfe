/*
 * Animates a selectable UI button by easing it between a resting and a highlighted look, and plays
 * a short press "bloop" squash when it is interacted with. Callers run Init once, then drive it
 * through SetSelected and OnInteracted, while Update advances a timer every frame. That timer is
 * m_bloop_zoom_amt during a press, or otherwise m_last_known_zoom_amt, which rises when selected
 * and falls when not. Each step feeds an eased 0..1 amount into set_selected_style. That method
 * fades the background, recolours the labels, scales, tilts and reorders the button among its
 * siblings. Separately, SetSelected changes the playback speed of any scaler Animators.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DORNEMEX;
using DORNEMEX.UI.Elements;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class OverlapingButtonAnimationSystem : AMachVisual
    {
        /// <summary>
        /// TILE uses the tile title colours and BUTTON uses the menu colours when
        /// set_selected_style blends the label colour.
        /// </summary>
        public enum ButtonStyle
        {
            TILE,
            BUTTON
        }

        [SerializeField]
        private ButtonStyle m_button_style;

        [SerializeField]
        private TextMeshProUGUI m_label_text;

        [SerializeField]
        private TextMeshProUGUI m_sublabel_text;

        /// <summary>
        /// When false, the labels block stays at its original position instead of sliding up as
        /// selection grows.
        /// </summary>
        [SerializeField]
        private bool m_has_sublabel;

        [SerializeField]
        private CanvasGroup m_sublabel_canvas_group;

        [SerializeField]
        private RectTransform m_labels_rect;

        [SerializeField]
        private Image m_selected_background;

        [SerializeField]
        private CanvasGroup m_selected_canvas_group;

        /// <summary>
        /// Shown only while the button is drawn on top, meaning the eased amount is above 0.5.
        /// </summary>
        [SerializeField]
        private GameObject m_shadow;
        
        [SerializeField]
        private float m_offset_x_of_shine;
        
        /// <summary>
        /// set_anim_speed and SetSelected skip null or inactive entries here, but the array itself
        /// must be assigned.
        /// </summary>
        [SerializeField]
        private Animator[] m_button_scaler_anims;

        /// <summary>
        /// If set, this transform is moved in the sibling order instead of the button's own.
        /// </summary>
        [SerializeField]
        private RectTransform m_hierachy_transform_override;

        /// <summary>
        /// When true, the X scale grows by a fixed 20 units of width and the Y/Z scale by 20 units
        /// of height. Otherwise all three axes use the height-based factor.
        /// </summary>
        [SerializeField]
        private bool m_scale_based_on_x_seperate;

        /// <summary>
        /// Children given an X counter-scale, so their net scale is uniform at the height-based
        /// factor. Each entry must be assigned while the separate-X option is on.
        /// </summary>
        [SerializeField]
        private RectTransform[] m_rects_that_scale_ignoring_seperate_x;


        /// <summary>
        /// Children given a Y counter-scale, so their net scale is uniform at the width-based
        /// factor.
        /// </summary>
        [SerializeField]
        private RectTransform[] m_rects_that_retain_scale_ignoring_seperate_x;

        /// <summary>
        /// Target selection state. Update eases toward it rather than jumping.
        /// </summary>
        private bool m_is_selected;
        /// <summary>
        /// True while a press bloop is running. It takes priority in Update over the selection
        /// easing.
        /// </summary>
        private bool m_is_interacting;

        /// <summary>
        /// Bloop progress from 0 to 1, advanced over ZOOM_BUTTON_TIME_BLOOP seconds.
        /// </summary>
        private float m_bloop_zoom_amt;
        /// <summary>
        /// Raw, uneased selection progress in 0..1. SmoothStep turns it into the amount actually
        /// shown.
        /// </summary>
        private float m_last_known_zoom_amt;
        /// <summary>
        /// The eased amount most recently passed to set_selected_style, returned by GetZoomAmt.
        /// </summary>
        private float m_visual_zoom_amt;
        private RectTransform m_rect_trans;
        /// <summary>
        /// Extra scale per unit of amount, computed in Init from the rect size.
        /// </summary>
        private float m_amt_to_grow;
        private float m_amt_to_grow_special_x;
        /// <summary>
        /// Either +2 or -2 degrees, picked at random in Init. Full selection tilts the button by
        /// this much.
        /// </summary>
        private float m_amt_to_rotate;

        /// <summary>
        /// Exactly one of these two flags is set after the first set_selected_style call. They make
        /// the sibling reorder and shadow toggle happen once per crossing of 0.5 instead of every
        /// frame.
        /// </summary>
        private bool m_is_drawing_last;
        private bool m_is_drawing_first;

        /// <summary>
        /// Hash of the Animator float parameter that set_anim_speed writes.
        /// </summary>
        private int ButtonZoomSpeed = Animator.StringToHash("PlaybackSpeed");
        private Vector2 m_labels_orig_pos = Vector2.zero;
        private Vector2 m_labels_end_pos = Vector2.zero;

        private const float ZOOM_BUTTON_TIME_BLOOP = 0.135f;
        private const float ZOOM_BUTTON_TIME_UP = 0.08f;
        private const float ZOOM_BUTTON_TIME_DOWN = 0.2f;
        /// <summary>
        /// Animator speeds: selecting plays forward at normal speed, and deselecting plays backward
        /// three times faster.
        /// </summary>
        private const float ZOOM_UP_SPEED = 1.0f;
        private const float ZOOM_DOWN_SPEED = -3.0f;
        private const float DESELECTED_ALPHA = 0.95f;
        private const float SELECTED_ALPHA = 1.0f;



        /// <summary>
        /// Sets the speed parameter on each active scaler Animator. It then restarts layer 0 at the
        /// current normalised time, clamped to 0.01..0.99. Replaying from inside that range keeps
        /// the state off its exact ends when the direction flips; for example, a finished state at
        /// time 1.0 resumes from 0.99.
        /// </summary>
        void set_anim_speed(float speed)
        {
            for (int i = 0; i < m_button_scaler_anims.Length; ++i)
            {
                if (m_button_scaler_anims[i] != null && m_button_scaler_anims[i].isActiveAndEnabled)
                {
                    float anim_time = m_button_scaler_anims[i].GetCurrentAnimatorStateInfo(0).normalizedTime;
                    m_button_scaler_anims[i].SetFloat(ButtonZoomSpeed, speed);
                    if(anim_time <= 0.01f)
                    {
                        anim_time = 0.01f;
                    }
                    if(anim_time >= 0.99f)
                    {
                        anim_time = 0.99f;
                    }
                    if (m_button_scaler_anims[i].isActiveAndEnabled)
                    {
                        m_button_scaler_anims[i].Play(0, 0, anim_time);
                    }
                }
            }
        }

        /// <summary>
        /// Applies one eased amount, 0 for rest and 1 for fully selected, to every visual. The
        /// background alpha, the canvas group alpha and the label colour blend follow the amount
        /// linearly, while the sublabel fades with an extra SmoothStep. With is_init true, the
        /// flags and shadow are set but the sibling order is left unchanged.
        /// </summary>
        void set_selected_style(float amount, bool is_init)
        {
            m_visual_zoom_amt = amount;

            if (m_selected_background != null)
            {
                Color background_color = m_selected_background.color;
                background_color.a = amount;
                m_selected_background.color = background_color;
            }

            if(m_selected_canvas_group != null)
            {
                m_selected_canvas_group.alpha = amount;
            }

            if (m_label_text != null)
            {
                if(m_button_style == ButtonStyle.TILE)
                {
                    m_label_text.color = Color.Lerp(MachStyleSupplier.tileTitleTextColor, MachStyleSupplier.tileTitleSelectedTextColor, amount);
                }
                else
                {
                    m_label_text.color = Color.Lerp(MachStyleSupplier.menuTextColor, MachStyleSupplier.menuSelectedTextColor, amount);
                }
            }

            // The sublabel always takes the selected tile colour and relies on its canvas group
            // fade for visibility.
            if(m_sublabel_text != null)
            {
                m_sublabel_text.color = MachStyleSupplier.tileTitleSelectedTextColor;
            }

            scale_button_amount(amount);
            rotate_button_amount(amount);


            if (m_sublabel_canvas_group != null)
            {
                m_sublabel_canvas_group.alpha = Mathf.SmoothStep(0.0f, 1.0f, amount);
            }

            // The labels block is only moved when a sublabel text exists. It then slides from its
            // origin toward 40 units up as amount goes from 0 to 1.
            if(m_labels_rect != null && m_sublabel_text != null)
            {
                m_labels_rect.anchoredPosition = m_has_sublabel ? Vector2.Lerp(m_labels_orig_pos, m_labels_end_pos, amount) : m_labels_orig_pos;
            }

            // Crossing above 0.5 brings the button to the front so the enlarged button overlaps
            // its neighbours. At exactly 0.5 neither branch runs and the previous ordering stays.
            if (amount > 0.5f && m_is_drawing_last == false)
            {
                m_is_drawing_last = true;
                m_is_drawing_first = false;

                if (!is_init)
                {
                    if(m_hierachy_transform_override != null)
                    {
                        m_hierachy_transform_override.SetAsLastSibling();
                    }
                    else
                    {
                        transform.SetAsLastSibling();
                    }
                }

                if(m_shadow != null)
                {
                    m_shadow.SetActive(true);
                }
            }

            // Crossing below 0.5 sends the button behind its siblings and hides the shadow.
            if (amount < 0.5f && m_is_drawing_first == false)
            {
                m_is_drawing_last = false;
                m_is_drawing_first = true;

                if (!is_init)
                {
                    if (m_hierachy_transform_override != null)
                    {
                        m_hierachy_transform_override.SetAsFirstSibling();
                    }
                    else
                    {
                        transform.SetAsFirstSibling();
                    }
                }

                if (m_shadow != null)
                {
                    m_shadow.SetActive(false);
                }
            }


        }

        /// <summary>
        /// Scales by 1 + grow * amount. For a rect 100 high and 200 wide, grow is 0.2 and the X
        /// factor is 0.1, so full selection gives 1.2. With separate X, the result is (1.1, 1.2,
        /// 1.2); the first child group then gets X 1.2/1.1 and the second gets Y 1.1/1.2, which
        /// brings each child back to a uniform scale.
        /// </summary>
        void scale_button_amount(float amount)
        {
            if(m_rect_trans != null)
            {
                float amt_to_scale = 1.0f + (m_amt_to_grow * amount);
                float special_amt_to_scale = 1.0f + (m_amt_to_grow_special_x * amount);
                m_rect_trans.localScale = new Vector3(m_scale_based_on_x_seperate ? special_amt_to_scale : amt_to_scale, amt_to_scale, amt_to_scale);

                if(m_scale_based_on_x_seperate)
                {
                    for (int i = 0; i < m_rects_that_scale_ignoring_seperate_x.Length; ++i)
                    {
                        m_rects_that_scale_ignoring_seperate_x[i].localScale = new Vector3(amt_to_scale/special_amt_to_scale, 1.0f, 1.0f);
                    }

                    for (int i = 0; i < m_rects_that_retain_scale_ignoring_seperate_x.Length; ++i)
                    {
                        m_rects_that_retain_scale_ignoring_seperate_x[i].localScale = new Vector3(1.0f, special_amt_to_scale / amt_to_scale, 1.0f);
                    }
                }

            }
        }


        /// <summary>
        /// Tilts about Z in proportion to the amount, up to m_amt_to_rotate degrees, so a full
        /// selection gives ±2 degrees.
        /// </summary>
        void rotate_button_amount(float amount)
        {
            if (m_rect_trans != null)
            {
                float amt_to_rotate = amount * m_amt_to_rotate;

                m_rect_trans.localRotation = Quaternion.Euler(0.0f, 0.0f, amt_to_rotate);
            }
        }

        public bool GetSelected()
        {
            return m_is_selected;
        }

        /// <summary>
        /// The visual ease is left to Update. Instant only affects the scaler Animators, jumping
        /// them to the end when selected or the start when not, while the eased timer still ramps
        /// over time.
        /// </summary>
        public void SetSelected(bool is_selected, bool instant)
        {
            m_is_selected = is_selected;
            set_anim_speed(is_selected ? ZOOM_UP_SPEED : ZOOM_DOWN_SPEED);

            if (instant)
            {
                for (int i = 0; i < m_button_scaler_anims.Length; ++i)
                {
                    if (m_button_scaler_anims[i] != null && m_button_scaler_anims[i].isActiveAndEnabled)
                    {
                        bool start = is_selected;
                        m_button_scaler_anims[i].Play(0, 0, start ? 1.0f : 0.0f);
                    }
                }
            }

        }

        /// <summary>
        /// Starts the bloop that Update plays. The coroutine then waits
        /// MachStyleSupplier.bloopTime, so a caller that yields on it is held that long. The
        /// bloop's own length is fixed by ZOOM_BUTTON_TIME_BLOOP.
        /// </summary>
        public IEnumerator OnInteracted()
        {
            m_is_interacting = true;

            m_bloop_zoom_amt = 0.0f;

            yield return new WaitForSeconds(MachStyleSupplier.bloopTime);
        }

        public float GetZoomAmt()
        {
            return m_visual_zoom_amt;
        }

        /// <summary>
        /// Only clears the raw timer, without applying any style. If the button is selected, the
        /// next Update ramps up again from 0. If it is not, Update's &gt; 0 check fails and the
        /// last applied look stays on screen.
        /// </summary>
        public void ResetZoom()
        {
            m_last_known_zoom_amt = 0.0f;
        }

        /// <summary>
        /// Must run before Update is relied on, since m_rect_trans is only fetched here. A zero
        /// height or width in sizeDelta makes the grow factor divide by zero. The labels origin is
        /// forced to (0,0) with the end 40 units above it. The style is then applied at amount 0
        /// without reordering siblings.
        /// </summary>
        public void Init()
        {
            m_rect_trans = GetComponent<RectTransform>();
            m_amt_to_grow = (m_rect_trans.sizeDelta.y + 20.0f) / m_rect_trans.sizeDelta.y - 1.0f;
            m_amt_to_grow_special_x = (m_rect_trans.sizeDelta.x + 20.0f) / m_rect_trans.sizeDelta.x - 1.0f;

            const float max_amt_to_rotate = 2.0f;

            m_amt_to_rotate = Random.Range(0.0f, 1.0f) > 0.5f ? max_amt_to_rotate : -max_amt_to_rotate;

            if (m_labels_rect != null)
            {
                m_labels_rect.anchoredPosition = new Vector2(0.0f, 0.0f);
                m_labels_orig_pos = new Vector2(0.0f, 0.0f);
                m_labels_end_pos = m_labels_orig_pos + new Vector2(0.0f, 40.0f);
            }

            m_is_interacting = false;
            m_bloop_zoom_amt = 0.0f;
            set_selected_style(0.0f, true);
        }
        
        void Update()
        {
            if (m_is_interacting)
            {
                // A full bloop takes 0.135 s. On completion the scale is set to fully grown, and
                // the selection colours and tilt are left untouched.
                m_bloop_zoom_amt += Time.deltaTime / (ZOOM_BUTTON_TIME_BLOOP);

                if (m_bloop_zoom_amt >= 1.0f)
                {
                    m_bloop_zoom_amt = 1.0f;
                    m_is_interacting = false;
                    scale_button_amount(1.0f);
                }
                else
                {
                    // Reuses the 0.2 deselect time as a fraction of the bloop. For the first 20%
                    // the scale amount eases from 0.8 down to 0.5, then back up to 1.0. For
                    // example, at progress 0.6 it eases over (0.6-0.2)/0.8 = 0.5, which gives
                    // 0.75.
                    float anim_button_time_ratio = ZOOM_BUTTON_TIME_DOWN;
                    float scale_amt = 1.0f;

                    if(m_bloop_zoom_amt < anim_button_time_ratio)
                    {
                        scale_amt = Mathf.SmoothStep(0.8f, 0.5f, m_bloop_zoom_amt / (anim_button_time_ratio));
                    }
                    else
                    {
                        scale_amt = Mathf.SmoothStep(0.5f, 1.0f, (m_bloop_zoom_amt - anim_button_time_ratio) / (1.0f - anim_button_time_ratio));
                    }

                    scale_button_amount(scale_amt);
                }
            }
            else if (m_is_selected == true)
            {
                // Rising at 1/0.08 per second, a full select takes 0.08 s. The clamp keeps it at
                // 1, after which no further style calls are made.
                if(m_last_known_zoom_amt < 1.0f)
                {
                    m_last_known_zoom_amt += Time.deltaTime / (ZOOM_BUTTON_TIME_UP);
                    if(m_last_known_zoom_amt > 1.0f)
                    {
                        m_last_known_zoom_amt = 1.0f;
                    }

                    float amt = Mathf.SmoothStep(0.0f, 1.0f, m_last_known_zoom_amt);
                    set_selected_style(amt, false);
                }
            }
            else
            {
                // Falling at 1/0.2 per second, a full deselect takes 0.2 s and stops at 0.
                if (m_last_known_zoom_amt > 0.0f)
                {
                    m_last_known_zoom_amt -= Time.deltaTime / (ZOOM_BUTTON_TIME_DOWN);
                    if (m_last_known_zoom_amt < 0.0f)
                    {
                        m_last_known_zoom_amt = 0.0f;
                    }

                    float amt = Mathf.SmoothStep(0.0f, 1.0f, m_last_known_zoom_amt);
                    set_selected_style(amt, false);
                }
            }
        }
    }
}
