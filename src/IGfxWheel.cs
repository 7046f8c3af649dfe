/// <summary>
/// A wheel visual fed physics wheel packets, with toggles for transparency, visibility and enabled
/// state.
/// </summary>
public interface  IGfxWheel {
   void SetWheelPacket(PhysType.LWheelPacket wp);
   void SetTransparent( bool b);
   void SetVis( bool b);
   void SetEnabled( bool b);
}
