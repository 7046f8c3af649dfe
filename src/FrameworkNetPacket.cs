/// <summary>
/// One packet of the game's net framework, as a packet handler reads it or fills it: the bytes
/// and how many of them are used.
/// </summary>
public class FrameworkNetPacket
{
    public byte[] data;
    public int length;

    public FrameworkNetPacket(int capacity)
    {
        data = new byte[capacity];
    }
}
