/*
 * Wraps the base controller state in typed accessors, casting each digital or analog control enum
 * to the int that the base class's set_ and get_ methods take.
 */
using UnityEngine;

namespace DORNEMEX.Input
{
  public class GameControllerState : BaseControllerState, IGameControllerState
  {
    #region Constructors
    public GameControllerState() : base(57, 19)
    {
    }
    #endregion

    #region Controls

    public void SetButton(GameDigitalControlType c, bool val)
    {
      this.set_button((int)c, val);
    }
    public void SetAnalog(GameAnalogControlType c, float val)
    {
      this.set_analog((int)c, val);
    }

    public bool GetButton(GameDigitalControlType c) { return this.get_button((int)c); }
    public float GetAnalog(GameAnalogControlType c) { return this.get_analog((int)c); }
    #endregion

  }
}
