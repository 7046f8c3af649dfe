/// <summary>
/// One car of a race's field: its passport and the persona that drives it.
/// </summary>
public class CarEntry
{
    public CarPassport passport;
    public IPersona persona;

    public CarEntry(IPersona persona, CarPassport passport)
    {
        this.persona = persona;
        this.passport = passport;
    }

    public string driver_name
    {
        get { return persona.driverName; }
    }

    /// <summary>
    /// Only a PlayerCarEntry is driven by a local player.
    /// </summary>
    public virtual bool IsPlayerCar()
    {
        return false;
    }

    public bool IsPaceCar()
    {
        return passport.appearance_id == CarAppearanceId.PACE_CAR_ID;
    }
}
