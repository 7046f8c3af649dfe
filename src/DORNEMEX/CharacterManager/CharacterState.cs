using System;
using System.IO;
using DORNEMEX.UI.PaintKitTextureBuilder;
using Newtonsoft.Json;
using UnityEngine;

namespace DORNEMEX.CharacterManager
{
    /// <summary>
    /// How a driver character is dressed: the outfit and hat styles, their three colours each and
    /// the outfit decals. Presets are kept as text files holding the state as JSON.
    /// </summary>
    [Serializable]
    public class CharacterState
    {
        public int OutfitMatIdx;
        public int HatMatIdx;

        public DORNEMEXColorPickerColor OutfitColor1 = default_color();
        public DORNEMEXColorPickerColor OutfitColor2 = default_color();
        public DORNEMEXColorPickerColor OutfitColor3 = default_color();
        public DORNEMEXColorPickerColor HatColor1 = default_color();
        public DORNEMEXColorPickerColor HatColor2 = default_color();
        public DORNEMEXColorPickerColor HatColor3 = default_color();

        /// <summary>
        /// Indexed by CharacterStateConsts.DecalWhich; an empty slot is null.
        /// </summary>
        public PaintKitCarTextureBuilder.SpriteFinderData[] decals = new PaintKitCarTextureBuilder.SpriteFinderData[(int)CharacterStateConsts.DecalWhich.MAX];

        private static DORNEMEXColorPickerColor default_color()
        {
            return new DORNEMEXColorPickerColor(7, 7, PaletteType.Outfit);
        }

        /// <summary>
        /// A copy whose colours and decals are its own objects.
        /// </summary>
        public CharacterState Clone()
        {
            return FromText(ToText(this));
        }

        public static string ToText(CharacterState cs)
        {
            return JsonConvert.SerializeObject(cs, Formatting.Indented);
        }

        /// <summary>
        /// The state a preset text holds; a state read from an older preset keeps all its decal
        /// slots.
        /// </summary>
        public static CharacterState FromText(string text)
        {
            CharacterState cs = JsonConvert.DeserializeObject<CharacterState>(text);
            if (cs.decals == null || cs.decals.Length != (int)CharacterStateConsts.DecalWhich.MAX)
            {
                PaintKitCarTextureBuilder.SpriteFinderData[] decals = new PaintKitCarTextureBuilder.SpriteFinderData[(int)CharacterStateConsts.DecalWhich.MAX];
                if (cs.decals != null)
                {
                    Array.Copy(cs.decals, decals, Math.Min(cs.decals.Length, decals.Length));
                }
                cs.decals = decals;
            }
            return cs;
        }

        public static CharacterState LoadCharacterStateFromFile(string path)
        {
            return FromText(File.ReadAllText(path));
        }

        public static void WriteCharacterStateToFile(CharacterState cs, string path)
        {
            File.WriteAllText(path, ToText(cs));
        }

        /// <summary>
        /// A star driver's character from the persona's preset; the default character when the
        /// persona has none.
        /// </summary>
        public static CharacterState LoadCharacterStateFromIPersona(IPersona persona)
        {
            TextAsset preset = persona.characterPreset;
            if (preset == null || string.IsNullOrEmpty(preset.text))
            {
                return new CharacterState();
            }
            return FromText(preset.text);
        }
    }
}
