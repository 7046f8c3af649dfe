/// <summary>
/// What a camera type shows of the car it follows: the bumper camera sits in the cockpit, the hood
/// cameras look over the shell's hood, and the chase, TV and finish-line cameras see the whole
/// shell from outside.
/// </summary>
public class CamTypeProperties
{
    private PhysType.CameraTypeEnum m_type;

    public CamTypeProperties(PhysType.CameraTypeEnum t)
    {
        m_type = t;
    }

    public PhysType.CameraTypeEnum GetCameraType()
    {
        return m_type;
    }

    public bool IsTVCamera()
    {
        return m_type == PhysType.CameraTypeEnum.CAMERA_TV || m_type == PhysType.CameraTypeEnum.CAMERA_FINISHLINE;
    }

    public bool IsFocusCarCockpitVisible()
    {
        return m_type == PhysType.CameraTypeEnum.CAMERA_BUMPER;
    }

    public bool IsFocusCarShellVisible()
    {
        return m_type != PhysType.CameraTypeEnum.CAMERA_BUMPER;
    }

    /// <summary>
    /// The chase and TV cameras aim at the focus car from outside it; the cockpit and hood cameras
    /// ride in it, and the finish-line camera watches the line.
    /// </summary>
    public bool IsCamFocusedOnCar()
    {
        return m_type == PhysType.CameraTypeEnum.CAMERA_NEAR_CHASE || m_type == PhysType.CameraTypeEnum.CAMERA_TV;
    }

    /// <summary>
    /// The wheels show wherever the shell does: from every camera but the cockpit's.
    /// </summary>
    public bool AreFocusCarWheelsVisible()
    {
        return IsFocusCarShellVisible();
    }

    /// <summary>
    /// The cameras outside the car (chase, TV, finish line) see the dust the tires throw, so
    /// extra dust is made for them.
    /// </summary>
    public bool ShouldGenerateExtraDustParticles()
    {
        return m_type == PhysType.CameraTypeEnum.CAMERA_NEAR_CHASE || IsTVCamera();
    }
}
