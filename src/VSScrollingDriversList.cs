/*
 * Builds a strip of every racing car's number and driver name and scrolls it left at 50 units per
 * second, jumping back by one text width to loop.
 */
using UnityEngine;
using TMPro;

public class VSScrollingDriversList : MonoBehaviour
{
    TextMeshProUGUI m_racers_names_text;
    TextMeshProUGUI m_racers_names_dupe_text;

    float m_starting_pos_x;

    // ------------------------------------------------------------------
    void Awake()
    {
        m_racers_names_text = VSUtil.FindChildComponent<TextMeshProUGUI>(gameObject, "RacersNamesText");
        m_racers_names_dupe_text = VSUtil.FindChildComponent<TextMeshProUGUI>(gameObject, "RacersNamesTextDupe");
    }

    // ------------------------------------------------------------------
    void OnEnable()
    {
        CarList cl = CarList.GetGlobal();

        string all_names = string.Empty;
        int cnt = cl.GetRacingCarCount();
        for (int ii = 0; ii < cnt; ++ii)
        {
            IPersona p = (cl[ii]).persona;
            // Each entry starts with eight spaces, so the last name is followed by the same gap
            // before the first name repeats.
            all_names += "        " + p.carNumberString + "  " + p.driverName;
        }

        m_racers_names_text.text = all_names;
        // Both texts get the same string, so when the duplicate sits one text width to the right
        // the jump in Update is not visible.
        m_racers_names_dupe_text.text = all_names;

        m_starting_pos_x = transform.localPosition.x;
    }

    // ------------------------------------------------------------------
    void Update()
    {
        Vector3 pos = transform.localPosition;
        float textwidth = m_racers_names_text.rectTransform.sizeDelta.x;
        pos.x -= Time.deltaTime * 50;
        // Once the strip is more than one text width left of its starting x, it moves right by
        // that width. Example: start 0 and width 1000 take x from -1000.5 to -0.5.
        if (pos.x < -textwidth + m_starting_pos_x)
            pos.x += textwidth;
        transform.localPosition = pos;
    }
}
