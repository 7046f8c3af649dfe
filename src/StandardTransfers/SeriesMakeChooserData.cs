using DORNEMEX;
using DORNEMEX.CarManager;

namespace StandardTransfers
{
    /// <summary>
    /// The value of the paint kit's series and manufacturer row: a league and a car make. The row
    /// is changed through the series and make picker, not by stepping through values; its id is
    /// the pair written out.
    /// </summary>
    public class SeriesMakeChooserData
    {
        public LeagueType league;
        public CarModel make;

        public override string ToString()
        {
            return league.ToString() + "/" + make.ToString();
        }
    }
}
