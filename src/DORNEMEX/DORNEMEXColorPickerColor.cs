using System;
using UnityEngine;

namespace DORNEMEX
{
    /// <summary>
    /// A colour picked from a colour picker palette: a column of the palette and a shade in it.
    /// Columns 0 to 21 are hues round the colour wheel, column 22 runs from grey to black and
    /// column 23 from white to grey; shade 7 is a column's own colour, lower shades lighter and
    /// higher ones darker. A rainbow colour is the column's pure hue, whatever the shade.
    /// </summary>
    [Serializable]
    public class DORNEMEXColorPickerColor : IMGIColor
    {
        public const int HUE_COLUMNS = 22;
        public const int BLACK_COLUMN = 22;
        public const int WHITE_COLUMN = 23;
        public const int COLUMNS = 24;
        public const int SHADES = 15;
        public const int BASE_SHADE = 7;

        /// <summary>
        /// The colour picker's names for SHADES and BASE_SHADE.
        /// </summary>
        public const int SHADE_COUNT = SHADES;
        public const int DEFAULT_SHADE = BASE_SHADE;

        public int color_idx;
        public int shading_idx;
        public PaletteType palette;
        public bool rainbow_color;

        public DORNEMEXColorPickerColor()
        {
        }

        public DORNEMEXColorPickerColor(int color_idx, int shading_idx, PaletteType palette, bool rainbow_color = false)
        {
            this.color_idx = color_idx;
            this.shading_idx = shading_idx;
            this.palette = palette;
            this.rainbow_color = rainbow_color;
        }

        public DORNEMEXColorPickerColor(DORNEMEXColorPickerColor other)
            : this(other.color_idx, other.shading_idx, other.palette, other.rainbow_color)
        {
        }

        /// <summary>
        /// Takes the other's colour; the palette stays.
        /// </summary>
        public void CopyColor(DORNEMEXColorPickerColor other)
        {
            color_idx = other.color_idx;
            shading_idx = other.shading_idx;
            rainbow_color = other.rainbow_color;
        }

        /// <summary>
        /// The colours a picker of the palette offers, one a column.
        /// </summary>
        public static Color[] GetPalette(PaletteType palette)
        {
            switch (palette)
            {
                case PaletteType.Hair: return MachStyleSupplier.hairDefaultsPalette;
                case PaletteType.Skin: return MachStyleSupplier.skinPalette;
                case PaletteType.Eye: return MachStyleSupplier.eyeDefaultsPalette;
                case PaletteType.Outfit: return MachStyleSupplier.outfitDefaultsPalette;
                case PaletteType.Car: return MachStyleSupplier.carDefaultsPalette;
                default: return MachStyleSupplier.paintKitPalette;
            }
        }

        public bool IsEqual(DORNEMEXColorPickerColor other)
        {
            return other != null && other.color_idx == color_idx && other.shading_idx == shading_idx
                && other.palette == palette && other.rainbow_color == rainbow_color;
        }

        /// <summary>
        /// The colour the paint uses.
        /// </summary>
        public Color GetColorBasement()
        {
            int column = Mathf.Clamp(color_idx, 0, COLUMNS - 1);
            int shade = Mathf.Clamp(shading_idx, 0, SHADES - 1);

            if (column == BLACK_COLUMN)
            {
                float v = 0.5f * Mathf.Max(0, BASE_SHADE - shade) / BASE_SHADE;
                return new Color(v, v, v);
            }
            if (column == WHITE_COLUMN)
            {
                float v = 1.0f - 0.5f * Mathf.Max(0, shade - BASE_SHADE) / (SHADES - 1 - BASE_SHADE);
                return new Color(v, v, v);
            }

            Color hue = Color.HSVToRGB((float)column / HUE_COLUMNS, 1.0f, 1.0f);
            if (rainbow_color || shade == BASE_SHADE)
            {
                return hue;
            }
            if (shade < BASE_SHADE)
            {
                // Tints toward white: shade 0 is a pale tint.
                return Color.Lerp(hue, Color.white, 0.85f * (BASE_SHADE - shade) / BASE_SHADE);
            }
            // Shades toward black: the darkest is nearly black.
            return Color.Lerp(hue, Color.black, 0.85f * (shade - BASE_SHADE) / (SHADES - 1 - BASE_SHADE));
        }

        /// <summary>
        /// The colour a swatch shows; the same as the paint colour.
        /// </summary>
        public Color GetColorDisplay()
        {
            return GetColorBasement();
        }

        /// <summary>
        /// The colour the picker and the list rows show; the same as the paint colour.
        /// </summary>
        public Color GetColor()
        {
            return GetColorBasement();
        }

        public override string ToString()
        {
            return string.Format("{0}_{1}_{2}{3}", palette, color_idx, shading_idx, rainbow_color ? "_R" : "");
        }
    }
}
