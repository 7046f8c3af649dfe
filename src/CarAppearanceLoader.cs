/*
 * Builds ICarAppearance objects from three sources: bundled appearances described by a master
 * list, custom cars rendered from the player's paint kit, and appearances already held by the
 * network game model. SetupLoader must finish first, because it loads the master list that
 * LoadCarAppearance and GetDisplayName read for ordinary ids. LoadCarAppearance picks the source
 * from the id and returns a started coroutine whose last yielded value is the appearance. Each
 * bundle is loaded, read asynchronously and unloaded inside a single load. DestroyCarAppearance
 * frees bundle-loaded textures but leaves career and local custom appearances alone.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using DORNEMEX;
using DORNEMEX.CarManager;
using DORNEMEX.GameState;
using DORNEMEX.UI;
using DORNEMEX.UI.PaintKitTextureBuilder;
using DORNEMEX.Utility.AssetBundles;
using DORNEMEX.Utility.Coroutines;

using PaintKitDefinition = DORNEMEX.UI.PaintKitTextureBuilder.PaintKitCarTextureBuilder.PaintKitDefinition;

public class CarAppearanceLoader {
    /// <summary>
    /// Used when an appearance gives no spoiler color, and for every custom car: opaque dark gray
    /// with each color channel at 30 out of 255.
    /// </summary>
    public static readonly Color DEFAULT_SPOILER_COLOR = new Color(
        30.0f / 255, 30.0f / 255, 30.0f / 255, 1.0f);

    /// <summary>
    /// Set by SetupLoader and null until then, so GetById calls on it throw a
    /// NullReferenceException before that coroutine has finished.
    /// </summary>
    private MasterCarAppearanceList m_list;

    const string MASTER_BUNDLE_NAME = "MasterCarAppearanceList.rab";
    const string LIST_ASSET_NAME = "MasterCarAppearanceList.asset";

    const string BUNDLE_FOLDER_NAME = "CarAppearances/";

    const string CAREER_TIRE_COLOR = "BlackYellow";

    const string CUSTOM_DISPLAY_NAME = "My Car";
    const string DEFAULT_DISPLAY_NAME = "Null Paint Job Name";

    public CarAppearanceLoader() {
    }

    /// <summary>
    /// Returns the loaded asset cast to T, or null when the request produced nothing or an asset of
    /// another type; callers wait on the request before calling this.
    /// </summary>
    static T 
    get_abr_value<T>(AssetBundleRequest abr) where T : class {
        var v = abr.asset as T;
        return v;
    }

    /// <summary>
    /// Reads an image file from disk into a new texture, returning null instead of throwing on any
    /// read error. LoadImage replaces the 4x4 starting size and format with those of the decoded
    /// file.
    /// </summary>
    static Texture 
    load_texture_override(string filename) {
        byte[] bytes;

        try {
            bytes = System.IO.File.ReadAllBytes(filename);
        } catch (Exception) {
            return null;
        }

        if (bytes != null) {
            var ret = new Texture2D(4, 4, TextureFormat.DXT1, true, false);
            ret.LoadImage(bytes);
            ret.Apply();

            return ret;
        }

        return null;
    }

    /// <summary>
    /// Coroutine that fills m_list: it loads the master bundle, waits for the list asset, keeps it,
    /// then unloads the bundle again. It must complete before any bundled appearance is loaded or
    /// named.
    /// </summary>
    public IEnumerator
    SetupLoader() {
        yield return AssetBundleManager.LoadBundleAsync(
            BUNDLE_FOLDER_NAME + MASTER_BUNDLE_NAME);

        var abr = AssetBundleManager.GetAssetFromBundleAsync<MasterCarAppearanceList>(
                        BUNDLE_FOLDER_NAME + MASTER_BUNDLE_NAME, LIST_ASSET_NAME);

        yield return abr;

        m_list = get_abr_value<MasterCarAppearanceList>(abr);

        AssetBundleManager.UnloadBundle(
            BUNDLE_FOLDER_NAME + MASTER_BUNDLE_NAME);
    }

    /// <summary>
    /// Returns base_name unchanged; every display name in this class passes through it, so a change
    /// here reaches all of them.
    /// </summary>
    static string 
    make_display_name(string base_name) {
        return base_name;
    }

    /// <summary>
    /// Coroutine that loads one bundled appearance. It copies the plain fields from the list entry,
    /// then requests each texture from the entry's bundle in turn, waiting on each one. Finally it
    /// unloads the bundle and yields the finished CarAppearance as its last value. With
    /// load_pit_crew_assets false, the uniform and helmet stay null.
    /// </summary>
    static IEnumerator
    load_car_appearance(ICarAppearanceLoaderInfo info, bool load_pit_crew_assets) {
        string bundle_name = BUNDLE_FOLDER_NAME + info.bundleName;

        yield return AssetBundleManager.LoadBundleAsync(bundle_name);

        var car_appearance = new CarAppearance();

        // While this stays false, every texture below takes its bundle branch and no CarOverride
        // file is read.
        bool allow_overrides = false;

        car_appearance.id = info.id;
        car_appearance.league = info.league;
        car_appearance.model = info.carModel;
        car_appearance.tireColor = info.tireColor;

        car_appearance.car_number = info.carNumber;


        // Color.clear, with all channels zero, marks an unset spoiler color and is replaced by the
        // default.
        if (info.spoilerColor == Color.clear) {
            car_appearance.spoilerColor = DEFAULT_SPOILER_COLOR;
        } 
        
        else {
            car_appearance.spoilerColor = info.spoilerColor;
        }
        
        var base_name = info.displayName;

        // A null name falls back to DEFAULT_DISPLAY_NAME, but an empty string is kept as it is.
        if (base_name == null) {
            base_name = DEFAULT_DISPLAY_NAME;
        }

        var display_name = make_display_name(base_name);

        car_appearance.displayName = display_name;

        // Override files live in a CarOverride folder under the common streaming-assets path.
        string car_override_path = System.IO.Path.Combine(
            PlatformStreamingAssetsHelper.GetPath(
                PlatformStreamingAssetsHelper.Location.Common),
            "CarOverride");

        {
            // This suffix is shared by every override file for this league and model, both
            // lower-cased. For example, a league Foo with model Bar gives _foo_bar.jpg, so the
            // paint job override file is paintjob_foo_bar.jpg.
            var league_make_combo = 
                "_" + info.league.ToString().ToLower() 
                + "_" + info.carModel.ToString().ToLower() + ".jpg";

            var car_body_texture_override = System.IO.Path.Combine(
                car_override_path, "paintjob" + league_make_combo);

            var war_wagon_primary_texture_override = System.IO.Path.Combine(
                car_override_path, "warwagon_primary" + league_make_combo);

            var war_wagon_logo_texture_override = System.IO.Path.Combine(
                car_override_path, "warwagon_logo" + league_make_combo);

            var crew_texture_override = System.IO.Path.Combine(
                car_override_path, "crew" + league_make_combo);

            if (allow_overrides && System.IO.File.Exists(
                war_wagon_primary_texture_override)) 
            {
                car_appearance.warWagonPrimary = load_texture_override(
                    war_wagon_primary_texture_override);
            }
            
            else {
                var abr = AssetBundleManager.GetAssetFromBundleAsync<Texture>(
                    bundle_name, info.warWagonPrimary);

                yield return abr;

                car_appearance.warWagonPrimary = get_abr_value<Texture>(abr);
            }

            if (allow_overrides && System.IO.File.Exists(
                war_wagon_logo_texture_override)) 
            {
                car_appearance.warWagonLogo = 
                    load_texture_override(war_wagon_logo_texture_override);
            }
            
            else {
                var abr = AssetBundleManager.GetAssetFromBundleAsync<Texture>(
                 bundle_name, info.warWagonLogo);

                yield return abr;

                car_appearance.warWagonLogo = get_abr_value<Texture>(abr);
            }

            // Crew textures are requested only when asked for; the helmet has no override file and
            // always comes from the bundle.
            if (load_pit_crew_assets) {
                if (allow_overrides && System.IO.File.Exists(
                    crew_texture_override)) 
                {
                    car_appearance.uniform = load_texture_override(
                        crew_texture_override);
                }
                
                else {
                    var abr = AssetBundleManager.GetAssetFromBundleAsync<Texture>(
                        bundle_name, info.pitCrewUniform);

                    yield return abr;

                    car_appearance.uniform = get_abr_value<Texture>(abr);
                }

                {
                    var abr = AssetBundleManager.GetAssetFromBundleAsync<Texture>(
                    bundle_name, info.helmetName);

                    yield return abr;

                    car_appearance.helmet = get_abr_value<Texture>(abr);
                }
            } 
            
            else {
                car_appearance.uniform = null;
                car_appearance.helmet = null;
            }


            if (allow_overrides && System.IO.File.Exists(
                car_body_texture_override)) 
            {
                car_appearance.paintjob = load_texture_override(
                    car_body_texture_override);
            }
            
            else {
                var abr = AssetBundleManager.GetAssetFromBundleAsync<Texture>(
                    bundle_name, info.paintjobName);

                yield return abr;

                car_appearance.paintjob = get_abr_value<Texture>(abr);
            }
        }

        // The material, combined and normal maps are optional: a null or empty name skips the
        // request and leaves the field null.
        if (!string.IsNullOrEmpty(info.matmapName)) {
            var abr = AssetBundleManager.GetAssetFromBundleAsync<Texture>(
                bundle_name, info.matmapName);

            yield return abr;

            car_appearance.matmap = get_abr_value<Texture>(abr);
        }

        if (!string.IsNullOrEmpty(info.combinedmapName)) {
            var abr = AssetBundleManager.GetAssetFromBundleAsync<Texture>(
                bundle_name, info.combinedmapName);

            yield return abr;

            car_appearance.combinedmap = get_abr_value<Texture>(abr);
        }

        if (!string.IsNullOrEmpty(info.normalmapName)) {
            var abr = AssetBundleManager.GetAssetFromBundleAsync<Texture>(
                bundle_name, info.normalmapName);

            yield return abr;

            car_appearance.normalmap = get_abr_value<Texture>(abr);
        }

        {
            // The number sprite is requested unconditionally, unlike the optional maps above.
            var abr = AssetBundleManager.GetAssetFromBundleAsync<Sprite>(
                bundle_name, info.carNumberSprite);

            yield return abr;

            car_appearance.car_number_sprite = get_abr_value<Sprite>(abr);
        }

        // Every request above has already been awaited, so the bundle is unloaded only after all
        // its assets have been read.
        AssetBundleManager.UnloadBundle(bundle_name);

        yield return car_appearance;
    }

    /// <summary>
    /// Looks up career car number data by id through the game data provider;
    /// MakeCustomCarAppearance uses it for the numeric car number.
    /// </summary>
    static ICareerCarNumberInfo
    get_cni(CareerCarNumberId car_number) {
        ICareerCarNumberList list =
            GSProxy.gameState.GetGameDataProvider().careerCarNumberList;

        return list.GetById(car_number);
    }

    /// <summary>
    /// Loads the generic career war wagon textures, named by a prefix plus the car model, from
    /// their own bundle. Callers run LoadBundle, then LoadTextures, then UnloadBundle, as
    /// load_local_custom_car does.
    /// </summary>
    public class CustomCarWarWagonHelper {
        const string BUNDLE = "warwagoncareerdefaults.rab";

        const string PRIMARY_NAME = "PIT_CAREER_GENERIC_";
        const string LOGO_NAME = "PIT_CAREER_GENERIC_LOGO_";

        public class Textures {
            public Texture Primary;
            public Texture Logo;

            /// <summary>
            /// Only drops the two references; the textures themselves are not destroyed.
            /// </summary>
            public void Destroy() {
                this.Primary = this.Logo = null;
            }
        }

        static string get_bundle_name() {
            return BUNDLE_FOLDER_NAME + BUNDLE;
        }
        
        /// <summary>
        /// Polls each request once per frame until it is done, then yields a Textures object
        /// holding the primary and logo for the model as its last value.
        /// </summary>
        static IEnumerator load_textures(CarModel model) {
            var model_name = model.ToString();
            var dst = new Textures();

            {
                var abr = AssetBundleManager.GetAssetFromBundleAsync<Texture>(
                    get_bundle_name(), PRIMARY_NAME + model_name);

                while (!abr.isDone) {
                    yield return null;
                }

                dst.Primary = get_abr_value<Texture>(abr);
            }

            {
                var abr = AssetBundleManager.GetAssetFromBundleAsync<Texture>(
                    get_bundle_name(), LOGO_NAME + model_name);

                while (!abr.isDone) {
                    yield return null;
                }

                dst.Logo = get_abr_value<Texture>(abr);
            }

            yield return dst;
        }

        public static IEnumerator LoadBundle() {
            yield return AssetBundleManager.LoadBundleAsync(get_bundle_name());
        }

        public static void UnloadBundle() {
            AssetBundleManager.UnloadBundle(get_bundle_name());
        }

        /// <summary>
        /// Wraps load_textures so the caller can yield on it and then read the Textures through
        /// Value().
        /// </summary>
        public static ProductiveCoroutine<Textures> LoadTextures(
            DORNEMEX.CarManager.CarModel model) 
        {
            return new ProductiveCoroutine<Textures>(
                load_textures(model));
        }
    }

    /// <summary>
    /// Coroutine for career and local custom cars. It fetches the generic war wagon textures for
    /// the paint kit's model, then releases that bundle and any unused assets. It then takes the
    /// car, number, outfit and hat textures already rendered by PaintKitCarTextureBuilder for the
    /// paint kit's league, and yields the appearance built from them.
    /// </summary>
    static IEnumerator load_local_custom_car(
        CarAppearanceId id, PaintKitDefinition pkdef) 
    {
        yield return CustomCarWarWagonHelper.LoadBundle();

        var load_tex_result = CustomCarWarWagonHelper.LoadTextures(pkdef.model);
        yield return load_tex_result;

        CustomCarWarWagonHelper.Textures ww_tex = load_tex_result.Value();
        
        CustomCarWarWagonHelper.UnloadBundle();

        // Frees assets that are no longer referenced before the paint kit textures are read.
        yield return Resources.UnloadUnusedAssets();

        PaintKitCarTextureBuilder pkb = PaintKitCarTextureBuilder.Instance;

        Texture paintjob_of_flags =
            PaintKitCarTextureBuilder.Instance.GetRenderedCarTexture(
                pkdef.league);

        Texture2D carnumber =
            PaintKitCarTextureBuilder.Instance.GetRenderedCarNumberTexture(
                pkdef.league);

        Texture uniform =
            PaintKitCarTextureBuilder.Instance.GetRenderedOutfitTexture();

        Texture helmet =
            PaintKitCarTextureBuilder.Instance.GetRenderedHatTexture();

        yield return MakeCustomCarAppearance(
            pkdef, id, 
            ww_tex.Primary, ww_tex.Logo, paintjob_of_flags, carnumber,
            uniform, helmet
        );
    }

    /// <summary>
    /// Lets an appearance that already exists be returned through the same coroutine interface as
    /// loaded ones.
    /// </summary>
    static IEnumerator return_car_appearance(ICarAppearance ap) {
        yield return ap;
    }

    /// <summary>
    /// Builds a custom appearance for the current league's paint kit in which one 1x1 cyan texture
    /// serves as the war wagon primary, logo, paint job, car number and uniform; the helmet takes
    /// the default null.
    /// </summary>
    static ICarAppearance 
    make_bogus_car_appearance(CarAppearanceId id) {
        var league_type =
            LeagueManager.Instance.GetCurrentLeagueInfo().leagueType;

        var pk_def =
            GSProxy.playerState.GetPaintKitDefinition(league_type);

        var bogus_tex = new Texture2D(1, 1);
        bogus_tex.SetPixel(0, 0, Color.cyan);
        bogus_tex.Apply();

        return MakeCustomCarAppearance(
            pk_def, id,
            bogus_tex, bogus_tex, bogus_tex, bogus_tex, bogus_tex);
    }

    /// <summary>
    /// Chooses the source by id. Net custom ids use the network game model's appearance when both
    /// exist, and otherwise the cyan appearance from make_bogus_car_appearance. Career and local
    /// custom ids are built from the player's paint kit for the current league. Any other id is
    /// looked up in m_list and loaded from its bundle; load_pit_crew_assets only affects this last
    /// case.
    /// </summary>
    public DORNEMEXCoroutine<ICarAppearance>
    LoadCarAppearance(CarAppearanceId id, bool load_pit_crew_assets) {
        if (CarAppearanceId.IsLocalCustomAppearanceId(id)) {
            var current_league_name = LeagueManager.Instance
                .GetCurrentLeagueInfo().leagueType.ToString();

            var id_string = id.ToString();
        }

        if (CarAppearanceId.IsNetCustomAppearanceId(id)) {
            var gm = GSProxy.gameState.GetNetGameModel();

            if (gm != null) {
                var ap = gm.GetCarAppearance(id);

                if (ap != null) {
                    return DORNEMEXCoroutine<ICarAppearance>.Start(
                        "Returning car appearance", 
                        return_car_appearance(ap));
                }
            }

            return DORNEMEXCoroutine<ICarAppearance>.Start(
                "Returning bogus car appearance", 
                return_car_appearance(make_bogus_car_appearance(id)));
        }

        else if (id == CarAppearanceId.CAREER_ID ||
            CarAppearanceId.IsLocalCustomAppearanceId(id)) 
        {
            var league_type =
                LeagueManager.Instance.GetCurrentLeagueInfo().leagueType;

            var pk_def =
                GSProxy.playerState.GetPaintKitDefinition(league_type);

            return DORNEMEXCoroutine<ICarAppearance>.Start(
                "Loading Custom Car Appearance",
                load_local_custom_car(id, pk_def));
        }

        else {
            return DORNEMEXCoroutine<ICarAppearance>.Start(
                "Loading Car Appearance: " + id.ToString(),
                load_car_appearance(
                    m_list.GetById(id), load_pit_crew_assets));
        }
    }

    /// <summary>
    /// Frees the textures of an appearance. Career and local custom appearances return early, which
    /// leaves their paint kit textures alive; net custom and bundled ones are destroyed, with true
    /// allowing assets to be destroyed as well.
    /// </summary>
    public static void
    DestroyCarAppearance(ICarAppearance appearance) {
        if (appearance == null) {
            return;
        }

        var id = appearance.id;

        if (id == CarAppearanceId.CAREER_ID || CarAppearanceId.IsLocalCustomAppearanceId(id)) {
            return;
        }

        UnityEngine.Object.DestroyImmediate(appearance.warWagonPrimary, true);
        UnityEngine.Object.DestroyImmediate(appearance.warWagonLogo, true);

        UnityEngine.Object.DestroyImmediate(appearance.uniform, true);
        UnityEngine.Object.DestroyImmediate(appearance.helmet, true);

        UnityEngine.Object.DestroyImmediate(appearance.paintjob, true);
        UnityEngine.Object.DestroyImmediate(appearance.matmap, true);

        UnityEngine.Object.DestroyImmediate(appearance.combinedmap, true);
        UnityEngine.Object.DestroyImmediate(appearance.normalmap, true);

        // The shared generic number icon is kept. Any other sprite is destroyed together with its
        // texture, and the texture goes first, while the sprite can still be read.
        if (appearance.car_number_sprite != 
            UIAssetWarehouse.GetGenericCarNumberIcon()) 
        {
            UnityEngine.Object.DestroyImmediate(
                appearance.car_number_sprite.texture, true);

            UnityEngine.Object.DestroyImmediate(
                appearance.car_number_sprite, true);
        }
    }

    /// <summary>
    /// Assembles an appearance from ready-made textures and the paint kit: the number comes from
    /// the career number list, the tire color from the rim style, and the spoiler color is the
    /// default, with no material, combined or normal maps.
    /// </summary>
    public static CarAppearance MakeCustomCarAppearance(
        PaintKitDefinition pkdef, CarAppearanceId id,
        Texture warWagonPrimaryTexture, Texture warWagonLogoTexture,
        Texture paintjobTexture, Texture2D carnumberTexture,
        Texture uniformTexture=null, Texture helmetTexture=null) 
    {
        // pkdef.car_number is an id into the career number list, and cni.carNumber supplies the
        // number actually shown.
        var cni = get_cni(pkdef.car_number);

        // The number sprite covers the whole of carnumberTexture with a centered pivot, so
        // carnumberTexture must not be null.
        return new CarAppearance {
            id = id,
            league = pkdef.league,

            warWagonPrimary = warWagonPrimaryTexture,
            warWagonLogo = warWagonLogoTexture,
            uniform = uniformTexture,
            helmet = helmetTexture,

            paintjob = paintjobTexture,
            matmap = null,
            combinedmap = null,
            normalmap = null,

            model = pkdef.model,

            tireColor = 
                TireLoader.GetTireColorForCarAppearance(
                    (TireLoader.RIM_MAT_NAMES) pkdef.rim_style),

            spoilerColor = DEFAULT_SPOILER_COLOR,

            car_number = cni.carNumber,

            car_number_sprite = 
                Sprite.Create(
                    carnumberTexture, 
                    new Rect(0.0f, 0.0f, carnumberTexture.width, carnumberTexture.height),
                    new Vector2(0.5f, 0.5f)),

            displayName = make_display_name(CUSTOM_DISPLAY_NAME)
        };
    }

    /// <summary>
    /// Custom ids, whether local or network, all share the name My Car; other ids read the master
    /// list, so SetupLoader must have run.
    /// </summary>
    public string GetDisplayName(CarAppearanceId id) {
        if (CarAppearanceId.IsLocalCustomAppearanceId(id) || CarAppearanceId.IsNetCustomAppearanceId(id)) {
            return make_display_name(CUSTOM_DISPLAY_NAME);
        } 
        
        else {
            return m_list.GetById(id).displayName;
        }
    }
}
