/// <summary>
/// A visual element that plays its animations on the animation system of the screen it sits in.
/// </summary>
public interface IMGIAnimatable
{
    void SetAnimSystem(DORNEMEXAnimationSystem anim_system);
}
