/*
 * Displays a career summary: the player's name, driver card, eight career totals and a paint kit
 * prompt. It acts only on named messages registered in mach_init, which Career_AboutMeHandler
 * sends, so the message names and payload types here must match what the handler passes.
 * StatParams and ReputationParams carry the values for those messages.
 */
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.Screens.Career_Stats;
using DORNEMEX.UI.MachUI;
using TMPro;
using UnityEngine;
using DORNEMEX.UI.Elements;


namespace DORNEMEX.UI.Screens.Career_AboutMe
{
	public class Career_AboutMe : AMachScreen
	{
		#region components
		[SerializeField] private MUI_DriverHeadshot	m_player_driver_card;
		[SerializeField] private TextMeshProUGUI	m_player_name;
		[SerializeField] private MUI_ButtonPrompt	m_paintkit_button;
		#endregion

		#region stat values
		[SerializeField] CareerStatTotalDisplay     m_total_races			= null;
		[SerializeField] CareerStatTotalDisplay     m_total_seasons			= null;
		[SerializeField] CareerStatTotalDisplay     m_total_poles			= null;
		[SerializeField] CareerStatTotalDisplay     m_total_top_20s			= null;
		[SerializeField] CareerStatTotalDisplay     m_total_top_10s			= null;
		[SerializeField] CareerStatTotalDisplay     m_total_top_5s			= null;
		[SerializeField] CareerStatTotalDisplay     m_total_wins			= null;
		[SerializeField] CareerStatTotalDisplay     m_total_championships	= null;
		#endregion

		#region AMachScreen interface
		/// <summary>
		/// The name strings are the contract with Career_AboutMeHandler, which always sends
		/// SetStats, SetName, ShowPaintkitButton, ShowReputation and SetDriverCard, but sends
		/// SetReputation only when reputation is shown.
		/// </summary>
		protected override void mach_init()
		{
			m_msg_handler_registry.RegisterImmediateAction( "SetStats", ( StatParams stat_param ) => set_stats( stat_param ) );
			m_msg_handler_registry.RegisterImmediateAction( "SetName", ( string name ) => set_name( name ) );
			m_msg_handler_registry.RegisterImmediateAction<ReputationParams>( "SetReputation", ( ReputationParams rep_params ) => set_reputation_stats( rep_params ) );
			m_msg_handler_registry.RegisterImmediateAction( "ShowPaintkitButton", ( bool show ) => show_paintkit_button( show ) );
			m_msg_handler_registry.RegisterImmediateAction( "ShowReputation", ( bool show ) => show_reputation_display( show ) );
			m_msg_handler_registry.RegisterImmediateAction( "SetDriverCard", ( IPersona persona ) => set_driver_card( persona ) );
		}
		#endregion

		/// <summary>
		/// Each display gets a fixed English label and its count, and the eight displays map one to
		/// one onto the StatParams fields.
		/// </summary>
		private void set_stats( StatParams stat_param )
		{
			m_total_races.SetData( "Races", stat_param.races );
			m_total_seasons.SetData( "Seasons", stat_param.seasons );
			m_total_poles.SetData( "Poles", stat_param.poles );
			m_total_top_20s.SetData( "Top 20s", stat_param.top20 );
			m_total_top_10s.SetData( "Top 10s", stat_param.top10 );
			m_total_top_5s.SetData( "Top 5s", stat_param.top5 );
			m_total_wins.SetData( "Wins", stat_param.wins );
			m_total_championships.SetData( "Championships", stat_param.championships );
		}
			
		private void set_name( string name )
		{
			m_player_name.text = name;
		}

		private void set_reputation_stats( ReputationParams rep_params )
		{
		}

		private void show_paintkit_button( bool show )
		{
			m_paintkit_button.ShowImageAndText( show );
		}

		private void show_reputation_display( bool show )
		{
		}

		private void set_driver_card( IPersona persona )
		{
			// The third argument is true when the player is not driving a custom car in the
			// current league. It is looked up from game state and the league manager at call time,
			// not taken from the payload.
			m_player_driver_card.SetPersona( persona, false, !GameState.GSProxy.gameState.GetCareerProgress().IsPlayerDrivingCustomCar( Types.InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType));
		}
	}

	/// <summary>
	/// Eight career totals, stored in the order the constructor takes them.
	/// </summary>
	public struct StatParams
	{
		public int races;
		public int seasons;
		public int poles;
		public int top20;
		public int top10;
		public int top5;
		public int wins;
		public int championships;

		public StatParams( int _races, int _seasons, int _poles, int top_20, int top_10, int top_5, int _wins, int _championships )
		{
			races = _races;
			seasons = _seasons;
			poles = _poles;
			top20 = top_20;
			top10 = top_10;
			top5 = top_5;
			wins = _wins;
			championships = _championships;
		}
	}

	/// <summary>
	/// Reputation score, its display colour and the friend and rival counts, bundled for the
	/// SetReputation message.
	/// </summary>
	public struct ReputationParams
	{
		public int reputation;
		public Color reputationColor;
		public int friends;
		public int rivals;

		public ReputationParams( int _reputation, Color reputation_color, int _friends, int _rivals )
		{
			reputation = _reputation;
			reputationColor = reputation_color;
			friends = _friends;
			rivals = _rivals;
		}
	}
}
