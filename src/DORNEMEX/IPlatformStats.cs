/*
 * Pushes the race count, the win count and the miles driven to the platform stats.
 */
namespace DORNEMEX {
	public interface IPlatformStats {
		void UpdateStats(int races, int wins, float miles);
	}
}
