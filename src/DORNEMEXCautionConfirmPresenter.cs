/*
 * Fills in a caution confirmation dialog for one of ten situations, from restarting practice to
 * abandoning a multiplayer race. SetMode takes the DORNEMEXCautionConfirmView on the same
 * GameObject and gives it the title and message pair held in this component's inspector strings
 * for the chosen mode. It then enables or disables the view's back button.
 */
using DORNEMEX;
using UnityEngine;
using UnityEngine.UI;

public class DORNEMEXCautionConfirmPresenter : MonoBehaviour
{
    /// <summary>
    /// Each value selects one title/message field pair in SetMode, so adding a value needs a
    /// matching pair of fields and a case; without them it reaches the default assert.
    /// </summary>
    public enum Mode
    {
        PracticeRestart,
        QualifySimResults,
        QualifyDNFResults,
        QualifyAbandon,
        RaceRestart,
        RaceAbandon,
        LeaveTrack,
        RestartEvent,
        OvertimeLineFinish,
        AbandonMultiplayerRace
    }

    /// <summary>
    /// Inspector-set title and message text, one pair per Mode value, read only by SetMode.
    /// </summary>
    [SerializeField] private string m_practice_restart_title_str;
    [SerializeField] private string m_practice_restart_msg_str;

    [SerializeField] private string m_qualify_sim_results_title_str;
    [SerializeField] private string m_qualify_sim_results_msg_str;

    [SerializeField] private string m_qualify_sim_results_dnf_title_str;
    [SerializeField] private string m_qualify_sim_results_dnf_msg_str;

    [SerializeField] private string m_qualify_abandon_title_str;
    [SerializeField] private string m_qualify_abandon_msg_str;

    [SerializeField] private string m_race_restart_title_str;
    [SerializeField] private string m_race_restart_msg_str;

    [SerializeField] private string m_race_abandon_title_str;
    [SerializeField] private string m_race_abandon_msg_str;

    [SerializeField] private string m_leave_track_title_str;
    [SerializeField] private string m_leave_track_msg_str;

    [SerializeField] private string m_event_restart_title_str;
    [SerializeField] private string m_event_restart_msg_str;

    [SerializeField] private string m_race_overtime_line_finish_title_str;
    [SerializeField] private string m_race_overtime_line_finish_msg_str;

    /// <summary>
    /// This pair is named differently from the others but is used the same way: the first string is
    /// the title and the second is the message.
    /// </summary>
    [SerializeField] private string m_abandon_multiplayer_race_title;
    [SerializeField] private string m_abandon_multiplayer_race_str;

    /// <summary>
    /// Every mode sets a title, then a message, then the back button state.
    /// </summary>
    public void SetMode(Mode m)
    {
        // The view is looked up on each call rather than cached, so it must sit on the same
        // GameObject; if it is absent, the first view call fails with a null reference.
        DORNEMEXCautionConfirmView view = GetComponent<DORNEMEXCautionConfirmView>();

        switch(m)
        {
            case Mode.PracticeRestart:
                view.SetTitle(m_practice_restart_title_str);
                view.SetMsg(m_practice_restart_msg_str);

                view.EnableBackButton();
                break;
            case Mode.QualifySimResults:
                view.SetTitle(m_qualify_sim_results_title_str);
                view.SetMsg(m_qualify_sim_results_msg_str);

                view.EnableBackButton();
                break;
            case Mode.QualifyDNFResults:
                view.SetTitle(m_qualify_sim_results_dnf_title_str);
                view.SetMsg(m_qualify_sim_results_dnf_msg_str);

                view.EnableBackButton();
                break;
            case Mode.QualifyAbandon:
                view.SetTitle(m_qualify_abandon_title_str);
                view.SetMsg(m_qualify_abandon_msg_str);

                view.EnableBackButton();
                break;
            case Mode.RaceRestart:
                view.SetTitle(m_race_restart_title_str);
                view.SetMsg(m_race_restart_msg_str);

                view.EnableBackButton();
                break;
            case Mode.RaceAbandon:
                view.SetTitle(m_race_abandon_title_str);
                view.SetMsg(m_race_abandon_msg_str);

                view.EnableBackButton();
                break;
            case Mode.LeaveTrack:
                view.SetTitle(m_leave_track_title_str);
                view.SetMsg(m_leave_track_msg_str);

                view.EnableBackButton();
                break;
            case Mode.RestartEvent:
                view.SetTitle(m_event_restart_title_str);
                view.SetMsg(m_event_restart_msg_str);

                view.EnableBackButton();
                break;
            // This is the only mode that disables the back button. Every other case enables it
            // explicitly, so switching to another mode later restores it.
            case Mode.OvertimeLineFinish:
                view.SetTitle(m_race_overtime_line_finish_title_str);
                view.SetMsg(m_race_overtime_line_finish_msg_str);
                
                view.DisableBackButton();

                break;
            case Mode.AbandonMultiplayerRace:
                view.SetTitle(m_abandon_multiplayer_race_title);
                view.SetMsg(m_abandon_multiplayer_race_str);

                view.EnableBackButton();
                break;
            // Reached only by a Mode value with no case, such as one cast from an integer outside
            // the enum; the view then keeps whatever the previous call set.
            default:
                DORNEMEXDebug.Assert(false);
                break;
        }
    }
}
