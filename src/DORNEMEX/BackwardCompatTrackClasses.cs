/*
 * Holds the race-setting catalogue: enums for AI difficulty, damage, flags, race length, tire wear
 * and stages, plus read-only tables that pair enum values with menu text (and, for AI, a strength
 * number). Callers fetch whole tables for option lists or look up one entry by enum value. Most
 * lookups fall back to the table's first entry when the value is absent, while the AI lookup
 * returns null. RaceLengthInfo turns a length percentage into per-session lap counts for an event,
 * and GetTrophyDifficultyLevel maps a custom AI strength back onto a named level using the AI
 * table.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace DORNEMEX
{
	/// <summary>
	/// Lap totals for the three sessions of one event; SetAll gives every session the same count.
	/// </summary>
	public struct LapCounts
	{
		public int heat;
		public int bMain;
		public int aMain;

		public void SetAll( int laps )
		{
			heat = laps;
			bMain = laps;
			aMain = laps;
		}
	}


	public static class TrackSettingsConfig
	{
		/// <summary>
		/// MAX_TROPHY_CATEGORY has the same numeric value as LEGEND, so it is an alias rather than
		/// a seventh level. The "&lt; CUSTOM" test in GetTrophyDifficultyLevel relies on the
		/// declaration order EASY &lt; ... &lt; LEGEND &lt; CUSTOM.
		/// </summary>
		public enum AIFactorType
		{
			EASY,
			NORMAL,
			HARD,
			EXPERT,
			LEGEND,

			CUSTOM,

			MAX_TROPHY_CATEGORY = LEGEND  // anything greater than MAX_TROPHY_CATEGORY will show up as CUSTOM
		}

		public enum DamageSettings
		{
			NO_DAMAGE,
			LIGHT_DAMAGE,
			FULL_DAMAGE
		}

		public enum FlagSettingsType
		{
			NO_FLAGS,
			BLACK_FLAGS,
			ALL_FLAGS,
			ALL_FLAGS_STRICT_YELLOWS,
			ALL_FLAGS_MANUAL
		}

		public enum RaceLengthType
		{
			/// <summary>
			/// Each value is the race length as a percentage of the event's full lap counts, so the
			/// enum casts straight to an int percentage.
			/// </summary>
			LENGTH_0 = 5,
			LENGTH_1 = 10,
			LENGTH_2 = 15,
			LENGTH_3 = 20,
			LENGTH_4 = 25,
			LENGTH_5 = 50,
			LENGTH_6 = 75,
			LENGTH_FULL = 100
		}

		public enum WearFactorType
		{
			WEAR_1X,
			WEAR_2X,
			WEAR_3X,
			WEAR_4X,
		}

		public enum EnableStagesType
		{
			DISABLED,
			ENABLED
		}

		public class EnumStringPair<EnumT>
		{
			public readonly EnumT t;
			public readonly string displayText;

			public EnumStringPair( EnumT t, string displayText)
			{
				this.t = t;
				this.displayText = displayText;
			}

			public string GetId()
			{
				return t.ToString();
			}
		}

		public class EnumStringIntSet<EnumT>
		{
			public readonly EnumT t;
			public readonly string displayText;
			public readonly int value;

			public EnumStringIntSet( EnumT t, string displayText, int value )
			{
				this.t = t;
				this.displayText = displayText;
				this.value = value;
			}

			public string GetId()
			{
				return t.ToString();
			}
		}

		public class AIFactorInfo : EnumStringIntSet<AIFactorType>
		{
			public AIFactorInfo( AIFactorType t, string displayText, int value ) : base( t, displayText, value ) {}
		}

		public class RaceLengthInfo : EnumStringPair<RaceLengthType>
		{
			/// <summary>
			/// The menu text is the integer percentage, e.g. LENGTH_4 displays as "25%".
			/// </summary>
			public RaceLengthInfo( RaceLengthType t )
				: base( t, string.Format( "{0:0}%", (int) t ) ) { }

			/// <summary>
			/// Scales a lap count by a 0–1 fraction with Mathf.Round, which sends exact halves to
			/// the even integer. For example, 30 laps at 25% is 7.5 and rounds to 8, and 10 laps at
			/// 25% is 2.5 and rounds to 2. The rounded count is then passed with 2 to
			/// DORNEMEXMath.iMax.
			/// </summary>
			static int calc_laps( int total_cnt, float pct )
			{
				int il = (int)UnityEngine.Mathf.Round( total_cnt * pct );
				return DORNEMEXMath.iMax( il, 2 );
			}

			static LapCounts get_lap_count_for_event( RaceLengthType t, IEventInfo event_info )
			{
				// Converts the enum's percentage to a fraction, e.g. LENGTH_5 gives 0.5, and
				// scales each session of the event independently.
				float pct = TrackSettingsConfig.GetRaceLengthPercentage( t ) / 100.0f;
				return new LapCounts
				{
					heat = calc_laps( event_info.heatLaps, pct ),
					bMain = calc_laps( event_info.bMainLaps, pct ),
					aMain = calc_laps( event_info.aMainLaps, pct )
				};
			}

			public LapCounts GetLapCountForEvent( EventId e )
			{
				IEventInfo event_info = DORNEMEX.GameState.EventListUtil.GetEventInfo( e );
				return get_lap_count_for_event( t, event_info );
			}

			public LapCounts GetLapCountForEvent( IEventInfo event_info )
			{
				return get_lap_count_for_event( t, event_info );
			}
		}

		public class WearFactorInfo : EnumStringPair<WearFactorType>
		{
			public WearFactorInfo( WearFactorType t, string displayText ) : base( t, displayText ){}
		}

		public class FlagSettingsInfo : EnumStringPair<FlagSettingsType>
		{
			public FlagSettingsInfo( FlagSettingsType t, string displayText ) : base( t, displayText ){}
		}

		public class EnableStagesInfo : EnumStringPair<EnableStagesType>
		{
			public EnableStagesInfo( EnableStagesType t, string displayText ) : base( t, displayText ) { }
		}


		/// <summary>
		/// Named levels below CUSTOM are returned unchanged. For CUSTOM or any higher value, the
		/// last table entry whose strength does not exceed custom_ai_val wins. For example, 97
		/// passes EASY 85, NORMAL 90 and HARD 95 but not EXPERT 100, giving HARD; 150 or more gives
		/// CUSTOM itself.
		/// </summary>
		public static AIFactorType GetTrophyDifficultyLevel( AIFactorType ai_fac, int custom_ai_val )
		{
			if( ai_fac < AIFactorType.CUSTOM )
			{
				return ai_fac;
			}

			// A value under the lowest strength (85) matches no entry and reports NORMAL, not
			// EASY.
			var level = AIFactorType.NORMAL;
			for( int i=0; i<m_ai_factors.Count; ++i )
			{
				if( custom_ai_val >= m_ai_factors[i].value )
				{
					level = m_ai_factors[i].t;
				}
			}

			return level;
		}

		/// <summary>
		/// Strengths must stay in ascending order, because GetTrophyDifficultyLevel keeps the last
		/// entry it reaches.
		/// </summary>
		private static readonly IList<AIFactorInfo> m_ai_factors = new ReadOnlyCollection<AIFactorInfo>( new []
		{
			new AIFactorInfo( AIFactorType.EASY,   	"Easy",   	85 ),
			new AIFactorInfo( AIFactorType.NORMAL, 	"Normal", 	90 ),
			new AIFactorInfo( AIFactorType.HARD,   	 "Hard",   	95 ),
			new AIFactorInfo( AIFactorType.EXPERT, 	"Expert", 	100 ),
			new AIFactorInfo( AIFactorType.LEGEND, 	"Legend", 	105 ),
			new AIFactorInfo( AIFactorType.CUSTOM, 	"Custom", 	150 )
		} );

		private static readonly IList<RaceLengthInfo> m_race_lengths = new ReadOnlyCollection<RaceLengthInfo>(new []
		{
			new RaceLengthInfo( RaceLengthType.LENGTH_0 ),
			new RaceLengthInfo( RaceLengthType.LENGTH_1 ),
			new RaceLengthInfo( RaceLengthType.LENGTH_2 ),
			new RaceLengthInfo( RaceLengthType.LENGTH_3 ),
			new RaceLengthInfo( RaceLengthType.LENGTH_4 ),
			new RaceLengthInfo( RaceLengthType.LENGTH_5 ),
			new RaceLengthInfo( RaceLengthType.LENGTH_6 ),
			new RaceLengthInfo( RaceLengthType.LENGTH_FULL )
		} );

		private static readonly IList<WearFactorInfo> m_wear_factors = new ReadOnlyCollection<WearFactorInfo>(new []
		{
			new WearFactorInfo( WearFactorType.WEAR_1X, "Normal" ),
			new WearFactorInfo( WearFactorType.WEAR_2X, "2x Normal" ),
			new WearFactorInfo( WearFactorType.WEAR_3X, "3x Normal" ),
			new WearFactorInfo( WearFactorType.WEAR_4X, "4x Normal" ),
		} );

		/// <summary>
		/// Only three of the five flag types are listed, so GetFlagSettingsInfo for BLACK_FLAGS or
		/// ALL_FLAGS_MANUAL falls back to the first entry, No Flags.
		/// </summary>
		private static readonly IList<FlagSettingsInfo> m_flag_settings = new ReadOnlyCollection<FlagSettingsInfo>(new []
		{
			new FlagSettingsInfo( FlagSettingsType.NO_FLAGS, "No Flags" ),
			new FlagSettingsInfo( FlagSettingsType.ALL_FLAGS, "All (Relaxed Yellow)" ),
			new FlagSettingsInfo( FlagSettingsType.ALL_FLAGS_STRICT_YELLOWS, "All (Strict Yellow)" ),
		} );

		private static readonly IList<EnableStagesInfo> m_enable_stages = new ReadOnlyCollection<EnableStagesInfo>(new []
		{
			new EnableStagesInfo( EnableStagesType.DISABLED, "Single Race Stage" ),
			new EnableStagesInfo( EnableStagesType.ENABLED, "Multiple Race Stages" )
		});

		public static IList<AIFactorInfo> GetAvailableAIFactors()
		{	return m_ai_factors; }

		public static IList<RaceLengthInfo> GetAvailableRaceLengths()
		{ return m_race_lengths; }

		public static IList<WearFactorInfo> GetAvailableWearFactors()
		{ return m_wear_factors; }

		public static IList<FlagSettingsInfo> GetAvailableFlagSettings()
		{ return m_flag_settings; }

		public static IList<EnableStagesInfo> GetAvailableEnableStages()
		{ return m_enable_stages; }

		/// <summary>
		/// Linear search by enum equality that returns null when nothing matches, so
		/// GetAIFactorInfo yields null for an unlisted value.
		/// </summary>
		private static T find_EIS_x<T, EnumT>( IList<T> l, EnumT e ) where T : EnumStringIntSet<EnumT> where EnumT : System.IComparable
		{
			for( int i = 0; i < l.Count; i++ )
			{
				EnumT t = l[ i ].t;
				if( t.Equals( e ) ) { return l[ i ]; }
			}

			return null;
		}

		/// <summary>
		/// Same search for the display-only tables, but an unmatched value yields the first entry
		/// instead of null.
		/// </summary>
		private static T find_x<T, EnumT>( IList<T> l, EnumT e ) where T : EnumStringPair<EnumT> where EnumT : System.IComparable
		{
			for( int i=0; i<l.Count; i++ )
			{
				EnumT t = l[ i ].t;
				if( t.Equals( e ) ) { return l[ i ]; }
			}

			return l[ 0 ];
		}

		public static int GetRaceLengthPercentage(RaceLengthType t)
		{
			return (int) t;
		}

		public static AIFactorInfo GetAIFactorInfo( AIFactorType ai )
		{
			return find_EIS_x( m_ai_factors, ai );
		}

		public static RaceLengthInfo GetRaceLengthInfo( RaceLengthType t )
		{
			return find_x( m_race_lengths, t );
		}

		public static WearFactorInfo GetWearFactorInfo( WearFactorType w )
		{
			return find_x( m_wear_factors, w );
		}

		public static FlagSettingsInfo GetFlagSettingsInfo( FlagSettingsType flag )
		{
			return find_x( m_flag_settings, flag );
		}

		public static EnableStagesInfo GetEnableStagesInfo( EnableStagesType t )
		{
			return find_x( m_enable_stages, t );
		}

		/// <summary>
		/// Reports LENGTH_4, which is 25% of the full lap count.
		/// </summary>
		public static RaceLengthType GetMinimumRaceLengthThatAllowsFlags()
		{
			return RaceLengthType.LENGTH_4;
		}
	}
}
