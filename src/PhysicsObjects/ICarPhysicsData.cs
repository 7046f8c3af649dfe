using System.Collections.Generic;

namespace PhysicsObjects
{
/// <summary>
/// Physics description of one car class. Each Make call builds a new object, so a caller may change
/// the result without touching later calls.
/// </summary>
public interface ICarPhysicsData
{
	string FriendlyName();
	Chassis MakeChassis();
	Engine MakeEngine();
	Transmission MakeTransmission();
	Axle MakeFrontAxle();
	Axle MakeRearAxle();
	Axle MakeLiteFrontAxle();
	Axle MakeLiteRearAxle();
	/// <summary>
	/// Adds any objects beyond the standard seven to the car's physics value file.
	/// </summary>
	void AddExtraObjects(CValueFileObjectCollection dst);
	List<FixedOnCarCamera> GetFixedOnCarCameras();
	List<ChaseCamera> GetChaseCameras();
	List<OnCarTVCamera> GetOnCarTVCameras();
}
}
