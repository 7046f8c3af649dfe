namespace DORNEMEX
{
    public static class DORNEMEXMath
    {
        public static int iMax(int a, int b)
        {
            return a > b ? a : b;
        }
    }
}
