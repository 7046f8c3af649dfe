using System;
using System.Collections;
using System.Collections.Generic;
using DORNEMEX.CarManager;
using DORNEMEX.GameState;
using DORNEMEX.Types;
using DORNEMEX.Utility.AssetBundles;
using UnityEngine;

namespace DORNEMEX.UI.PaintKitTextureBuilder
{
    /// <summary>
    /// Paints the player's custom cars and driver outfits from their paint kit definitions. While
    /// enabled it holds the decal sets and a render target; a build paints the target, and a copy
    /// puts the result on the live texture the UI car or character shows. Saved renders are kept
    /// per league for the custom car appearances. Career and the other modes keep separate paint
    /// kits; the builder knows which of the two it works for.
    /// </summary>
    public class PaintKitCarTextureBuilder : MonoSingleton<PaintKitCarTextureBuilder>
    {
        /// <summary>
        /// What the paint kit is enabled for.
        /// </summary>
        public enum PaintkitMode
        {
            Singleplayer,
            CareerSinglePlayer,
            CAREER,
            CAREER_SPONSORSHIP,
            OutfitBuilder,
            DecalsOnly
        }

        /// <summary>
        /// The places of a car a decal can go.
        /// </summary>
        public enum DecalCarGraphicGroups
        {
            HOOD,
            DECKLID,
            REAR_TV,
            FRONT_WHEEL,
            REAR_WHEEL,
            MAX
        }

        /// <summary>
        /// The places of a driver's outfit a decal can go.
        /// </summary>
        public enum DecalOutfitGraphicGroups
        {
            CHEST,
            R_SHOULDER,
            L_SHOULDER,
            BACK,
            HAT,
            MAX
        }

        /// <summary>
        /// Where a decal or pinstripe sprite is found: the decal bundle, the set in it and the
        /// index in the set. A negative bundle index means none. Equal by value.
        /// </summary>
        [Serializable]
        public class SpriteFinderData
        {
            public int asset_bundle_idx = -1;
            public int set = -1;
            public int idx_in_set = -1;

            public SpriteFinderData()
            {
            }

            public SpriteFinderData(int asset_bundle_idx, int set, int idx_in_set)
            {
                this.asset_bundle_idx = asset_bundle_idx;
                this.set = set;
                this.idx_in_set = idx_in_set;
            }

            public SpriteFinderData(SpriteFinderData other)
                : this(other.asset_bundle_idx, other.set, other.idx_in_set)
            {
            }

            public bool IsEqual(SpriteFinderData other)
            {
                return other != null && other.asset_bundle_idx == asset_bundle_idx && other.set == set && other.idx_in_set == idx_in_set;
            }

            public bool IsEmpty()
            {
                return asset_bundle_idx < 0;
            }

            public void ClearData()
            {
                asset_bundle_idx = -1;
                set = -1;
                idx_in_set = -1;
            }

            public override bool Equals(object obj)
            {
                return IsEqual(obj as SpriteFinderData);
            }

            public override int GetHashCode()
            {
                return (asset_bundle_idx * 397 ^ set) * 397 ^ idx_in_set;
            }
        }

        /// <summary>
        /// One league's paint kit for one car model, as saved: the base paint, the pinstripe and
        /// its three colour layers (a start and an end colour each), the decals, the rims and the
        /// number with its colours.
        /// </summary>
        [Serializable]
        public class PaintKitDefinition
        {
            public enum PaintSetupType
            {
                WRAP,
                DECAL
            }

            public CarModel model;
            public LeagueType league;

            /// <summary>
            /// Indexed by DecalCarGraphicGroups; an empty slot is null.
            /// </summary>
            public SpriteFinderData[] decals = new SpriteFinderData[(int)DecalCarGraphicGroups.MAX];
            public SpriteFinderData pinstripe = new SpriteFinderData();

            public DORNEMEXColorPickerColor base_color = default_color();
            public DORNEMEXColorPickerColor pinstripe1_start = default_color();
            public DORNEMEXColorPickerColor pinstripe1_end = default_color();
            public DORNEMEXColorPickerColor pinstripe2_start = default_color();
            public DORNEMEXColorPickerColor pinstripe2_end = default_color();
            public DORNEMEXColorPickerColor pinstripe3_start = default_color();
            public DORNEMEXColorPickerColor pinstripe3_end = default_color();

