/*
 * How an incident value is compared: equal or worse, exact, or equal or better.
 */
namespace DORNEMEX
{
    public enum IncidentComparison {
        EQUAL_OR_WORSE,
        EXACTLY,
        EQUAL_OR_BETTER
    }
}
