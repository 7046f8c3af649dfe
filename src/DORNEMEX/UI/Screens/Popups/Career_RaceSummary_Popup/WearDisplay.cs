/*
 * Shows one car part's wear as a row with a logo, a status label, a bonus readout and three
 * stacked bars, then animates the loss after a race. Initialize must run first: it sizes the bars
 * from the current and max values and stores the start value, max and bar length that
 * UpdateDegradation reads. A current value of -1 or less instead gives the row a disabled look.
 * The max and original bars stay hidden until ShowHiddenObjects is called. UpdateDegradation then
 * shrinks only the return bar, so the original bar is left behind to show how much was lost.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DORNEMEX.Utility;
using DORNEMEX.Game;
using DORNEMEX.AudioSystem;

namespace DORNEMEX.UI.Screens.Popups.Career_RaceSummary_Popup
{
    #region Wear Display
    public class WearDisplay : MonoBehaviour
    {
        #region Inspector Fields
        [SerializeField]
        private Image m_icon;
        [SerializeField]
        private GameObject m_warning;
        [SerializeField]
        private TextMeshProUGUI m_department;
        [SerializeField]
        private TextMeshProUGUI m_status;
        [SerializeField]
        private CanvasGroup m_status_canvasgroup;
        [SerializeField]
        private TextMeshProUGUI m_current_performance;
        [SerializeField]
        private TextMeshProUGUI m_max_performance;
        [SerializeField]
        private RectTransform m_max_bar;
        [SerializeField]
        private RectTransform m_original_bar;
        [SerializeField]
        private RectTransform m_return_bar;
        #endregion

        #region Member Fields
        /// <summary>
        /// Pixels taken from the row width before bar lengths are computed; a 500-wide row gives a
        /// full bar of 390.
        /// </summary>
        private const float ICON_BUFFER = 110.0f;
        /// <summary>
        /// Seconds per unit of the delay passed to UpdateDegradation, so a delay of 3 waits 0.3
        /// seconds.
        /// </summary>
        private const float SLIDE_TIME = 0.1f;
        /// <summary>
        /// Full bar length in pixels for the max value; stays -1 unless Initialize takes the
        /// enabled branch.
        /// </summary>
        private float m_max_x_position = -1;

        /// <summary>
        /// Held as a float so that int/m_max_stat is a fractional division and not an integer one.
        /// </summary>
        private float m_max_stat = -1;
        /// <summary>
        /// Start value and bonus for UpdateDegradation's animation, kept from Initialize.
        /// </summary>
        private int m_original_stat = -1;
        private int m_original_bonus = -1;
        #endregion

        #region Public Methods
        public void Initialize(Sprite logo, string part_dept_name, int maxNumber, int currentNumber, CarPartConditionStatus startCondition, int originalBonus)
        {
            m_icon.sprite = logo;
            m_department.text = part_dept_name;

            // Any value of -1 or less takes the disabled branch below.
            if (currentNumber > -1)
            {
                var thresholdColor = CareerProgressUtil.GetPartConditionThresholdColor(startCondition);
                // Relies on enum order: CPCS_POOR and every status after it show the warning.
                m_warning.SetActive(startCondition >= CarPartConditionStatus.CPCS_POOR);


                m_max_stat = maxNumber;
                m_max_x_position = this.gameObject.GetComponent<RectTransform>().sizeDelta.x - ICON_BUFFER;
                var size = m_max_bar.sizeDelta;
                // max/max is 1, so the max bar always spans the full length.
                size.x = m_max_stat/m_max_stat*m_max_x_position;
                m_max_bar.sizeDelta = size;

                m_original_stat = currentNumber;
                // Bar width scales with the part's share of max: current 60 of max 100 over 390
                // pixels gives 234.
                var originalVal = m_original_stat/m_max_stat*m_max_x_position;
                size = m_original_bar.sizeDelta;
                size.x = originalVal;
                m_original_bar.sizeDelta = size;

                // The return bar starts the same width as the original bar; only the return bar
                // moves later.
                size = m_return_bar.sizeDelta;
                size.x = originalVal;
                m_return_bar.sizeDelta = size;

                m_return_bar.GetComponentInChildren<Image>().color = thresholdColor;

                m_status.text = CareerProgressUtil.GetPartConditionThresholdName(startCondition);
                m_status.color = thresholdColor;

		        m_original_bonus = originalBonus;
                // Both readouts start at the original bonus, e.g. "+12" and " / 12".
                m_max_performance.text = " / " + originalBonus;
                m_current_performance.text = "+" + originalBonus;
                m_current_performance.color = thresholdColor;

		        m_max_bar.gameObject.SetActive(false);
                m_original_bar.gameObject.SetActive(false);
            }
            else
            {
		        // Disabled rows copy the max bar's size to the other two bars, so all three are
		        // the same length and greyed out.
		        var size = m_max_bar.sizeDelta;
		        m_original_bar.sizeDelta = size;
                m_return_bar.sizeDelta = size;

                m_icon.color = MachStyleSupplier.iconDisabledColor;
                m_warning.SetActive(false);
                m_original_bar.GetComponentInChildren<Image>().color = MachStyleSupplier.fillbarBackColorDisabled;
                m_return_bar.GetComponentInChildren<Image>().color = MachStyleSupplier.fillbarBackColorDisabled;
                m_max_bar.GetComponentInChildren<Image>().color = MachStyleSupplier.fillbarBackColorDisabled;
                m_department.color = MachStyleSupplier.menuDisabledTextColor;

                m_status.color = MachStyleSupplier.menuDisabledTextColor;
                m_status.text = "None";

                m_current_performance.color = MachStyleSupplier.menuDisabledTextColor;
                m_current_performance.text = "--";
                m_max_performance.color = MachStyleSupplier.menuDisabledTextColor;
                m_max_performance.text = " / --";
            }
        }
        public void ShowHiddenObjects()
        {
            m_max_bar.gameObject.SetActive(true);
            m_original_bar.gameObject.SetActive(true);
        }
        /// <summary>
        /// Coroutine; it waits delay*SLIDE_TIME seconds, then animates only when return_value is
        /// below the stored start.
        /// </summary>
        public IEnumerator UpdateDegradation(int delay, int return_value, CarPartConditionStatus return_status, int return_bonus)
        {
            var start = m_original_stat;
            // Same pixel formula as Initialize, so the animation starts exactly where the return
            // bar was drawn.
            var start_pos = m_original_stat/m_max_stat*m_max_x_position;
            var start_bonus = m_original_bonus;

            var end = return_value;
            var end_pos = return_value/m_max_stat*m_max_x_position;
            var end_bonus = return_bonus;

            var temp_vector = m_return_bar.sizeDelta;

            // A count sound plays each time the animated value falls below this threshold, and
            // then the threshold drops by one. For 60 to 55, ticks fire below 59, 58, 57 and 56.
            // At most one tick plays per loop pass.
            var sound_trigger_value = start - 1;
            var temp_bar_image = m_return_bar.GetComponentInChildren<Image>();
            var start_color = temp_bar_image.color;
            var end_color = CareerProgressUtil.GetPartConditionThresholdColor(return_status);


            yield return new WaitForSeconds(delay*SLIDE_TIME);
            var return_text = CareerProgressUtil.GetPartConditionThresholdName(return_status);

            // Equal or higher values skip the animation and leave the bar and text as they are.
            if (start > end)
            {
                var time_counter = 0.0f;
                while (time_counter < 1.5f)
                {
                    yield return new WaitForSeconds(0.015f);
                    // Time advances by the frame's deltaTime, not by the 0.015 wait. The last pass
                    // reaches 1.5 or more, and SmoothStep clamps, so the values end exactly on the
                    // targets.
                    time_counter += Time.deltaTime;

                    //get % through the bar
                    var time_step_value = DORNEMEXMath.Map(0.0f, 1.5f, 0.0f, 1.0f, time_counter);
                    // Nesting SmoothStep makes the ease stronger at both ends but keeps the
                    // midpoint: a value of 0.5 stays 0.5.
                    var step_amount = Mathf.SmoothStep(0.0f, 1.0f, Mathf.SmoothStep(0.0f, 1.0f, time_step_value));

                    var current_value = Mathf.Lerp(start, end, step_amount);
                    var current_bonus = Mathf.Lerp(start_bonus, end_bonus, step_amount);

                    temp_vector.x = Mathf.Lerp(start_pos, end_pos, step_amount);
                    m_return_bar.sizeDelta = temp_vector;

                    var current_color = Color.Lerp(start_color, end_color, step_amount);
                    temp_bar_image.color = current_color;
                    m_current_performance.color = current_color;
                    m_current_performance.text = "+" + Mathf.RoundToInt(current_bonus);

                    // Alpha goes 1 to 0 at halfway and back to 1, e.g. 0.5 at step 0.25. The label
                    // swaps while it is invisible.
                    m_status_canvasgroup.alpha = Mathf.Abs(1 - (2*step_amount));
                    if (step_amount > 0.5f)
                    {
                        m_status.text = return_text;
                        m_status.color = end_color;
                    }

                    if((current_value > end) && (current_value < sound_trigger_value))
                    {
                        DORNEMEXAudio.PlayUISound(UISound.Count);
                        --sound_trigger_value;
                    }
                }
            }

            // Runs whether or not the animation played.
            m_warning.SetActive(return_status >= CarPartConditionStatus.CPCS_POOR);
        }
        #endregion
    }
    #endregion
}