            public int wrap_or_decal = (int)PaintSetupType.DECAL;

            /// <summary>
            /// A TireLoader.RIM_MAT_NAMES value.
            /// </summary>
            public int rim_style;

            public CareerCarNumberId car_number;
            public DORNEMEXColorPickerColor car_number_fill_color = default_color();
            public DORNEMEXColorPickerColor car_number_outline_color = default_color();
            public DORNEMEXColorPickerColor car_number_accent_color = default_color();

            public PaintKitDefinition()
            {
            }

            /// <summary>
            /// A new paint kit carries the lowest car number the game data offers.
            /// </summary>
            public PaintKitDefinition(CarModel model, LeagueType league)
            {
                this.model = model;
                this.league = league;
                car_number = lowest_car_number();
            }

            private static CareerCarNumberId lowest_car_number()
            {
                ICareerCarNumberList numbers = BaseSingleton<GameDataManager>.Instance.careerCarNumberList;
                ICareerCarNumberInfo lowest = null;
                for (int i = 0; i < numbers.Count; i++)
                {
                    if (lowest == null || numbers[i].carNumber < lowest.carNumber)
                    {
                        lowest = numbers[i];
                    }
                }
                return lowest != null ? lowest.id : null;
            }

            private static DORNEMEXColorPickerColor default_color()
            {
                return new DORNEMEXColorPickerColor(DORNEMEXColorPickerColor.WHITE_COLUMN, DORNEMEXColorPickerColor.BASE_SHADE, PaletteType.Car);
            }

            private static DORNEMEXColorPickerColor copy(DORNEMEXColorPickerColor c)
            {
                return c == null ? null : new DORNEMEXColorPickerColor(c);
            }

            private static SpriteFinderData copy(SpriteFinderData s)
            {
                return s == null ? null : new SpriteFinderData(s);
            }

            /// <summary>
            /// Takes every setting of src, as copies of its own; the model and league are kept.
            /// </summary>
            public void CopyPaintKitDefinition(PaintKitDefinition src)
            {
                decals = new SpriteFinderData[src.decals.Length];
                for (int i = 0; i < decals.Length; i++)
                {
                    decals[i] = copy(src.decals[i]);
                }
                pinstripe = src.pinstripe != null ? new SpriteFinderData(src.pinstripe) : new SpriteFinderData();

                base_color = copy(src.base_color);
                pinstripe1_start = copy(src.pinstripe1_start);
                pinstripe1_end = copy(src.pinstripe1_end);
                pinstripe2_start = copy(src.pinstripe2_start);
                pinstripe2_end = copy(src.pinstripe2_end);
                pinstripe3_start = copy(src.pinstripe3_start);
                pinstripe3_end = copy(src.pinstripe3_end);

                wrap_or_decal = src.wrap_or_decal;
                rim_style = src.rim_style;

                car_number = src.car_number;
                car_number_fill_color = copy(src.car_number_fill_color);
                car_number_outline_color = copy(src.car_number_outline_color);
                car_number_accent_color = copy(src.car_number_accent_color);
            }
        }

        /// <summary>
        /// A driver outfit: the outfit style and its three colours, the hat style and its three
        /// colours, and the decals (chest, right shoulder, left shoulder, back, helmet).
        /// </summary>
        [Serializable]
        public class OutfitDefinition
        {
            public SpriteFinderData[] decals = new SpriteFinderData[(int)DecalOutfitGraphicGroups.MAX];

            public int outfit_pinstripe_idx;
            public DORNEMEXColorPickerColor pinstripe1_start;
            public DORNEMEXColorPickerColor pinstripe2_start;
            public DORNEMEXColorPickerColor pinstripe3_start;

            public int outfit_hat_pinstripe_idx;
            public DORNEMEXColorPickerColor hat_pinstripe1_start;
            public DORNEMEXColorPickerColor hat_pinstripe2_start;
            public DORNEMEXColorPickerColor hat_pinstripe3_start;
        }

        /// <summary>
        /// A pinstripe scheme and how many colours (1, or 2 for a gradient) each of its three
        /// layers takes; 0 for a layer it does not have.
        /// </summary>
        [Serializable]
        private class PinstripeInfo
        {
            public string name = string.Empty;
            public int[] color_layers = new int[] { 1, 1, 1 };
        }

