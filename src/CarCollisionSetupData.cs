/// <summary>
/// Which chassis the cars' collision assemblies come from (a chassis name of the physics prefab
/// resources).
/// </summary>
public class CarCollisionSetupData
{
    private string m_chassis_name;

    public CarCollisionSetupData(string chassis_name)
    {
        m_chassis_name = chassis_name;
    }

    public string GetChassisName()
    {
        return m_chassis_name;
    }
}
