/*
 * Holds per-save game state: race settings with experience-based defaults, the player's car
 * upgrades, and the wallet. TrackSettingsDefaults fills a TrackSettings.Data from an experience
 * level. TrackSettings starts from the Normal defaults, overrides the AI when competition mode is
 * on, and swaps its data on load. UpgradeCollection records upgrades with optional scale factors
 * and, on request, rebuilds CarUpgrades from the default car by summing base, competition and
 * owned upgrade deltas for a track type. Wallet keeps its balance and lifetime earnings within
 * 0..MAX_MONEY through long arithmetic and clamping, and the three stateful classes each hand out
 * save data and accept a load notification.
 */
using System;
using System.Collections.Generic;
using DORNEMEX.GameState;
using NHostData;


namespace DORNEMEX.GameState
{
    public static class TrackSettingsDefaults
    {
        /// <summary>
        /// Tire wear, grip falloff, stages and wear factor are the same for every level; the other
        /// five fields depend on the experience. custom_ai is copied from the AI table so it
        /// matches the chosen level, e.g. HARD gives 95. Any experience other than Beginner, Normal
        /// or Skilled takes the last branch, with LEGEND, full damage and strict yellows.
        /// </summary>
        public static void SetDefaultsForExperience(TrackSettings.Data dst, Settings.Experience e)
        {
            dst.playerTireWear = PhysType.PlayerTireWear.PTW_NORMAL;
            dst.playerTireWearGripFalloff = PhysType.PlayerTireWearGripFalloff.PTG_NORMAL;

            dst.enableStages = TrackSettingsConfig.EnableStagesType.DISABLED;
            dst.wearFactor = TrackSettingsConfig.WearFactorType.WEAR_1X;


            if (e == Settings.Experience.Beginner)
            {
                dst.aiFactor = TrackSettingsConfig.AIFactorType.EASY;
                dst.custom_ai = TrackSettingsConfig.GetAIFactorInfo(dst.aiFactor).value;
                dst.damage = TrackSettingsConfig.DamageSettings.NO_DAMAGE;
                // The cast picks LENGTH_2 (15%) in career mode and LENGTH_1 (10%) otherwise.
                dst.raceLength = (TrackSettingsConfig.RaceLengthType) (GSProxy.IsCareerMode() ? 15 : 10);
                dst.flag = TrackSettingsConfig.FlagSettingsType.NO_FLAGS;
            }
            else if (e == Settings.Experience.Normal)
            {
                dst.aiFactor = TrackSettingsConfig.AIFactorType.NORMAL;
                dst.custom_ai = TrackSettingsConfig.GetAIFactorInfo(dst.aiFactor).value;
                dst.damage = TrackSettingsConfig.DamageSettings.LIGHT_DAMAGE;
                dst.raceLength = TrackSettingsConfig.RaceLengthType.LENGTH_4;
                dst.flag = TrackSettingsConfig.FlagSettingsType.NO_FLAGS;
            }
            else if (e == Settings.Experience.Skilled)
            {
                dst.aiFactor = TrackSettingsConfig.AIFactorType.HARD;
                dst.custom_ai = TrackSettingsConfig.GetAIFactorInfo(dst.aiFactor).value;
                dst.damage = TrackSettingsConfig.DamageSettings.LIGHT_DAMAGE;
                dst.raceLength = TrackSettingsConfig.RaceLengthType.LENGTH_5;
                dst.flag = TrackSettingsConfig.FlagSettingsType.ALL_FLAGS;
            }
            else
            {
                dst.aiFactor = TrackSettingsConfig.AIFactorType.LEGEND;
                dst.custom_ai = TrackSettingsConfig.GetAIFactorInfo(dst.aiFactor).value;
                dst.damage = TrackSettingsConfig.DamageSettings.FULL_DAMAGE;
                dst.raceLength = TrackSettingsConfig.RaceLengthType.LENGTH_5;
                dst.flag = TrackSettingsConfig.FlagSettingsType.ALL_FLAGS_STRICT_YELLOWS;
            }
        }

