/*
 * Holds one showcase sponsor slot: SetData writes the goal text and logo into named children, and
 * SetActive toggles only the Container child, so the slot's own object stays active.
 */
using DORNEMEX;
using DORNEMEX.GameState;
using DORNEMEX.Types;
using DORNEMEX.Utility;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class VSRaceDayShowcaseSponsor : MonoBehaviour
{
    public void SetData(string _goal, Sprite _logo) {
        TextMeshProUGUI goal_tmpro = VSUtil.FindChildComponent<TextMeshProUGUI>(gameObject, "Goal");
        goal_tmpro.text = _goal;

        Image logo_image = VSUtil.FindChildComponent<Image>(gameObject, "SponsorLogo");
        logo_image.sprite = _logo;
    }

    public void SetActive(bool active) {
        GameObject container = VSUtil.FindChildComponent<Transform>(gameObject, "Container").gameObject;
        container.SetActive(active);
    }
}
