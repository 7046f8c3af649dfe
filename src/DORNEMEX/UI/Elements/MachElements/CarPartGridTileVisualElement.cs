/*
 * Shows one car part as a grid tile. Each frame, Update copies the part display data from m_data
 * into the name, rank stars, icons, stat bars and cost or discount box. It then calls do_update,
 * which blends the tile colors by the zoom amount the overlapping button animation system reports.
 * Selection changes arrive through the IMachListable callbacks, which pass the selected flag to
 * that animation system and rebuild the stat value texts. Only a selected tile gets a colored
 * difference in front of each value. With no data, the tile shows blank text, empty sprites and a
 * zero cost.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using System.Collections;
using DORNEMEX.Utility;

namespace DORNEMEX.UI.Elements.MachElements {
    public class CarPartGridTileVisualElement : AMachVisual, IMachListable<IMachMenuButtonDisplayable>, IMGIAnimatable {
        [SerializeField] private Image m_label_background;
        [SerializeField] private TextMeshProUGUI m_label_text;
        [SerializeField] private Image[] m_rank_stars;
        [SerializeField] private Image m_stat_background ;
        [SerializeField] private Image m_part_logo;
        [SerializeField] private Image m_brand_logo;
        [SerializeField] private StatPairWithBar m_performance_stat;
        [SerializeField] private StatPairWithBar m_durability_stat;
        [SerializeField] private Image m_cost_back;
        [SerializeField] private TextMeshProUGUI m_cost_text;
        [SerializeField] private GameObject m_discount_box;
        [SerializeField] private GameObject m_discount_icon;
        [SerializeField] private TextMeshProUGUI m_sponsor_discount_label;
        [SerializeField] private TextMeshProUGUI m_sponsor_discount;
        [SerializeField] private OverlapingButtonAnimationSystem m_overlaping_button_anim_sys;

        /// <summary>
        /// Only SetData assigns this, so it stays null until then. Update and update_stat_values
        /// check for null, but the interface members read it directly, so SetData has to run before
        /// any of them.
        /// </summary>
        private IMachMenuButtonDisplayable m_data = null;

        const string PERFORMANCE_TITLE = "Performance";
        const string DURABILITY_TITLE = "Durability";
        
        /// <summary>
        /// The instant flag goes straight to the animation system, and the stat texts are rebuilt
        /// without the difference prefixes.
        /// </summary>
        private void set_state_to_regular(bool instant) {
            m_overlaping_button_anim_sys.SetSelected(false, instant);
            update_stat_values(false);
        }

        private void set_state_to_selected(bool instant) {
            m_overlaping_button_anim_sys.SetSelected(true, instant);
            update_stat_values(true);
        }

        /// <summary>
        /// A disabled tile uses the same look as a regular one.
        /// </summary>
        private void set_state_to_disabled(bool instant) {
            set_state_to_regular(instant);
        }

        /// <summary>
        /// When selected, each value gets a prefix with its difference from GetInt2 or GetInt3:
        /// improvement color if positive, warning color if negative, no prefix if equal. Example:
        /// performanceSkillMax 7 against GetInt2 5 gives diff 2, shown in the improvement color
        /// before 7. Durability 6 against GetInt3 8 compares 60 with 80, giving diff -20, shown in
        /// the warning color with a percent sign before 60%.
        /// </summary>
        private void update_stat_values(bool selected) {
            if (m_data != null) {
                int skillTarget = m_data.GetCarPartDisplay().performanceSkillMax;
                // Durability is scaled by ten and shown as a percent, so a durability of 6 reads
                // 60%.
                int durTarget = m_data.GetCarPartDisplay().durability * 10;
                string perf_txt = string.Empty;
                string dura_txt = string.Empty;

                if (selected) {
                    int diff = skillTarget - m_data.GetInt2();
                    if (diff!=0) {
                        Color posorneg = diff > 0 ? MachStyleSupplier.tileImprovementTextColor : MachStyleSupplier.tileWarningTextColor;
                        // ToHtmlStringRGB returns hex digits without a '#', so it is added here to
                        // form a TextMeshPro color tag. The trailing space separates the prefix
                        // from the value.
                        string perfbump = "<color=#" + UnityEngine.ColorUtility.ToHtmlStringRGB(posorneg) + ">(" + StringUtil.MakeSignedString(diff) + ")</color> ";
                        perf_txt += perfbump;
                    }

                    diff = durTarget - m_data.GetInt3()*10;
                    if (diff != 0) {
                        Color posorneg = diff > 0 ? MachStyleSupplier.tileImprovementTextColor : MachStyleSupplier.tileWarningTextColor;
                        string durabump = "<color=#" + UnityEngine.ColorUtility.ToHtmlStringRGB(posorneg) + ">(" + StringUtil.MakeSignedString(diff) + "%)</color> ";
                        dura_txt += durabump;
                    }
                    
                }

                // Zero or negative values show "--", and durability then gets no percent sign.
                perf_txt += skillTarget <= 0 ? "--" :  skillTarget.ToString();
                dura_txt += durTarget <= 0 ? "--" : durTarget.ToString() + "%";
                m_performance_stat.UpdateValueText(perf_txt);
                m_durability_stat.UpdateValueText(dura_txt);
            }
        }

        /// <summary>
        /// Color.Lerp and Mathf.Lerp clamp the zoom to 0..1. At 0 the tile uses the plain colors,
        /// at 1 the selected colors, and values outside that range are held at the ends. Both stat
        /// bars share the logo fill color and the stat background color.
        /// </summary>
        private void do_update() {
            float zoom = m_overlaping_button_anim_sys.GetZoomAmt();
            m_label_background.color = Color.Lerp(MachStyleSupplier.tileAltBackgroundColor, MachStyleSupplier.tileBackgroundSelectedColor, zoom);
            m_label_text.color = Color.Lerp(MachStyleSupplier.tileTextColor, MachStyleSupplier.tileSelectedTextColor, zoom);

            Color partlogo = Color.Lerp(MachStyleSupplier.fillbarFillColor, MachStyleSupplier.fillbarFillColorSelected, zoom);
            Color statbackground = Color.Lerp(MachStyleSupplier.tileBackgroundColor, MachStyleSupplier.tileAltBackgroundSelectedColor, zoom);
            m_part_logo.color = partlogo;
            m_stat_background.color = statbackground;
            m_performance_stat.SetColors(partlogo, MachStyleSupplier.fillbarBackColor, statbackground);
            m_durability_stat.SetColors(partlogo, MachStyleSupplier.fillbarBackColor, statbackground);
            // Each star object needs a CanvasGroup component, because the alpha is set on whatever
            // GetComponent returns.
            Array.ForEach(m_rank_stars, (Image s) => {
                s.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(0.1f, 1f, zoom);
            });
            
        }

        #region IMachListable<IMachMenuButtonDisplayable>
        /// <summary>
        /// An enabled tile keeps the selection the animation system already holds. A selected tile
        /// is shown again with animation; otherwise the regular state is applied instantly.
        /// Disabled data goes instantly to the regular look. Visibility comes last, from the data.
        /// </summary>
        public void SetData(IMachMenuButtonDisplayable data) {
            m_data = data;
            if(m_data.IsEnabled()) {
                if(m_overlaping_button_anim_sys.GetSelected()) {
                    set_state_to_selected(false);
                } else {
                    set_state_to_regular(true);
                }
            } else {
                set_state_to_disabled(true);
            }

            gameObject.SetActive(m_data.IsVisible());
        }
        
        void IMachListable<IMachMenuButtonDisplayable>.OnSelected() {
            set_state_to_selected(false);
        }
        /// <summary>
        /// This is an explicit interface member. Callers going through IMachListable get this empty
        /// coroutine, while the public OnInteracted below waits on the animation system.
        /// </summary>
        IEnumerator IMachListable<IMachMenuButtonDisplayable>.OnInteracted() {
            yield break;
        }
        void IMachListable<IMachMenuButtonDisplayable>.OnDeselected() {
            if(m_data.IsEnabled()) {
                set_state_to_regular(false);
            } else {
                set_state_to_disabled(false);
            }
        }

        bool IMachListable<IMachMenuButtonDisplayable>.IsEnabled() {
            return m_data.IsEnabled();
        }

        bool IMachListable<IMachMenuButtonDisplayable>.IsSelectable() {
            return m_data.IsSelectable();
        }

        bool IMachListable<IMachMenuButtonDisplayable>.IsVisible() {
            return m_data.IsVisible();
        }
#endregion
    
        /// <summary>
        /// Applies the regular look instantly before initializing the animation system. With no
        /// data yet, the stat text update does nothing.
        /// </summary>
        public void Init() {
            set_state_to_regular(true);
            m_overlaping_button_anim_sys.Init();
        }

        public System.Collections.IEnumerator OnInteracted() {
            yield return m_overlaping_button_anim_sys.OnInteracted();
        }

        /// <summary>
        /// Because this runs every frame, changes in the data object appear without another
        /// SetData. Star i is shown only when i is below the rank, so rank 3 with five stars shows
        /// the first three.
        /// </summary>
        private void Update() {
            if (m_data != null) {
                // set all properties
                GameState.CarPartDisplay displayPart = m_data.GetCarPartDisplay();
                m_label_text.text = displayPart.name;
                for(int i=0;i<m_rank_stars.Length;i++){
                    m_rank_stars[i].gameObject.SetActive(i<displayPart.rank);
                }
                m_part_logo.sprite = displayPart.icon;
                m_brand_logo.sprite = displayPart.brandLogo;
                m_brand_logo.gameObject.SetActive(true);
                m_performance_stat.SetData(PERFORMANCE_TITLE, displayPart.performanceSkillMax);
                m_durability_stat.SetData(DURABILITY_TITLE, displayPart.durability);
                // A positive GetInt is shown as a cash price, with GetBool choosing the normal or
                // warning colors. Zero or less shows "OWNED" and hides the discount.
                if (m_data.GetInt()>0) {
                    m_cost_text.text = StringUtil.MakeCashString(m_data.GetInt());
                    m_cost_back.color = m_data.GetBool() ? MachStyleSupplier.subtileBackgroundColor : MachStyleSupplier.warningBackgroundColor;
                    m_cost_text.color = m_data.GetBool() ? MachStyleSupplier.subtileTextColor : MachStyleSupplier.subtileAltTextColor;

                    // The discount box and icon appear only for a positive GetInt4. Both discount
                    // texts are written either way, using GetFloatValue as the percent and GetInt4
                    // as the cash amount.
                    bool isOnSale = m_data.GetInt4() > 0;
                    m_discount_box.SetActive(isOnSale);
                    m_discount_icon.SetActive(isOnSale);
                    m_sponsor_discount_label.text = string.Format("{0}% Sponsor Discount", m_data.GetFloatValue());
                    m_sponsor_discount.text = string.Format("-{0}", StringUtil.MakeCashString(m_data.GetInt4()));
                } else {
                    m_cost_text.text = "OWNED";
                    m_cost_back.color = MachStyleSupplier.subtileAltBackgroundColor;
                    m_cost_text.color = MachStyleSupplier.subtileAltTextColor;
                    m_discount_box.SetActive(false);
                    m_discount_icon.SetActive(false);
                }


                // Color blending runs only when data is present.
                do_update();
            } else {
                m_label_text.text = string.Empty;
                m_part_logo.sprite = null;
                m_brand_logo.sprite = null;
                m_performance_stat.SetData(PERFORMANCE_TITLE, 0);
                m_durability_stat.SetData(DURABILITY_TITLE, 0);
                m_discount_box.SetActive(false);
                m_discount_icon.SetActive(false);
                m_cost_text.text = StringUtil.MakeCashString(0);
                m_cost_back.color = MachStyleSupplier.subtileBackgroundColor;
                m_cost_text.color = MachStyleSupplier.subtileTextColor;
            }
        }
    }
}