        public static TrackSettings.Data MakeDefaults(Settings.Experience e)
        {
            var ret = new TrackSettings.Data();
            SetDefaultsForExperience(ret, e);
            return ret;
        }
    }

    public class TrackSettings
    {
        /// <summary>
        /// The settings as saved. Every field is an enum or int, so MemberwiseClone yields a fully
        /// independent copy.
        /// </summary>
        [Serializable]
        public class Data
        {
            public TrackSettingsConfig.AIFactorType aiFactor;
            public int custom_ai;
            public TrackSettingsConfig.DamageSettings damage;
            public TrackSettingsConfig.RaceLengthType raceLength;
            public TrackSettingsConfig.WearFactorType wearFactor;
            public PhysType.PlayerTireWear playerTireWear;
            public PhysType.PlayerTireWearGripFalloff playerTireWearGripFalloff;
            public TrackSettingsConfig.FlagSettingsType flag;
            public TrackSettingsConfig.EnableStagesType enableStages;

            public bool ShouldUsePlayerSettingAI()
            {
                return (true);
            }
            
            public Data Clone()
            {
                return (Data) this.MemberwiseClone();
            }

            /// <summary>
            /// Set and IsEqual cover seven fields; playerTireWear and playerTireWearGripFalloff are
            /// neither copied nor compared.
            /// </summary>
            public void Set(Data d)
            {
                this.aiFactor = d.aiFactor;
                this.custom_ai = d.custom_ai;
                this.damage = d.damage;
                this.raceLength = d.raceLength;
                this.wearFactor = d.wearFactor;
                this.flag = d.flag;
                this.enableStages = d.enableStages;
            }

            public bool IsEqual(Data d)
            {
                return this.aiFactor == d.aiFactor && this.custom_ai == d.custom_ai && this.damage == d.damage &&
                       this.raceLength == d.raceLength && this.wearFactor == d.wearFactor && this.flag == d.flag &&
                       this.enableStages == d.enableStages;
            }
        }
        
        private Data m_data;

        public TrackSettings()
        {
            m_data = TrackSettingsDefaults.MakeDefaults(Settings.Experience.Normal);
        }

        /// <summary>
        /// Without competition mode, the stored instance itself is returned, so any change the
        /// caller makes goes straight into the saved settings. In competition mode, a clone is
        /// returned with the AI forced to CUSTOM at strength 105, leaving the stored choice
        /// untouched. GetTrophyDifficultyLevel maps 105 to LEGEND, because 105 reaches LEGEND's
        /// value but not CUSTOM's 150.
        /// </summary>
        public Data Get()
        {
            var ret = m_data;

            if (CompetitionMode.IsCompetitionModeEnabled())
            {
                ret = m_data.Clone();

                ret.custom_ai = 105;
                ret.aiFactor = TrackSettingsConfig.AIFactorType.CUSTOM;
            }

            return ret;
        }

        public object GetTrackSettingsSaveData()
        {
            return m_data;
        }

        /// <summary>
        /// Accepts only a TrackSettings.Data; anything else, including null, keeps the current
        /// settings and returns false. The loaded object is used as is, not copied.
        /// </summary>
        public bool NotifyTrackSettingsLoad(object o)
        {
            var d = o as Data;
            if (d != null)
            {
                m_data = d;
                return true;
            }

            return false;
        }
    }


    /// <summary>
    /// Per-upgrade multipliers for an upgrade's deltas; the constructor's 1.0 values leave the
    /// deltas unscaled.
    /// </summary>
    [Serializable]
    public class UpgradeModAmount
    {
        public float mass;
        public float power;
        public float drag;
        public float grip;
        public float downforce;
        public float pitcrew_speed;
        public float pitcrew_accuracy;
        public float damage;

        public UpgradeModAmount()
        {
            mass = 1.0f;
            power = 1.0f;
            drag = 1.0f;
            grip = 1.0f;
            downforce = 1.0f;
            pitcrew_speed = 1.0f;
            pitcrew_accuracy = 1.0f;
            damage = 1.0f;
        }
    }

