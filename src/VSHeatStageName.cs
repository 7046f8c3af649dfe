/*
 * Writes the pending heat stage's name, wrapped in the Inspector prefix and suffix, into a text
 * field on enable. It shows "Event Complete" once the pending index reaches the stage count, and
 * m_noHeatText when heats are inactive.
 */
using System.Text;
using UnityEngine;
using Overlay;
using TMPro;


using DORNEMEX;

public class VSHeatStageName : MonoBehaviour
{
    [SerializeField]
    string m_prefix;
    [SerializeField]
    string m_suffix;
    [SerializeField]
    string m_noHeatText;
    [SerializeField]
    TextMeshProUGUI m_text;

    StringBuilder m_sb;

    // Start is called before the first frame update
    void Start()
    {
        // Unity calls OnEnable before Start on the first activation, so OnEnable also creates the
        // builder when it is still null.
        m_sb = new StringBuilder(32);
    }

    void OnEnable()
    {
        if (m_text != null)
        {
            if (PhysDLL.HMHeatsAreActive())
            {
                if (m_sb == null)
                {
                    m_sb = new StringBuilder(32);
                }

                int stageIdx = PhysDLL.HMGetPendingStageIdx();
                int numStages = PhysDLL.HMGetStageCount();

                // The pending index equals the stage count once every stage has been run, and that
                // state is shown as complete.
                if (stageIdx < numStages)
                {
                    string stageName = HeatHelper.GetStageName(stageIdx);
                    m_sb.Length = 0;
                    m_sb.AppendFormat("{0}{1}{2}", m_prefix, stageName, m_suffix);
                    m_text.text = m_sb.ToString();
                }
                else
                {
                    m_sb.Length = 0;
                    m_sb.Append("Event Complete");
                    m_text.text = m_sb.ToString();
                }
            }
            else
            {
                m_text.text = m_noHeatText;
            }
        }
    }
}
