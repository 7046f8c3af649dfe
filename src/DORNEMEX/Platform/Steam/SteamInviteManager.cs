/*
 * Invitations wait in a list in the order they were added, and the invitation getters all read the
 * oldest one. AddInvitation appends and gives each invitation its own id; ClearInvitation drops
 * the oldest, so the next one takes its place. The party methods always report no party.
 */
using System.Collections.Generic;

namespace DORNEMEX.Platform.Steam
{
    /// <summary>
    /// Invitations to a game session, oldest first, each with an id of its own. Steam has no
    /// parties, so there is never one to invite.
    /// </summary>
    public class SteamInviteManager : IPlatformInviteManager
    {
        private class Invitation
        {
            public string session_id;
            public string invitation_id;
        }

        private readonly List<Invitation> m_invitations = new List<Invitation>();
        /// <summary>
        /// The first invitation gets "steam-invitation-1" and the second "steam-invitation-2"; the
        /// counter only grows, so ids are not reused after a clear.
        /// </summary>
        private int m_next_invitation = 1;

        public bool IsEnabled()
        {
            return SteamManager.Initialized;
        }

        public bool HasInvitation()
        {
            return m_invitations.Count > 0;
        }

        public string GetInvitedSessionId()
        {
            // Null when the list is empty, and the same for the id below.
            return HasInvitation() ? m_invitations[0].session_id : null;
        }

        public string GetInvitationId()
        {
            return HasInvitation() ? m_invitations[0].invitation_id : null;
        }

        public void ClearInvitation()
        {
            // With no invitation waiting this does nothing.
            if (HasInvitation())
            {
                m_invitations.RemoveAt(0);
            }
        }

        public bool HasParty()
        {
            return false;
        }

        public string[] GetPartyInviteeIds()
        {
            return new string[0];
        }

        public void ClearParty()
        {
        }

        public void AddInvitation(string session_id)
        {
            // The id takes the counter's current value before the counter is raised.
            m_invitations.Add(new Invitation { session_id = session_id, invitation_id = "steam-invitation-" + m_next_invitation++ });
        }
    }
}
