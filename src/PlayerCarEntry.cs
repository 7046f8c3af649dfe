/// <summary>
/// A car driven by the local player with index player_idx.
/// </summary>
public class PlayerCarEntry : CarEntry
{
    public int player_idx;

    public PlayerCarEntry(IPersona persona, CarPassport passport, int player_idx)
        : base(persona, passport)
    {
        this.player_idx = player_idx;
    }

    public override bool IsPlayerCar()
    {
        return true;
    }
}
