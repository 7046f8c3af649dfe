using UnityEngine;

namespace DORNEMEX.UI.Elements.MachElements
{
    /// <summary>
    /// One lobby of a multiplayer lobby list, as MultiplayerLobbyListRow shows it: the lobby type,
    /// its state, series, track, race length and wear, host, player count and its tags. A locked
    /// lobby (full, or one the user may not enter) is drawn faded.
    /// </summary>
    public class MultiplayerLobbyListDataElement : AMachListDataElement
    {
        public string id;
        public string lobbyType;
        public string status;
        public string series;
        public string track;
        public string lengthAndWear;
        public string host;
        public bool hostIsVerified;
        public bool hasChat;
        public bool hasFlags;
        public bool hasDamage;
        public bool isLocked;
        public bool isTournament;
        public int userCount;
        public int maxUsers;
        public Sprite leagueLogo;

        public override string GetId() { return id; }
        public override string GetTitle() { return lobbyType; }
        public override string GetSubHeading() { return status; }
        public override string GetLabel() { return series; }
        public override string GetLabel2() { return track; }
        public override string GetLabel3() { return lengthAndWear; }
        public override string GetLabel4() { return host; }
        public override Sprite GetImage() { return leagueLogo; }
        public override bool GetBool() { return hostIsVerified; }
        public override bool GetBool2() { return hasChat; }
        public override bool GetBool6() { return hasFlags; }
        public override bool GetBool8() { return isLocked; }

        /// <summary>
        /// True for a regular lobby, false for a tournament lobby.
        /// </summary>
        public override bool GetBool9() { return !isTournament; }

        public override bool GetBool11() { return hasDamage; }
        public override int GetInt3() { return userCount; }
        public override int GetInt4() { return maxUsers; }
    }
}