    /// <summary>
    /// Pairs an owned upgrade id with its scale factors. The empty constructor leaves both null,
    /// and a null modAmount is treated as all 1.0 when car upgrades are built.
    /// </summary>
    [Serializable]
    public class ScaledUpgrade
    {
        public UpgradeId id;
        public UpgradeModAmount modAmount;


        public ScaledUpgrade(UpgradeId upgrade, UpgradeModAmount mod_amount)
        {
            id = upgrade;
            modAmount = mod_amount;
        }

        public ScaledUpgrade()
        {
        }
    }


    public class UpgradeCollection : IUpgradeCollection
    {
        [Serializable]
        private class Data
        {
            public List<ScaledUpgrade> upgrades;
        }

        private Data m_data;

        public UpgradeCollection()
        {
            m_data = new Data();
            m_data.upgrades = new List<ScaledUpgrade>();
        }

        // This is a fun one.
        // Basically what we need to do here is take a set of upgrade delta data,
        // which is _encoded_ as differences from a 'base level car' - so 
        // calculate all of these mods against the base level car instance.
        // But, because the nature of the specified upgrades is a difference, 
        // this means we need to subtract the value of some deltas from the base level
        // car when calculating the 'total upgrades'.

        private void apply_deltas_to_car_upgrades( ref CarUpgrades u, DORNEMEX.UpgradeData.ICarUpgradeDeltas d, DORNEMEX.TrackData.TrackType track_type, UpgradeModAmount mod_amt )
        {
            // A null mod_amt, as passed for base and competition upgrades, means no scaling. Every
            // field is added to, never set, so the result is the sum of all deltas applied so far.
            // For example, on an ordinary track a power_factor delta of 0.1 with a power
            // multiplier of 0.5 adds 0.05.
            float power_mod = ((mod_amt == null) ? 1.0f : mod_amt.power);
            float mass_mod = ((mod_amt == null) ? 1.0f : mod_amt.mass);
            float drag_mod = ((mod_amt == null) ? 1.0f : mod_amt.drag);
            float grip_mod = ((mod_amt == null) ? 1.0f : mod_amt.grip);
            float downforce_mod = ((mod_amt == null) ? 1.0f : mod_amt.downforce);
            float pitcrew_speed_mod =  ((mod_amt == null) ? 1.0f : mod_amt.pitcrew_speed);
            float pitcrew_accuracy_mod =  ((mod_amt == null) ? 1.0f : mod_amt.pitcrew_accuracy);
            float damage_mod = ((mod_amt == null)? 1.0f : mod_amt.damage);

            // REDLINE IS UNIFORMLY APPLIED
            u.redline_factor     += d.redline_factor;

            // MULTIPLIER FACTORS:
            u.torque_peak_rpm_factor += d.torque_peak_rpm_factor * power_mod;
            u.power_peak_rpm_factor += d.power_peak_rpm_factor * power_mod;
            u.mass_factor += d.mass_factor * mass_mod;
            u.front_downforce += d.front_downforce * downforce_mod;
            u.rear_downforce += d.rear_downforce * downforce_mod;

            // THERE IS DESIGN DECISION HERE WITH BRAKE FORCES, PIT STOPS, TIRE WEAR AND COMPLIANCE
            // COMPLIANCE IS NEUTRAL FOR NONE OR INSTALLED SUSPENSION, AND RACED TIRES.
            u.front_compliance  += ( d.front_compliance );
            u.rear_compliance  += ( d.rear_compliance );

            // Compliance, brake force and breakdown deltas are added unscaled, like redline.
            u.brake_force += d.brake_force;

            // MIN-MAX & ADDITION    DAMAGE
            // The scale applies to this upgrade's delta only, not to what earlier upgrades added.
            u.damage_factor+=d.damage_factor * damage_mod;

            // MIN-MAX & ADDITION    BREAKDOWNS
            u.breakdown_factor+=d.breakdown_factor;

            u.pitcrew_speed+=d.pitcrew_speed * pitcrew_speed_mod;

            u.pitcrew_accuracy+=d.pitcrew_accuracy * pitcrew_accuracy_mod;

            // The track type selects which power, drag and grip deltas apply. Dirt tracks use the
            // dirt power and grip deltas with the ordinary drag delta. Superspeedways use the ss
            // power and drag deltas with ordinary grip, and all other tracks use the ordinary
            // ones.
            if (TrackDataUtil.IsTrackTypeDirt(track_type))
            {
                u.power_factor+=d.dirt_power_factor * power_mod;

                u.front_grip+=d.dirt_front_grip * grip_mod;
                u.rear_grip+=d.dirt_rear_grip * grip_mod;

                u.drag_factor+= d.drag_factor * drag_mod;

            }
            else if (track_type == DORNEMEX.TrackData.TrackType.SUPERSPEEDWAY)
            {
                u.power_factor+=d.ss_power_factor * power_mod;
                u.drag_factor+=d.ss_drag_factor * drag_mod;
                u.front_grip+=d.front_grip * grip_mod;
                u.rear_grip+=d.rear_grip * grip_mod;
            }
            else
            {
                u.power_factor+=d.power_factor * power_mod;
                u.drag_factor+=d.drag_factor * drag_mod;
                u.front_grip+=d.front_grip * grip_mod;
                u.rear_grip+=d.rear_grip * grip_mod;
            }
        }

