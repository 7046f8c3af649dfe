namespace DORNEMEX.CharacterManager
{
    /// <summary>
    /// Layout of a character state: its decal slots and the hat pinstripe choices, and the mapping
    /// between a switch's selection and the array index it stands for.
    /// </summary>
    public static class CharacterStateConsts
    {
        /// <summary>
        /// The decal slots of a character, in the order of CharacterState.decals.
        /// </summary>
        public enum DecalWhich
        {
            CHEST,
            RIGHT_SHOULDER,
            LEFT_SHOULDER,
            BACK,
            HELM_DECAL,
            MAX
        }

        /// <summary>
        /// The hat pinstripe choices, each standing for a hat material index.
        /// </summary>
        public static readonly CC_LabelMapPair[] HAT_PINSTRIPES = new CC_LabelMapPair[]
        {
            new CC_LabelMapPair("None", 0),
            new CC_LabelMapPair("Style 1", 1),
            new CC_LabelMapPair("Style 2", 2),
            new CC_LabelMapPair("Style 3", 3),
        };

        /// <summary>
        /// The selection whose entry stands for array_idx; 0 when no entry does.
        /// </summary>
        public static int convert_array_idx_to_selection(int array_idx, CC_LabelMapPair[] map)
        {
            for (int i = 0; i < map.Length; i++)
            {
                if (map[i].idx == array_idx)
                {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// The array index the selection stands for; a selection past the end takes the last entry.
        /// </summary>
        public static int convert_selection_to_array_idx(int selection, CC_LabelMapPair[] map)
        {
            return map[clamp_selection(selection, map.Length)].idx;
        }

        public static int convert_selection_to_array_idx(int selection, int[] map)
        {
            return map[clamp_selection(selection, map.Length)];
        }

        private static int clamp_selection(int selection, int length)
        {
            if (selection < 0)
            {
                return 0;
            }
            return selection < length ? selection : length - 1;
        }
    }
}