        private const string DECAL_SPRITE_PREFIX = "Decal_";
        private const int CAR_TEXTURE_SIZE = 256;
        private const int NUMBER_TEXTURE_WIDTH = 128;
        private const int NUMBER_TEXTURE_HEIGHT = 64;
        private const int OUTFIT_TEXTURE_SIZE = 128;
        private const int HAT_TEXTURE_SIZE = 64;

        /// <summary>
        /// Rows of the car texture the pinstripe layers take, as fractions of its height.
        /// </summary>
        private const float PINSTRIPE_BAND_TOP = 0.4f;
        private const float PINSTRIPE_BAND_HEIGHT = 0.05f;

        /// <summary>
        /// Where each decal goes (by DecalCarGraphicGroups, DecalOutfitGraphicGroups), as fractions
        /// of the texture from its top left; the hat decal goes on the hat texture.
        /// </summary>
        private static readonly Rect[] CAR_DECAL_AREAS =
        {
            new Rect(0.35f, 0.05f, 0.3f, 0.2f), new Rect(0.35f, 0.75f, 0.3f, 0.15f), new Rect(0.4f, 0.6f, 0.2f, 0.1f),
            new Rect(0.05f, 0.3f, 0.2f, 0.2f), new Rect(0.75f, 0.3f, 0.2f, 0.2f)
        };
        private static readonly Rect[] OUTFIT_DECAL_AREAS =
        {
            new Rect(0.35f, 0.1f, 0.3f, 0.2f), new Rect(0.05f, 0.05f, 0.2f, 0.2f), new Rect(0.75f, 0.05f, 0.2f, 0.2f),
            new Rect(0.3f, 0.6f, 0.4f, 0.3f), new Rect(0.3f, 0.3f, 0.4f, 0.4f)
        };

        /// <summary>
        /// The bundles holding the decal sprites; a sprite finder's bundle index indexes this. A
        /// decal sprite is named "Decal_set_index".
        /// </summary>
        [SerializeField]
        private string[] m_decal_bundle_names = new string[0];

        [SerializeField]
        private PinstripeInfo[] m_pinstripes = new PinstripeInfo[0];

        [SerializeField]
        private int m_outfit_style_count = 4;

        [SerializeField]
        private int m_hat_style_count = 4;

        private bool m_is_in_career_mode = false;

        private bool m_enabled = false;
        private PaintkitMode m_mode;

        private readonly List<PaintKitSpriteChooserData> m_decals = new List<PaintKitSpriteChooserData>();
        private readonly List<List<PaintKitSpriteChooserData>> m_decal_sets = new List<List<PaintKitSpriteChooserData>>();
        private int m_current_decal_set;

        private readonly SpriteFinderData[] m_car_decals = new SpriteFinderData[(int)DecalCarGraphicGroups.MAX];
        private readonly SpriteFinderData[] m_outfit_decals = new SpriteFinderData[(int)DecalOutfitGraphicGroups.MAX];

        private Texture2D m_car_target;
        private Texture2D m_outfit_target;
        private Texture2D m_hat_target;
        private bool m_last_build_is_outfit;

        private Texture2D m_live_car;
        private Texture2D m_live_outfit;
        private Texture2D m_live_hat;

        /// <summary>
        /// Saved renders; the car ones by career mode and league.
        /// </summary>
        private readonly Dictionary<string, Texture2D> m_rendered_cars = new Dictionary<string, Texture2D>();
        private readonly Dictionary<string, Texture2D> m_rendered_numbers = new Dictionary<string, Texture2D>();
        private Texture2D m_rendered_outfit;
        private Texture2D m_rendered_hat;

        public bool IsInCareerMode()
        {
            return m_is_in_career_mode;
        }

        public void SwitchToCareerMode(bool is_career_mode)
        {
            m_is_in_career_mode = is_career_mode;
        }

        /// <summary>
        /// Every car model a paint kit can be made for.
        /// </summary>
        public CarModel[] AllCarModels()
        {
            CarModel[] models = new CarModel[(int)CarModel.MAX];
            for (int i = 0; i < models.Length; i++)
            {
                models[i] = (CarModel)i;
            }
            return models;
        }

        #region Textures

        private static Texture2D make_texture(string name, int width, int height)
        {
            Texture2D t = new Texture2D(width, height, TextureFormat.ARGB32, false);
            t.name = name;
            return t;
        }

