/*
 * Shows a reset-car prompt naming the help button and fades it out just before the start, driven
 * by the approximate time to green.
 */
using DORNEMEX;
using DORNEMEX.Input;
using UnityEngine;
using TMPro;

[RequireComponent(typeof(TextMeshProUGUI))]
public class VSResetCarPrompt : MonoBehaviour
{
    /// <summary>
    /// Optional; when unset the text shows but never fades.
    /// </summary>
    [SerializeField]
    private CanvasGroup m_canvas_group;

    private TextMeshProUGUI m_prompt_text;
    private float m_alpha;

    // ------------------------------------------------------------------
    void Start()
    {
        m_prompt_text = GetComponent<TextMeshProUGUI>();
        m_alpha = 1.0f;

        if (m_prompt_text != null)
        {
            m_prompt_text.text = string.Format("Press {0} to reset your car on the track", MachStyleSupplier.GetButtonTag(GameDigitalControlType.HELP));
        }
    }

    // ------------------------------------------------------------------
    void Update()
    {
        // show it right up till the end then quickly drop it 
        float ttg = JalvoTixMaster.GetGlobal().GetApproxTimeToGreen();

        if (ttg > 0.3f)
        {
            m_alpha = 1.0f;
        }
        else if (ttg > 0.0f)
        {
            // Linear fade over the last 0.3 s; 0.15 s to green gives alpha 0.5.
            m_alpha = Mathf.InverseLerp(0.0f, 0.3f, ttg);
        }
        else
        {
            m_alpha = 0.0f;
        }

        if (m_canvas_group != null)
        {
            // Writes alpha only when it has changed, so steady frames leave the canvas group
            // untouched.
            if (!Mathf.Approximately(m_canvas_group.alpha, m_alpha))
            {
                m_canvas_group.alpha = m_alpha;
            }
        }
    }
}
