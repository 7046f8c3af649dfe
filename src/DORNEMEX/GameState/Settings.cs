using System;

namespace DORNEMEX.GameState
{
    /// <summary>
    /// Holds the player's settings. The saved block is the Data object itself, and a load adopts
    /// the loaded object.
    /// </summary>
    public class Settings
    {
        /// <summary>
        /// Which sessions a race weekend runs before the race: practice, qualifying (full or
        /// quick), both, or none.
        /// </summary>
        public enum PQRSetting
        {
            OFF,
            PRACTICE_QUICK_QUALIFY,
            PRACTICE_QUALIFY,
            QUICK_QUALIFY,
            QUALIFY,
            RACE_ONLY
        }

        /// <summary>
        /// Where sound can be played; a platform's caps may hold several.
        /// </summary>
        [Flags]
        public enum SpeakerOutput
        {
            NONE = 0,
            SPEAKERS = 1,
            CONTROLLER = 2,
            HEADPHONES = 4
        }

        /// <summary>
        /// The player's skill preset; it picks the default track settings (see
        /// TrackSettingsDefaults).
        /// </summary>
        public enum Experience
        {
            Beginner,
            Normal,
            Skilled,
            Expert
        }

        /// <summary>
        /// What the hat over the car ahead shows: nothing, the driver's name and position, or those
        /// and the rival, friend, hot and cold icons.
        /// </summary>
        public enum CarHatSetting
        {
            OFF,
            SIMPLE,
            FULL
        }

        /// <summary>
        /// How a wheel player changes gear: with the paddles, or with a shifter (free shifting).
        /// </summary>
        public enum ShiftType
        {
            PADDLES,
            SHIFTER
        }

        /// <summary>
        /// The settings each local player keeps for themselves.
        /// </summary>
        [Serializable]
        public class PerPlayerSettings
        {
            public PhysType.CameraTypeEnum cameraType;

            public bool automaticTransmission;
            public PhysType.ABSBraking absBraking;

            /// <summary>
            /// Degrees the wheel turns lock to lock (one of the wheel rotation ranges the controller
            /// settings offer).
            /// </summary>
            public int steeringRange;

            public ShiftType wheelShiftType;
            public bool wheelClutchOn;

            /// <summary>
            /// How fast the pedals reach full throttle and brake, as the physics reads them.
            /// </summary>
            public float throttleRate;
            public float brakeRate;

            public PerPlayerSettings()
            {
                automaticTransmission = true;
                absBraking = PhysType.ABSBraking.AB_LOW;
                steeringRange = 900;
                throttleRate = 1.0f;
                brakeRate = 1.0f;
            }
        }

        /// <summary>
        /// The player's settings as saved: the session choice of each mode, the skill preset, the
        /// age check, the audio levels, the driving aids, the AI and draft settings and one
        /// PerPlayerSettings per local player.
        /// </summary>
        [Serializable]
        public class Data
        {
            /// <summary>
            /// The track rating a player without any recorded rating is given (on the rating
            /// scale that starts at 85).
            /// </summary>
            private const int DEFAULT_RATING = 95;

            public PQRSetting racePracticeQualify;
            public PQRSetting championshipPracticeQualify;
            public PQRSetting careerPracticeQualify;

            public Experience experience;

            public bool playerAgeIsVerified;

            public int defaultRating;

            public PerPlayerSettings[] perPlayerSettings;

            public CarHatSetting carHats;

            /// <summary>
            /// 0 turns the depth of field of replays off.
            /// </summary>
            public int replayDepthOfFieldEnabled;

            /// <summary>
            /// Scale of the interface on screen; 1 is the layout size.
            /// </summary>
            public float screenScaleFactor;

            /// <summary>
            /// Audio levels, each 0 (silent) to 10: music in the menus, music while racing, the
            /// sound effects and the spotter.
            /// </summary>
            public int musicVolume;
            public int raceMusicVolume;
            public int effectsVolume;
            public int spotterVolume;