        private static void destroy(ref Texture2D t)
        {
            if (t != null)
            {
                Destroy(t);
                t = null;
            }
        }

        private static Texture2D copy_texture(Texture2D src, string name)
        {
            Texture2D t = make_texture(name, src.width, src.height);
            t.SetPixels(src.GetPixels());
            t.Apply();
            return t;
        }

        private static Color color_of(DORNEMEXColorPickerColor c, Color fallback)
        {
            return c != null ? c.GetColorBasement() : fallback;
        }

        /// <summary>
        /// Fills the rows from top to top + height (fractions of the height, from the top) with a
        /// vertical gradient from start to end.
        /// </summary>
        private static void paint_band(Color[] pixels, int width, int height, float top, float band, Color start, Color end)
        {
            int row0 = Mathf.Clamp(Mathf.FloorToInt(top * height), 0, height);
            int row1 = Mathf.Clamp(Mathf.CeilToInt((top + band) * height), row0, height);
            for (int row = row0; row < row1; row++)
            {
                float t = row1 - row0 > 1 ? (float)(row - row0) / (row1 - row0 - 1) : 0.0f;
                Color c = Color.Lerp(start, end, t);
                // Texture rows count from the bottom.
                int y = height - 1 - row;
                for (int x = 0; x < width; x++)
                {
                    pixels[y * width + x] = c;
                }
            }
        }

        private static void fill(Color[] pixels, Color c)
        {
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = c;
            }
        }

        /// <summary>
        /// Paints the decal over its area, the decal's texture stretched to fit; a decal the
        /// enabled paint kit does not hold is left out.
        /// </summary>
        private void paint_decal(Texture2D target, SpriteFinderData sfd, Rect area)
        {
            PaintKitSpriteChooserData decal = m_decals.Find(d => d.sfd.IsEqual(sfd));
            if (decal == null)
            {
                return;
            }
            Texture2D tex = decal.sprite.texture;
            int x0 = Mathf.FloorToInt(area.x * target.width);
            int row0 = Mathf.FloorToInt(area.y * target.height);
            int w = Mathf.CeilToInt(area.width * target.width);
            int h = Mathf.CeilToInt(area.height * target.height);
            for (int row = 0; row < h; row++)
            {
                for (int x = 0; x < w; x++)
                {
                    // Texture rows count from the bottom.
                    target.SetPixel(x0 + x, target.height - 1 - row0 - row, tex.GetPixel(x * tex.width / w, tex.height - 1 - row * tex.height / h));
                }
            }
        }

        private int pinstripe_index(SpriteFinderData sfd)
        {
            if (sfd == null || sfd.IsEmpty())
            {
                return -1;
            }
            for (int i = 0; i < m_pinstripes.Length; i++)
            {
                if (GetPinstripeSpriteFinder(i).IsEqual(sfd))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Paints the car texture of a definition: the base paint, then each pinstripe layer the
        /// scheme has as a band, a gradient when the layer takes two colours, then the decals.
        /// </summary>
        private void paint_car(Texture2D target, PaintKitDefinition def)
        {
            Color[] pixels = new Color[target.width * target.height];
            fill(pixels, color_of(def.base_color, Color.white));

            int stripe = pinstripe_index(def.pinstripe);
            if (stripe >= 0)
            {
                DORNEMEXColorPickerColor[] starts = { def.pinstripe1_start, def.pinstripe2_start, def.pinstripe3_start };
                DORNEMEXColorPickerColor[] ends = { def.pinstripe1_end, def.pinstripe2_end, def.pinstripe3_end };
                for (int layer = 0; layer < starts.Length; layer++)
                {
                    int colors = GetColorLayersOfPinstripe(stripe, layer);
                    if (colors <= 0)
                    {
                        continue;
                    }
                    Color start = color_of(starts[layer], Color.black);
                    Color end = colors >= 2 ? color_of(ends[layer], start) : start;
                    paint_band(pixels, target.width, target.height, PINSTRIPE_BAND_TOP + layer * PINSTRIPE_BAND_HEIGHT, PINSTRIPE_BAND_HEIGHT, start, end);
                }
            }

            target.SetPixels(pixels);
            for (int i = 0; i < def.decals.Length; i++)
            {
                paint_decal(target, def.decals[i], CAR_DECAL_AREAS[i]);
            }
            target.Apply();
        }

        /// <summary>
        /// The number texture: the fill colour inside an outline border, with an accent band at
        /// the bottom.
        /// </summary>
        private static Texture2D paint_number(PaintKitDefinition def)
        {
            Texture2D t = make_texture("CarNumber_" + def.league, NUMBER_TEXTURE_WIDTH, NUMBER_TEXTURE_HEIGHT);
            int w = t.width;
            int h = t.height;
            Color fill_color = color_of(def.car_number_fill_color, Color.white);
            Color outline = color_of(def.car_number_outline_color, Color.black);
            Color accent = color_of(def.car_number_accent_color, Color.black);
            const int BORDER = 4;

            Color[] pixels = new Color[w * h];
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    bool border = x < BORDER || y < BORDER || x >= w - BORDER || y >= h - BORDER;
                    bool accent_band = !border && y < h / 4;
                    pixels[y * w + x] = border ? outline : (accent_band ? accent : fill_color);
                }
            }
            t.SetPixels(pixels);
            t.Apply();
            return t;
        }

