/*
 * Tire skid handling: Initialize with settings, AddCar by index, UpdateSkids, then Destroy.
 */
namespace DORNEMEX
{
	public interface ISkidMaster
	{
		void Initialize(TireSkidSettings settings);
		void AddCar(int car_idx);
		void UpdateSkids();
		void Destroy();
	}
}
