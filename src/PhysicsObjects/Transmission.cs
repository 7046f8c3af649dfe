using System;

namespace PhysicsObjects
{
/// <summary>
/// Gearbox and differentials. torque_balance 1 drives only the rear wheels, 0 only the front.
/// </summary>
[Serializable]
public class Transmission
{
	public int num_gears;
	public float inertia;
	public float drag;
	public float torque_balance;
	public float fstiff;
	public float rstiff;
	public float cstiff;
	public float clutch_torque;
	public float clutch_rpm;
}
}
