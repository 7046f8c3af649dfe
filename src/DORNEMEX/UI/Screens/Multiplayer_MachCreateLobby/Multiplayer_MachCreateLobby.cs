/*
 * Shows the create-lobby options as a vertical list, with a title and a race settings line, and
 * answers the handler's messages by name. The handler sends the rows, chooses which row is
 * selected, and marks the rows it fixes. It reads each choice back through a Get request that
 * looks up the row by its id. Left and right are registered as actions, so the handler can wait
 * for them before it reads values.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

using DORNEMEX.UI.ElementControllers.MachElementControllers;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.MachUI;

namespace DORNEMEX.UI.Screens.Multiplayer_MachCreateLobby
{
    /// <summary>
    /// The choices of a new lobby, one row each (series, track set, track, players, voice chat),
    /// and a line telling its race settings.
    /// </summary>
    public class Multiplayer_MachCreateLobby : AMachScreen
    {
        /// <summary>
        /// These ids key both the rows and the Get requests; the handler builds its rows under the
        /// same ids.
        /// </summary>
        public const string SERIES_ID = "Series";
        public const string EVENT_SET_ID = "Track Set";
        public const string EVENT_ID = "Track";
        public const string MAX_USERS_ID = "Players";
        public const string VOICE_CHAT_ID = "Voice Chat";

        [SerializeField]
        private TextMeshProUGUI m_title_text;
        [SerializeField]
        private MachBasicVerticalListController m_options;
        [SerializeField]
        private TextMeshProUGUI m_race_settings_text;

        protected override void mach_init()
        {
            m_msg_handler_registry.RegisterImmediateAction<string>("SetTitle", set_title);
            m_msg_handler_registry.RegisterImmediateAction<List<MachVListSubDataElement>>("SetOptions", set_options);
            m_msg_handler_registry.RegisterImmediateAction<string>("SelectOption", m_options.SetSelectedById);
            m_msg_handler_registry.RegisterImmediateAction<string>("SetOptionAsDisabled", set_as_disabled);
            m_msg_handler_registry.RegisterImmediateAction<string>("SetRaceSettings", set_race_settings);
            m_msg_handler_registry.RegisterImmediateAction("SelectUp", m_options.SelectUp);
            m_msg_handler_registry.RegisterImmediateAction("SelectDown", m_options.SelectDown);
            m_msg_handler_registry.RegisterAction("SelectLeft", m_options.SelectLeft);
            m_msg_handler_registry.RegisterAction("SelectRight", m_options.SelectRight);
            // Each request reads the payload of its row's current choice, so the type asked for
            // must be the type stored in that row's nodes.
            m_msg_handler_registry.RegisterRequest<LeagueType>("GetSeries", () => m_options.GetPayloadById<LeagueType>(SERIES_ID));
            m_msg_handler_registry.RegisterRequest<EventSetId>("GetEventSet", () => m_options.GetPayloadById<EventSetId>(EVENT_SET_ID));
            m_msg_handler_registry.RegisterRequest<EventId>("GetEvent", () => m_options.GetPayloadById<EventId>(EVENT_ID));
            m_msg_handler_registry.RegisterRequest<int>("GetMaxUsers", () => m_options.GetPayloadById<int>(MAX_USERS_ID));
            m_msg_handler_registry.RegisterRequest<bool>("GetVoiceChat", () => m_options.GetPayloadById<bool>(VOICE_CHAT_ID));
        }

        protected override IEnumerator mach_transition_on()
        {
            // The base transition runs first, then the list's own.
            yield return base.mach_transition_on();
            yield return m_options.TransitionOn();
        }

        private void set_title(string title)
        {
            m_title_text.text = title;
        }

        private void set_options(List<MachVListSubDataElement> rows)
        {
            // The first row is selected here; the handler follows with SelectOption when it wants
            // another row.
            m_options.Initialize(rows, rows.Count > 0 ? rows[0].GetId() : null, m_anim_system);
        }

        /// <summary>
        /// A row that is fixed shows its value but cannot be chosen.
        /// </summary>
        private void set_as_disabled(string id)
        {
            // Both the enabled flag and the selectable flag are turned off for the row.
            m_options.SetIsEnabledById(id, false);
            m_options.SetIsSelectableById(id, false);
        }

        private void set_race_settings(string text)
        {
            m_race_settings_text.text = text;
        }
    }
}
