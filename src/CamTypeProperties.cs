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
}
