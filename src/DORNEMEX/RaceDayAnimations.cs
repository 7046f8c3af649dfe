namespace DORNEMEX
{
    /// <summary>
    /// The race-day menus' view of the track: while a menu is up every viewport shows the TV
    /// camera; leaving the menu hands the cameras back to the session.
    /// </summary>
    public class RaceDayAnimations : DORNEMEX.Types.BaseMonoSingleton<RaceDayAnimations, RaceDayAnimations>
    {
        private bool m_active;

        public bool IsActive()
        {
            return m_active;
        }

        public void ActivateAnim()
        {
            m_active = true;
            JalvoTixMaster.GetGlobal().ForceAllCameras(PhysType.CameraTypeEnum.CAMERA_TV);
        }

        public void DeactivateAnim()
        {
            m_active = false;
        }
    }
}
