/*
 * ScriptableObject asset holding one track's data. This covers day and night asset bundles, map
 * data, names, length, type and banking, league suitability, ranking categories, logo, and fog
 * settings. Almost every member is an explicit ITrackInfo implementation, so callers reach the
 * data through the interface. A few members derive values instead of returning fields: the spotter
 * type strips dirt bits, the override list is wrapped read-only, and league recommendation
 * switches over three per-league flags. SortByName is a static comparison for ordering tracks by
 * display name.
 */
using System.Collections.Generic;
using UnityEngine;
using DORNEMEX;
using DORNEMEX.GameState;
using DORNEMEX.TrackData;
using DORNEMEX.Utility.AssetBundles;

[System.Serializable]
public class TrackInfo : ScriptableObject, ITrackInfo
{
        /// <summary>
        /// Asset bundle and scene names used for the daytime version of the track.
        /// </summary>
        [SerializeField]
        private DORNEMEX.TrackData.TrackAssetInfo    _dayAssets                      = null;

        /// <summary>
        /// Asset bundle and scene names used for the night version of the track.
        /// </summary>
        [SerializeField]
        private DORNEMEX.TrackData.TrackAssetInfo    _nightAssets                    = null;
    
        [SerializeField]
        private TrackMapData                    _trackMapData                   = null;

        /// <summary>
        /// Read by the loading-screen provider to build the screenshot asset name.
        /// </summary>
        [SerializeField]
        private string                         _resourceId                      = null;

        /// <summary>
        /// The track id comes from this asset, so it must be assigned for the id getter to work.
        /// </summary>
        [SerializeField]
        private TrackIdAsset                   _id_asset                        = null;

        [SerializeField]
        private string                         _trackName                       = null;

        [SerializeField]
        private string                         _fullName                        = null;

        [SerializeField]
        private float                          _trackLength                     = 0.0f;

        [SerializeField]
        private string                         _location                        = null;

        [SerializeField]
        private Vector2Int                     _attendanceRange;

        [SerializeField]
        private DORNEMEX.TrackData.TrackType         _trackType;

        [SerializeField]
        private DORNEMEX.TrackData.TrackBankingType  _trackBankingType;

        [SerializeField]
        private CareerTrackUpgradeType          _careerTrackUpgradeType;

        [SerializeField]
        private TeamChassisType                 _preferredChassisType;

        /// <summary>
        /// Per-league replacements for the track type's display name. They are searched in order by
        /// TrackDataUtil.
        /// </summary>
        [SerializeField]
        private TrackTypeNameLeagueOverride[]   _trackTypeNameLeagueOverrides   = null;

        [SerializeField]
        private DriverRankingCategory           _driverRankingCategory;

        [SerializeField]
        private HighLineCategory                _highlineCategory;

        /// <summary>
        /// The suitability flags below are read only by IsRecommendedForLeague.
        /// </summary>
        [SerializeField]
        private bool                           _isSuitableForCup                = false;

        [SerializeField]
        private bool                           _isSuitableForXfinity            = false;

        [SerializeField]
        private bool                           _isSuitableForTruck              = false;

        [SerializeField]
        private bool                           _mirrorPitBoxes                  = false;

        [SerializeField]
        private Sprite                         _logoTextureSprite               = null;

        [SerializeField]
        private FogSettings m_day_fog_settings = default(FogSettings);
        
        [SerializeField]
        private FogSettings m_night_fog_settings = default(FogSettings);

        /// <summary>
        /// Day and night fog colors start from the same value until set in the inspector.
        /// </summary>
        [SerializeField]
        private Color       m_day_fog_color = new Color( 113.0f / 255.0f, 108 / 255.0f, 103 / 255.0f, 1.0f );

        [SerializeField]
        private Color       m_night_fog_color = new Color( 113.0f / 255.0f, 108 / 255.0f, 103 / 255.0f, 1.0f );

        #region ITrackInfo impl