            /// <summary>
            /// The driving aid preset in use, and the levels (0 to 1 in steps of 0.05, one per
            /// VSDrivingAids.DrivingAid) of the CUSTOM preset.
            /// </summary>
            public VSDrivingAids.Preset drivingAidPreset;
            public float[] customDrivingAids;

            /// <summary>
            /// How strongly the draft pulls, on superspeedways and on the other tracks.
            /// </summary>
            public PhysType.DraftInfluenceFactor draftFactorSuperSpeedway;
            public PhysType.DraftInfluenceFactor draftFactorOther;

            /// <summary>
            /// How the AI drivers race.
            /// </summary>
            public PhysType.AIPackSpread aiPackSpread;
            public PhysType.AIStability aiStability;
            public PhysType.AIRecovery aiRecovery;
            public PhysType.AIStartingGridSpread aiStartingGridSpread;
            public PhysType.AIMechanicalFailures aiMechanicalFailures;
            public PhysType.AITireWear aiTireWear;
            public PhysType.AIFuelConsumption aiFuelConsumption;

            /// <summary>
            /// How much the player's car is helped to recover from an impact.
            /// </summary>
            public PhysType.PlayerCollisionRecoveryAid playerCollisionRecoveryAid;

            /// <summary>
            /// Whether AI drivers pair up with the player in the draft.
            /// </summary>
            public bool enableDraftBuddies;

            public Data()
            {
                racePracticeQualify = PQRSetting.OFF;
                championshipPracticeQualify = PQRSetting.OFF;
                careerPracticeQualify = PQRSetting.OFF;

                experience = Experience.Normal;
                playerAgeIsVerified = false;
                defaultRating = DEFAULT_RATING;
                carHats = CarHatSetting.FULL;
                replayDepthOfFieldEnabled = 1;
                screenScaleFactor = 1.0f;

                musicVolume = 10;
                raceMusicVolume = 10;
                effectsVolume = 10;
                spotterVolume = 10;

                drivingAidPreset = VSDrivingAids.Preset.INTERMEDIATE;
                customDrivingAids = new float[(int)VSDrivingAids.DrivingAid.Num];
                for (int i = 0; i < customDrivingAids.Length; ++i)
                {
                    customDrivingAids[i] = VSDrivingAids.GetDrivingAid(VSDrivingAids.Preset.INTERMEDIATE, (VSDrivingAids.DrivingAid)i);
                }

                draftFactorSuperSpeedway = PhysType.DraftInfluenceFactor.DIF_NORMAL;
                draftFactorOther = PhysType.DraftInfluenceFactor.DIF_NORMAL;
                aiPackSpread = PhysType.AIPackSpread.AIPS_NORMAL;
                aiStability = PhysType.AIStability.Normal;
                aiRecovery = PhysType.AIRecovery.Normal;
                aiStartingGridSpread = PhysType.AIStartingGridSpread.Normal;
                aiMechanicalFailures = PhysType.AIMechanicalFailures.Normal;
                aiTireWear = PhysType.AITireWear.ATW_NORMAL;
                aiFuelConsumption = PhysType.AIFuelConsumption.AFC_NORMAL;
                playerCollisionRecoveryAid = PhysType.PlayerCollisionRecoveryAid.PCRA_NORMAL;
                enableDraftBuddies = true;

                perPlayerSettings = new PerPlayerSettings[Consts.MAX_PLAYERS];
                for (int i = 0; i < perPlayerSettings.Length; ++i)
                {
                    perPlayerSettings[i] = new PerPlayerSettings();
                }
            }
        }

        private Data m_data;

        public Settings()
        {
            m_data = new Data();
        }

        public Data Get()
        {
            return m_data;
        }

        public object GetSaveData()
        {
            return m_data;
        }

        /// <summary>
        /// Anything that is not a Data leaves the current settings in place and returns false.
        /// </summary>
        public bool NotifyLoad(object o)
        {
            Data d = o as Data;
            if (d == null)
            {
                return false;
            }

            m_data = d;
            return true;
        }
    }
}
