/// <summary>
/// Where the race day stands, in the order a day runs: practice, qualifying, then either the race or
/// the heats, the dash and the mains. Views compare values, so the order must stay.
/// </summary>
public enum RacedayRaceModeType
{
    PRACTICE = 0,
    QUALIFY = 1,
    RACE = 2,
    HEAT_A = 3,
    HEAT_B = 4,
    HEAT_C = 5,
    HEAT_D = 6,
    HEAT_E = 7,
    HEAT_F = 8,
    QUALIFY_DASH = 9,
    MAIN_A = 10,
    MAIN_B = 11,
    MAIN_C = 12,
    MAIN_D = 13,
    MAIN_E = 14,
    MAIN_F = 15
}