        /// <summary>
        /// Explicit interface implementation. None of these members can be called on a TrackInfo
        /// reference without casting to ITrackInfo.
        /// </summary>
        string                                  ITrackInfo.resourceId               { get { return _resourceId; }}
        TrackAssetInfo                          ITrackInfo.dayAssets                { get { return _dayAssets; }}
        TrackAssetInfo                          ITrackInfo.nightAssets              { get { return _nightAssets; }}
        TrackMapData                            ITrackInfo.trackMapData             { get { return _trackMapData; }}
        DORNEMEX.TrackData.TrackType                  ITrackInfo.trackType                { get { return _trackType; }}
        DORNEMEX.TrackData.TrackBankingType           ITrackInfo.trackBankingType         { get { return _trackBankingType; }}
        /// <summary>
        /// Removes the DIRT_SHORT bits from the stored type, so a dirt track reports its type
        /// without those bits.
        /// </summary>
        DORNEMEX.TrackData.TrackType                  ITrackInfo.spotterTrackType         { get { return TrackDataUtil.GetTrackTypeIgnoringDirtBit( _trackType ); }}
        CareerTrackUpgradeType                  ITrackInfo.careerTrackUpgradeType   { get { return _careerTrackUpgradeType; }}
        TeamChassisType                         ITrackInfo.preferredChassisType     { get { return _preferredChassisType; }}

        /// <summary>
        /// Wraps the array in a read-only view on each call, without copying it. A null array stays
        /// null, so override lookups fall back to the generic type name.
        /// </summary>
        IList<TrackTypeNameLeagueOverride>		ITrackInfo.trackTypeNameLeagueOverrides  { get { return (_trackTypeNameLeagueOverrides != null) ? System.Array.AsReadOnly( _trackTypeNameLeagueOverrides ) : null; }}

        DORNEMEX.TrackData.DriverRankingCategory     ITrackInfo.driverRankingCategory    { get { return _driverRankingCategory; }}
        DORNEMEX.TrackData.HighLineCategory          ITrackInfo.highlineCategory         { get { return _highlineCategory; }}

        string                                   ITrackInfo.trackName                { get { return _trackName; }}
        string                                   ITrackInfo.fullName                 { get { return _fullName; }}
        string                                   ITrackInfo.location                 { get { return _location; }}
        Vector2Int								ITrackInfo.attendanceRange 			{ get { return _attendanceRange; }}
        float                                   ITrackInfo.trackLength              { get { return _trackLength; }}
        Sprite                                  ITrackInfo.logoTexture              { get { return _logoTextureSprite; } }
        bool									ITrackInfo.mirrorPitBoxes			{ get { return _mirrorPitBoxes; }}

        FogSettings                             ITrackInfo.dayFogSettings           { get { return m_day_fog_settings; } }
        Color                                   ITrackInfo.dayFogColor              { get { return m_day_fog_color; } }
        FogSettings                             ITrackInfo.nightFogSettings         { get { return m_night_fog_settings; } }
        Color                                   ITrackInfo.nightFogColor            { get { return m_night_fog_color; } }

        /// <summary>
        /// Reads the id from the assigned id asset, so an unassigned _id_asset makes this getter
        /// fail.
        /// </summary>
        TrackId                                 IIdResourceType<TrackId>.id         { get { return _id_asset.id; }}

        /// <summary>
        /// Only CUP, XFINITY and TRUCK have flags. Every other league, dirt included, returns
        /// false.
        /// </summary>
        bool                                    ITrackInfo.IsRecommendedForLeague( LeagueType l )
        { 
            switch (l)
            {
                case LeagueType.CUP:
                return _isSuitableForCup;

                case LeagueType.XFINITY:
                return _isSuitableForXfinity;

                case LeagueType.TRUCK:
                return _isSuitableForTruck;
            }

            return false;
        }

        #endregion  // ITrackInfo impl

        // OTHER

        public static int SortByName( ITrackInfo a, ITrackInfo b )
        {
            // Asterisks are removed before comparing, so "*Alpha" and "Alpha" compare as equal and
            // "*Beta" sorts after "Alpha". The comparison uses string.Compare's culture-sensitive
            // ordering, and the signature fits Comparison<ITrackInfo> for List.Sort.
            string name_a = a.trackName.Replace("*", string.Empty);
            string name_b = b.trackName.Replace("*", string.Empty);

            return string.Compare(name_a, name_b);
        }
}
