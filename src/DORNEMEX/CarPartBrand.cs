/*
 * The four brands a car part can carry, from BUDGET to PREMIUM.
 */
namespace DORNEMEX
{
	public enum CarPartBrand
	{
		BUDGET,
		DURABILITY,
		PERFORMANCE,
		PREMIUM,
	}
}