        /// <summary>
        /// Outfit and hat: three equal bands of their three colours; the style moves where the
        /// first band starts.
        /// </summary>
        private static void paint_three_bands(Texture2D target, int style, DORNEMEXColorPickerColor c1, DORNEMEXColorPickerColor c2, DORNEMEXColorPickerColor c3)
        {
            Color[] pixels = new Color[target.width * target.height];
            Color[] colors = { color_of(c1, Color.white), color_of(c2, Color.white), color_of(c3, Color.white) };
            float third = 1.0f / 3.0f;
            for (int band = 0; band < 3; band++)
            {
                Color c = colors[(band + Mathf.Max(0, style)) % 3];
                paint_band(pixels, target.width, target.height, band * third, third, c, c);
            }
            target.SetPixels(pixels);
            target.Apply();
        }

        private static string car_key(bool career, LeagueType league)
        {
            return (career ? "career_" : "custom_") + league;
        }

        #endregion

        #region Enable and disable

        /// <summary>
        /// Loads the decal sets and makes the render target the mode paints into.
        /// </summary>
        public IEnumerator EnablePaintKit(LeagueType league, CarModel[] models, PaintkitMode mode)
        {
            m_mode = mode;
            m_decals.Clear();
            m_decal_sets.Clear();
            m_current_decal_set = 0;

            for (int b = 0; b < m_decal_bundle_names.Length; b++)
            {
                string bundle = m_decal_bundle_names[b];
                yield return AssetBundleManager.LoadBundleAsync(bundle);
                AssetBundleRequest req = AssetBundleManager.GetAssetsFromBundleAsync<Sprite>(bundle);
                yield return req;
                UnityEngine.Object[] sprites = req.allAssets;
                for (int i = 0; i < sprites.Length; i++)
                {
                    add_decal(b, sprites[i] as Sprite);
                }
                AssetBundleManager.UnloadBundle(bundle);
            }
            build_decal_sets();

            if (mode == PaintkitMode.OutfitBuilder)
            {
                m_outfit_target = make_texture("Outfit Render Target", OUTFIT_TEXTURE_SIZE, OUTFIT_TEXTURE_SIZE);
                m_hat_target = make_texture("Hat Render Target", HAT_TEXTURE_SIZE, HAT_TEXTURE_SIZE);
            }
            else if (mode != PaintkitMode.DecalsOnly)
            {
                m_car_target = make_texture("Car Render Target", CAR_TEXTURE_SIZE, CAR_TEXTURE_SIZE);
            }

            m_enabled = true;
        }

        /// <summary>
        /// A decal sprite named "Decal_set_index" goes in its set; other sprites are not decals.
        /// </summary>
        private void add_decal(int bundle_idx, Sprite sprite)
        {
            if (sprite == null || !sprite.name.StartsWith(DECAL_SPRITE_PREFIX, StringComparison.Ordinal))
            {
                return;
            }

            string[] parts = sprite.name.Substring(DECAL_SPRITE_PREFIX.Length).Split('_');
            int set;
            int idx;
            if (parts.Length < 2 || !int.TryParse(parts[0], out set) || !int.TryParse(parts[1], out idx))
            {
                return;
            }

            m_decals.Add(new PaintKitSpriteChooserData(new SpriteFinderData(bundle_idx, set, idx), sprite, sprite.name));
        }

