/*
 * Shows the child named Root only while the global pause controller reports the game as paused,
 * checked every frame.
 */
using DORNEMEX;
using UnityEngine;

public class VSPlayButton : MonoBehaviour {
    private GameObject m_root;

    void Awake() {
        m_root = VSUtil.FindChildComponent<Transform>(this.gameObject, "Root").gameObject;
    }

    void Update() {
        m_root.SetActive(DORNEMEXPauseController.GetGlobal().IsPaused());
    }
}
