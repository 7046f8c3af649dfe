/// <summary>
/// Handles incoming packets by returning an IWWWError, and fills outgoing packets, returning a
/// bool.
/// </summary>
public interface  IPacketHandler {
   WebAPI.IWWWError HandleIncomingPacket(FrameworkNetPacket pw);
   bool MakeOutgoingPacket(FrameworkNetPacket pw);
}
