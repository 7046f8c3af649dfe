namespace DORNEMEX.CharacterManager
{
    /// <summary>
    /// One choice of a character creator switch: the label shown and the array index it stands for.
    /// </summary>
    public struct CC_LabelMapPair
    {
        public string label;
        public int idx;

        public CC_LabelMapPair(string label, int idx)
        {
            this.label = label;
            this.idx = idx;
        }
    }
}
