using UnityEngine;

namespace DORNEMEX.UI.Elements
{
	/// <summary>
	/// A colour chosen with the colour picker: an entry of a palette (color_idx) and how much it is
	/// shaded (shading_idx, from darkest 0 through the entry itself at DEFAULT_SHADE to lightest
	/// SHADE_COUNT - 1), or the rainbow colour.
	/// </summary>
	public class DORNEMEXColorPickerColor
	{
		public const int SHADE_COUNT = 15;
		public const int DEFAULT_SHADE = 7;

		public int color_idx;
		public int shading_idx;
		public PaletteType palette;
		public bool rainbow_color;

		public DORNEMEXColorPickerColor(int color_idx, int shading_idx, PaletteType palette, bool rainbow_color = false)
		{
			this.color_idx = color_idx;
			this.shading_idx = shading_idx;
			this.palette = palette;
			this.rainbow_color = rainbow_color;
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

		/// <summary>
		/// The rainbow colour cycles through the hues once a second. A palette entry is darkened
		/// toward black below DEFAULT_SHADE and lightened toward white above it; an entry the
		/// palette does not have is white.
		/// </summary>
		public Color GetColor()
		{
			if (rainbow_color)
			{
				return Color.HSVToRGB(Mathf.Repeat(Time.unscaledTime, 1f), 1f, 1f);
			}
			Color[] colors = GetPalette(palette);
			if (colors == null || color_idx < 0 || color_idx >= colors.Length)
			{
				return Color.white;
			}
			Color entry = colors[color_idx];
			if (shading_idx < DEFAULT_SHADE)
			{
				return Color.Lerp(Color.black, entry, (float)shading_idx / DEFAULT_SHADE);
			}
			return Color.Lerp(entry, Color.white, (float)(shading_idx - DEFAULT_SHADE) / (SHADE_COUNT - 1 - DEFAULT_SHADE));
		}

		/// <summary>
		/// The id of the colour in a list row.
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0}.{1}.{2}{3}", palette, color_idx, shading_idx, rainbow_color ? ".rainbow" : string.Empty);
		}
	}
}