        private static bool upgrade_list_contains( IUpgradeList l, Func<IUpgradeInfo, bool> f )
        {
            foreach( IUpgradeInfo i in l )
            {
                if( f( i ) ) { return true; }
            }
            return false;
        }

        private static void sanity_check_upgrade_list( IUpgradeList l )
        {
        }

        /// <summary>
        /// Matches by id only, so recorded scale factors play no part here.
        /// </summary>
        private bool upgrades_contains( UpgradeId upgrade )
        {
            return (m_data.upgrades.Find(u => u.id == upgrade) != null);
        }

        
        
        

        public bool HasUpgrade(UpgradeId upgrade)
        {
            return upgrades_contains( upgrade );
            
        }

        /// <summary>
        /// The prerequisite is checked through Log.AssertSlow before the add. Ids are not checked
        /// for duplicates, so adding one twice applies its deltas twice in GetCarUpgrades.
        /// </summary>
        public void AddUpgrade(UpgradeId upgrade, UpgradeModAmount upgrade_mod_amount)
        {
            var u = GSProxy.gameState.GetGameDataProvider().upgradeList.GetById( upgrade );

            if( u.hasPrerequisite )
            {
                DORNEMEX.Log.AssertSlow( upgrades_contains( u.prerequisite ), $"Error - cannot apply {upgrade} until {u.prerequisite} has been applied!" );
            }

            m_data.upgrades.Add( new ScaledUpgrade( upgrade, upgrade_mod_amount ) );
        }

        /// <summary>
        /// The result is rebuilt from the default car on every call, so nothing accumulates between
        /// calls and a change in competition mode shows up on the next call. BASE upgrades are
        /// always applied and COMPETITION ones only while competition mode is on, each unscaled.
        /// Then every owned upgrade is applied in insertion order with its own scale factors.
        /// </summary>
        public CarUpgrades GetCarUpgrades(DORNEMEX.TrackData.TrackType track_type)
        {
            var ret = CarDataProvider.MakeDefaultUpgrade();

            // load up the default upgrades present on all race cars, every time:
            var upgList = GSProxy.gameState.GetGameDataProvider().upgradeList;
            
            sanity_check_upgrade_list( upgList );

            // apply the base / pilot / 'mandated by script / rules' upgrades.
            foreach( IUpgradeInfo i in upgList )
            {
                
                if (i.type == DORNEMEX.UpgradeData.UpgradeType.BASE
                 ) {
                    apply_deltas_to_car_upgrades( ref ret, i.upgradeDeltas, track_type, null );
                }
                else if (i.type == DORNEMEX.UpgradeData.UpgradeType.COMPETITION && CompetitionMode.IsCompetitionModeEnabled() ) { 
                    apply_deltas_to_car_upgrades( ref ret, i.upgradeDeltas, track_type, null );
                }
            }
            
            // loop over all of our upgrades now, and apply all the data.
            foreach(var u in m_data.upgrades)
            {
                var instance = upgList.GetById( u.id );
                apply_deltas_to_car_upgrades(ref ret, instance.upgradeDeltas, track_type, u.modAmount);
            }

            return ret;
        }

