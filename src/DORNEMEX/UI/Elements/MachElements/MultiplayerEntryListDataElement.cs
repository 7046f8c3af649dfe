namespace DORNEMEX.UI.Elements.MachElements
{
    /// <summary>
    /// One user of a lobby's entry list, as MultiplayerEntryListDriverRow shows it: place in the
    /// list (0 for the first), name, rolling season points and start position (each blank when
    /// negative), lap time and whether the user has voice chat.
    /// </summary>
    public class MultiplayerEntryListDataElement : AMachListDataElement
    {
        public string id;
        public string name;
        public int position;
        public int rollingPoints = -1;
        public int startPosition = -1;
        public string lapTime = string.Empty;
        public bool hasChat;

        public override string GetId() { return id; }
        public override string GetTitle() { return name; }
        public override string GetSubHeading() { return lapTime; }
        public override int GetInt() { return position; }
        public override int GetInt2() { return rollingPoints; }
        public override int GetInt3() { return startPosition; }
        public override bool GetBool3() { return hasChat; }
    }
}
