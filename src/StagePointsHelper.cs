/*
 * Stage points are 10 minus place, never below zero: place 3 gives 7.
 */
using DORNEMEX;

public static class StagePointsHelper
{
    public static int GetPointsForPlace(int place)
    {
        return DORNEMEXMath.iMax(10 - place, 0);
    }
}
