/// <summary>
/// Gets and sets the player count for a quick race.
/// </summary>
public interface IQuickRace {
   int GetPlayerCount();
   void SetPlayerCount( int player_cnt);
}
