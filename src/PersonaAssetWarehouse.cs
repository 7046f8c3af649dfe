using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DORNEMEX;
using DORNEMEX.Types;
using DORNEMEX.UI;
using DORNEMEX.Utility.AssetBundles;

/// <summary>
/// Holds the art of the personas of the loaded leagues: headshot and car number per persona art
/// id. Each league's art sits in its own bundle and is loaded right after the league's data store,
/// since the configs come from the store's persona lists. The player's own drivers have no art of
/// their own here.
/// </summary>
public static class PersonaAssetWarehouse
{
    private const string BUNDLE_PREFIX = "personas_";
    private const string BUNDLE_EXT = ".rab";
    private const string HEADSHOT_PREFIX = "Headshot_";
    private const string TEAM_LOGO_PREFIX = "TeamLogo_";
    private const string CAR_NUMBER_PREFIX = "CarNumber_";

    private class PersonaAssets
    {
        public Sprite headshot;
        public Sprite carNumber;
    }

    /// <summary>
    /// Keyed by the persona's assetId, so personas sharing art share one entry.
    /// </summary>
    private static Dictionary<PersonaId, PersonaAssets> s_assets = new Dictionary<PersonaId, PersonaAssets>();

    private static string get_bundle_name(LeagueType league)
    {
        return BUNDLE_PREFIX + league.ToString().ToLowerInvariant() + BUNDLE_EXT;
    }

    private static PersonaAssetConfig make_config(PersonaId asset_id, LeagueType league)
    {
        PersonaAssetConfig cfg = new PersonaAssetConfig();
        cfg._id = asset_id;
        cfg._league = league;
        cfg._bundle_name = get_bundle_name(league);
        cfg._headshot_name = HEADSHOT_PREFIX + asset_id.ToString();
        cfg._team_logo_name = TEAM_LOGO_PREFIX + asset_id.ToString();
        cfg._car_number_name = CAR_NUMBER_PREFIX + asset_id.ToString();
        return cfg;
    }

    /// <summary>
    /// One config per art id in the league's persona lists that no loaded league has given yet.
    /// </summary>
    private static void add_configs(List<PersonaAssetConfig> dst, IPersonaList list, LeagueType league)
    {
        if (list == null)
        {
            return;
        }

        for (int i = 0; i < list.Count; ++i)
        {
            PersonaId asset_id = list[i].assetId;
            if (PersonaId.IsPlayerPersonaId(asset_id) || s_assets.ContainsKey(asset_id) || dst.Exists(c => c._id == asset_id))
            {
                continue;
            }

            dst.Add(make_config(asset_id, league));
        }
    }

    private static List<PersonaAssetConfig> make_configs(LeagueType league)
    {
        List<PersonaAssetConfig> configs = new List<PersonaAssetConfig>();
        ILeagueDataProvider ds = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueDataProvider(league);
        if (ds == null)
        {
            return configs;
        }

        add_configs(configs, ds.personaList, league);
        add_configs(configs, ds.careerPersonaList, league);
        for (int i = 0; i < ds.fakeCareerPersonaLists.Count; ++i)
        {
            add_configs(configs, ds.fakeCareerPersonaLists[i], league);
        }

        return configs;
    }

    /// <summary>
    /// Coroutine. Loads the headshots and car numbers of the league's personas. The bundle is let
    /// go afterwards; the sprites stay until UnloadAssets.
    /// </summary>
    public static IEnumerator LoadAssetsForLeague(LeagueType league)
    {
        List<PersonaAssetConfig> configs = make_configs(league);
        if (configs.Count == 0)
        {
            yield break;
        }

        string bundle_name = get_bundle_name(league);
        yield return AssetBundleManager.LoadBundleAsync(bundle_name);

        for (int i = 0; i < configs.Count; ++i)
        {
            PersonaAssetConfig cfg = configs[i];
            PersonaAssets assets = new PersonaAssets();

            AssetBundleRequest req = AssetBundleManager.GetAssetFromBundleAsync<Sprite>(cfg._bundle_name, cfg._headshot_name);
            yield return req;
            assets.headshot = req.asset as Sprite;

            req = AssetBundleManager.GetAssetFromBundleAsync<Sprite>(cfg._bundle_name, cfg._car_number_name);
            yield return req;
            assets.carNumber = req.asset as Sprite;

            s_assets[cfg._id] = assets;
        }

        AssetBundleManager.UnloadBundle(bundle_name);
    }

    /// <summary>
    /// Coroutine. Drops every loaded sprite; LeagueManager reloads them league by league.
    /// </summary>
    public static IEnumerator UnloadAssets()
    {
        s_assets.Clear();
        yield return Resources.UnloadUnusedAssets();
    }

    private static PersonaAssets find(PersonaId asset_id)
    {
        PersonaAssets assets;
        if (asset_id == null || !s_assets.TryGetValue(asset_id, out assets))
        {
            return null;
        }

        return assets;
    }

    /// <summary>
    /// The player's drivers get the default custom headshot; a persona with no loaded art gives
    /// null.
    /// </summary>
    public static Sprite GetHeadshot(IPersona p)
    {
        PersonaId asset_id = p.assetId;
        if (PersonaId.IsPlayerPersonaId(asset_id))
        {
            return UIAssetWarehouse.GetCustomHeadshot();
        }

        PersonaAssets assets = find(asset_id);
        return assets != null ? assets.headshot : null;
    }

    /// <summary>
    /// Looks the persona up in the loaded leagues to find its art; null for an unknown persona.
    /// </summary>
    public static Sprite GetHeadshotImageByPersonaId(PersonaId id)
    {
        if (PersonaId.IsPlayerPersonaId(id))
        {
            return UIAssetWarehouse.GetCustomHeadshot();
        }

        IPersona p = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetPersonaFromAnyLeagueByPersonaId(id);
        return p != null ? GetHeadshot(p) : null;
    }

    /// <summary>
    /// Null for the player's drivers, whose number is drawn from their paint kit, and for a
    /// persona with no loaded art.
    /// </summary>
    public static Sprite GetCarNumberImage(IPersona p)
    {
        PersonaAssets assets = find(p.assetId);
        return assets != null ? assets.carNumber : null;
    }
}