        public object GetSaveData()
        {
            return m_data;
        }

        /// <summary>
        /// A value that is not UpgradeCollection.Data sets the collection to null and returns
        /// false; unlike TrackSettings, the previous data is not kept.
        /// </summary>
        public bool NotifyLoad(object data)
        {
            m_data = data as Data;
            return (m_data != null);
        }
    }

    public class Wallet : IWallet
    {
        private class WalletSaveable
        {
            public int totalEarnings;
            public int balance;
        }

        /// <summary>
        /// Upper limit for both the balance and total earnings.
        /// </summary>
        const int MAX_MONEY = 999999999;

        /// <summary>
        /// Lifetime earnings are changed by AddMoney and by loading; RemoveMoney leaves them alone.
        /// </summary>
        private int m_total_earnings;
        private int m_balance;

        public Wallet()
        {
        }

        static int clamp_to_max( long m )
        {
            // Negative values become 0 and values above the cap become MAX_MONEY. Sums are taken
            // in long so an overflowing sum saturates at the cap.
            return (int)((m < 0) ? 0 : (m > MAX_MONEY ? MAX_MONEY : m));
        }

        void clamp_money_vars()
        {
            m_balance = clamp_to_max( m_balance );
            m_total_earnings = clamp_to_max( m_total_earnings );
        }

        public int GetBalance()
        {
            return m_balance;
        }

        /// <summary>
        /// Both sums are taken in long before clamping. For example, a balance of 999,999,990 plus
        /// 100 becomes 999,999,999, and a negative amt that would push the balance to -30 gives 0.
        /// A negative amt lowers total earnings too.
        /// </summary>
        public void AddMoney(int amt)
        {
            m_balance = clamp_to_max((long)m_balance + amt); m_total_earnings = clamp_to_max((long)m_total_earnings + amt);
            clamp_money_vars();
        }

        public void RemoveMoney(int amt)
        {
            // Not clamped; the balance can go negative here, and the next AddMoney or load then
            // turns any negative value into 0.
            m_balance -= amt;
        }

        public int GetTotalEarnings()
        {
            return m_total_earnings;
        }

        /// <summary>
        /// Clamps a sum the same way as AddMoney without touching the wallet, e.g. 600,000,000 plus
        /// 500,000,000 returns 999,999,999.
        /// </summary>
        public int CalculateMoneySum( int valueA, int valueB )
        {
            var m = (long)valueA + valueB;

            return clamp_to_max( m );
        }

        /// <summary>
        /// Returns a fresh snapshot, so later wallet changes do not alter data already handed out
        /// for saving.
        /// </summary>
        public object GetSaveData()
        {
            var saveableData = new WalletSaveable();
            saveableData.balance = m_balance;
            saveableData.totalEarnings = m_total_earnings;

            return saveableData;
        }

        /// <summary>
        /// Null or a value of another type returns false and keeps the current amounts. Accepted
        /// values are clamped, so a saved negative balance loads as 0.
        /// </summary>
        public bool NotifyLoad(object data)
        {
            if (data == null)
            {
                return false;
            }

            WalletSaveable saveableData;

            if (data is WalletSaveable)
            {
                saveableData = (WalletSaveable) data;
            }
            else
            {
                return false;
            }

            m_balance = saveableData.balance;
            m_total_earnings = saveableData.totalEarnings;
            clamp_money_vars();

            return true;
        }
    }
}
