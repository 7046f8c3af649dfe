using UnityEngine;

/// <summary>
/// The track's TV cameras for the physics engine, with a development readout of the camera in
/// use.
/// </summary>
public class TVCamProvider
{
    /// <summary>
    /// Labels whether viewport 0 shows a TV camera and which car it follows.
    /// </summary>
    public void NotifyOnGUI(bool is_tv_camera)
    {
        JalvoTixMaster gm = JalvoTixMaster.TryGlobal();
        string text = is_tv_camera ? string.Format("TV camera on car {0}", gm == null ? -1 : gm.GetFocusCar(0)) : "No TV camera";
        GUI.Label(new Rect(10f, 10f, 300f, 20f), text);
    }
}