        private void build_decal_sets()
        {
            List<int> set_ids = new List<int>();
            for (int i = 0; i < m_decals.Count; i++)
            {
                if (!set_ids.Contains(m_decals[i].sfd.set))
                {
                    set_ids.Add(m_decals[i].sfd.set);
                }
            }
            set_ids.Sort();

            for (int s = 0; s < set_ids.Count; s++)
            {
                List<PaintKitSpriteChooserData> set = m_decals.FindAll(d => d.sfd.set == set_ids[s]);
                set.Sort((a, b) => a.sfd.idx_in_set.CompareTo(b.sfd.idx_in_set));
                m_decal_sets.Add(set);
            }
        }

        /// <summary>
        /// Drops the decals and the render targets; the live textures and saved renders stay.
        /// </summary>
        public IEnumerator DisablePaintKit()
        {
            m_enabled = false;
            m_decals.Clear();
            m_decal_sets.Clear();
            m_current_decal_set = 0;
            destroy(ref m_car_target);
            destroy(ref m_outfit_target);
            destroy(ref m_hat_target);
            yield return Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// The decals of the enabled paint kit. The list is filled by EnablePaintKit, so a list
        /// taken before enabling holds them once it has run.
        /// </summary>
        public List<PaintKitSpriteChooserData> GetDecalIconList()
        {
            return m_decals;
        }

        #endregion

        #region Decal sets

        public int GetTotalDecalSets()
        {
            return m_decal_sets.Count;
        }

        public int GetCurrentDecalSet()
        {
            return m_current_decal_set;
        }

        public void SetCurrentDecalSet(int set)
        {
            m_current_decal_set = m_decal_sets.Count > 0 ? Mathf.Clamp(set, 0, m_decal_sets.Count - 1) : 0;
        }

        public void NextDecalSet()
        {
            if (m_decal_sets.Count > 0)
            {
                m_current_decal_set = (m_current_decal_set + 1) % m_decal_sets.Count;
            }
        }

        public void PrevDecalSet()
        {
            if (m_decal_sets.Count > 0)
            {
                m_current_decal_set = (m_current_decal_set + m_decal_sets.Count - 1) % m_decal_sets.Count;
            }
        }

        public int GetTotalDecalsInSet()
        {
            return m_decal_sets.Count > 0 ? m_decal_sets[m_current_decal_set].Count : 0;
        }

        public PaintKitSpriteChooserData GetDecalFromCurrentSet(int idx)
        {
            return m_decal_sets[m_current_decal_set][idx];
        }

        /// <summary>
        /// "2/5" for the second of five sets.
        /// </summary>
        public string GetDecalSetString()
        {
            return (m_current_decal_set + 1) + "/" + m_decal_sets.Count;
        }

        public void SetOneCarDecal(DecalCarGraphicGroups group, SpriteFinderData sfd)
        {
            m_car_decals[(int)group] = sfd != null ? new SpriteFinderData(sfd) : null;
        }

        public void SetOneOutfitDecal(DecalOutfitGraphicGroups group, SpriteFinderData sfd)
        {
            m_outfit_decals[(int)group] = sfd != null ? new SpriteFinderData(sfd) : null;
        }

        public void UpdateAllDecals(PaintKitDefinition def)
        {
            for (int i = 0; i < m_car_decals.Length; i++)
            {
                SetOneCarDecal((DecalCarGraphicGroups)i, i < def.decals.Length ? def.decals[i] : null);
            }
        }

        #endregion

        #region Pinstripes

        public int GetTotalPinstripes()
        {
            return m_pinstripes.Length;
        }

        /// <summary>
        /// The sprite finder of pinstripe scheme idx: the pinstripes are a set of their own, in no
        /// decal bundle.
        /// </summary>
        public SpriteFinderData GetPinstripeSpriteFinder(int idx)
        {
            return new SpriteFinderData(m_decal_bundle_names.Length, 0, idx);
        }

        /// <summary>
        /// The index of the definition's pinstripe scheme, or -1 when it has none.
        /// </summary>
        public int FindPinstripeSpriteIdx(PaintKitDefinition def, SpriteFinderData sfd)
        {
            return pinstripe_index(sfd);
        }

        /// <summary>
        /// How many colours layer (0 to 2) of the pinstripe scheme takes: 0 for none or no scheme,
        /// 1, or 2 for a gradient.
        /// </summary>
        public int GetColorLayersOfPinstripe(int pinstripe, int layer)
        {
            if (pinstripe < 0 || pinstripe >= m_pinstripes.Length)
            {
                return 0;
            }
            int[] layers = m_pinstripes[pinstripe].color_layers;
            return layer < layers.Length ? layers[layer] : 0;
        }

        #endregion

        #region Car

        public void CreateLiveCarTexture()
        {
            destroy(ref m_live_car);
            m_live_car = make_texture("Live Car Texture", CAR_TEXTURE_SIZE, CAR_TEXTURE_SIZE);
        }

        public void CleanupLiveCarTexture()
        {
            destroy(ref m_live_car);
        }

        public Texture GetLiveCarTexture()
        {
            return m_live_car;
        }

        /// <summary>
        /// Paints the definition into the render target; CopyRenderTextureToLiveTexture shows it.
        /// </summary>
        public void BuildCarTexture(PaintKitDefinition def)
        {
            UpdateAllDecals(def);
            if (m_car_target == null)
            {
                m_car_target = make_texture("Car Render Target", CAR_TEXTURE_SIZE, CAR_TEXTURE_SIZE);
            }
            paint_car(m_car_target, def);
            m_last_build_is_outfit = false;
        }

        /// <summary>
        /// Copies the last build (car, or outfit and hat) to its live texture.
        /// </summary>
        public void CopyRenderTextureToLiveTexture()
        {
            if (m_last_build_is_outfit)
            {
                if (m_live_outfit != null && m_outfit_target != null)
                {
                    m_live_outfit.SetPixels(m_outfit_target.GetPixels());
                    m_live_outfit.Apply();
                }
                if (m_live_hat != null && m_hat_target != null)
                {
                    m_live_hat.SetPixels(m_hat_target.GetPixels());
                    m_live_hat.Apply();
                }
            }
            else if (m_live_car != null && m_car_target != null)
            {
                m_live_car.SetPixels(m_car_target.GetPixels());
                m_live_car.Apply();
            }
        }

        private void store_car_render(PaintKitDefinition def)
        {
            Texture2D target = make_texture("Car Render", CAR_TEXTURE_SIZE, CAR_TEXTURE_SIZE);
            paint_car(target, def);

            string key = car_key(m_is_in_career_mode, def.league);
            Texture2D old;
            if (m_rendered_cars.TryGetValue(key, out old))
            {
                Destroy(old);
            }
            m_rendered_cars[key] = target;
        }

        private void store_number_render(PaintKitDefinition def)
        {
            string key = car_key(m_is_in_career_mode, def.league);
            Texture2D old;
            if (m_rendered_numbers.TryGetValue(key, out old))
            {
                Destroy(old);
            }
            m_rendered_numbers[key] = paint_number(def);
        }

        /// <summary>
        /// Keeps the car render of the definition as its league's custom car texture.
        /// </summary>
        public IEnumerator SaveCarPaintKitCamTargetTexture(PaintKitDefinition def)
        {
            store_car_render(def);
            yield return null;
        }

        public IEnumerator SaveCarNumberTargetTexture(PaintKitDefinition def)
        {
            store_number_render(def);
            yield return null;
        }

        /// <summary>
        /// True when the league's car render for the current mode is kept already, so it need not
        /// be painted again.
        /// </summary>
        public bool LoadCachedPaintKitTexture(LeagueType league, PaintkitMode mode)
        {
            string key = car_key(m_is_in_career_mode, league);
            return m_rendered_cars.ContainsKey(key) && m_rendered_numbers.ContainsKey(key);
        }

        /// <summary>
        /// Paints and keeps the league's saved paint kit (the career one in career mode).
        /// </summary>
        public IEnumerator LoadSavedPaintKits(LeagueType league, PaintkitMode mode)
        {
            PaintKitDefinition def = GSProxy.playerState.GetPaintKitDefinition(league);
            if (def != null)
            {
                store_car_render(def);
                store_number_render(def);
            }
            yield return null;
        }

        /// <summary>
        /// The league's custom car texture for the current mode, painted from the saved paint kit
        /// when none is kept yet.
        /// </summary>
        public Texture GetRenderedCarTexture(LeagueType league)
        {
            Texture2D t;
            if (!m_rendered_cars.TryGetValue(car_key(m_is_in_career_mode, league), out t))
            {
                store_car_render(GSProxy.playerState.GetPaintKitDefinition(league));
                t = m_rendered_cars[car_key(m_is_in_career_mode, league)];
            }
            return t;
        }

        public Texture2D GetRenderedCarNumberTexture(LeagueType league)
        {
            Texture2D t;
            if (!m_rendered_numbers.TryGetValue(car_key(m_is_in_career_mode, league), out t))
            {
                store_number_render(GSProxy.playerState.GetPaintKitDefinition(league));
                t = m_rendered_numbers[car_key(m_is_in_career_mode, league)];
            }
            return t;
        }

        #endregion

        #region Outfit

        public int GetOutfitStyleCount()
        {
            return m_outfit_style_count;
        }

        public int GetHatStyleCount()
        {
            return m_hat_style_count;
        }

        public bool ReadyToBuildOutfit()
        {
            return m_enabled && m_mode == PaintkitMode.OutfitBuilder && m_outfit_target != null;
        }

        public void CreateLiveOutfitTexture()
        {
            CleanupLiveOutfitTexture();
            m_live_outfit = make_texture("Live Outfit Texture", OUTFIT_TEXTURE_SIZE, OUTFIT_TEXTURE_SIZE);
            m_live_hat = make_texture("Live Hat Texture", HAT_TEXTURE_SIZE, HAT_TEXTURE_SIZE);
        }

        public void CleanupLiveOutfitTexture()
        {
            destroy(ref m_live_outfit);
            destroy(ref m_live_hat);
        }

        public Texture GetLiveOutfitTexture()
        {
            return m_live_outfit;
        }

        public Texture GetLiveHatTexture()
        {
            return m_live_hat;
        }

        /// <summary>
        /// Paints the outfit and the hat into their render targets, then their decals.
        /// </summary>
        public void BuildOutfitTexture(OutfitDefinition def)
        {
            for (int i = 0; i < m_outfit_decals.Length; i++)
            {
                SetOneOutfitDecal((DecalOutfitGraphicGroups)i, i < def.decals.Length ? def.decals[i] : null);
            }

            if (m_outfit_target == null)
            {
                m_outfit_target = make_texture("Outfit Render Target", OUTFIT_TEXTURE_SIZE, OUTFIT_TEXTURE_SIZE);
            }
            if (m_hat_target == null)
            {
                m_hat_target = make_texture("Hat Render Target", HAT_TEXTURE_SIZE, HAT_TEXTURE_SIZE);
            }

            paint_three_bands(m_outfit_target, def.outfit_pinstripe_idx, def.pinstripe1_start, def.pinstripe2_start, def.pinstripe3_start);
            paint_three_bands(m_hat_target, def.outfit_hat_pinstripe_idx, def.hat_pinstripe1_start, def.hat_pinstripe2_start, def.hat_pinstripe3_start);
            for (int i = 0; i < m_outfit_decals.Length; i++)
            {
                paint_decal(i == (int)DecalOutfitGraphicGroups.HAT ? m_hat_target : m_outfit_target, m_outfit_decals[i], OUTFIT_DECAL_AREAS[i]);
            }
            m_outfit_target.Apply();
            m_hat_target.Apply();
            m_last_build_is_outfit = true;
        }

        /// <summary>
        /// Keeps the outfit's render for the custom car's pit crew uniform and helmet.
        /// </summary>
        public IEnumerator SaveOutfitCamTargetTexture(OutfitDefinition def)
        {
            BuildOutfitTexture(def);

            destroy(ref m_rendered_outfit);
            destroy(ref m_rendered_hat);
            m_rendered_outfit = copy_texture(m_outfit_target, "Outfit Render");
            m_rendered_hat = copy_texture(m_hat_target, "Hat Render");
            yield return null;
        }

        /// <summary>
        /// The saved outfit render, or null before an outfit is saved.
        /// </summary>
        public Texture GetRenderedOutfitTexture()
        {
            return m_rendered_outfit;
        }

        public Texture GetRenderedHatTexture()
        {
            return m_rendered_hat;
        }

        #endregion
    }
}
