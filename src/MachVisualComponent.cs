/// <summary>
/// An overlay piece that plays its animations on its own animation system.
/// </summary>
public class MachVisualComponent : VisualComponent
{
    protected DORNEMEXAnimationSystem m_anim_system = new DORNEMEXAnimationSystem();

    protected virtual void OnEnable()
    {
    }
}
