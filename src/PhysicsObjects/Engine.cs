using System;
using CalmeNo;

namespace PhysicsObjects
{
/// <summary>
/// Engine curve (peak power and torque and the rpm they come at), redline, idle and temperatures.
/// oil_pressure holds the pressure rpm, the minimum and the ideal pressure as x, y and z.
/// </summary>
[Serializable]
public class Engine
{
	public float power_max;
	public float power_rpm;
	public float torque_max;
	public float torque_rpm;
	public float redline;
	/// <summary>
	/// The rpm at which the dash shows the engine breaking down.
	/// </summary>
	public float ui_damage_redline;
	public float idle_speed;
	public float inertia;
	public float drag;
	public float fuel_consumption;
	public float cold_idle_speed;
	public float engine_temp;
	public Point3D oil_pressure;
}
}
