// Stand-in for the Steam API (Steamworks.NET): the handle and id types and the result codes.
namespace Steamworks
{
    public struct AppId_t
    {
        public uint m_AppId;

        public AppId_t(uint value) { m_AppId = value; }

        public static bool operator ==(AppId_t a, AppId_t b) { return a.m_AppId == b.m_AppId; }

        public static bool operator !=(AppId_t a, AppId_t b) { return !(a == b); }

        public override bool Equals(object other) { return other is AppId_t o && o == this; }

        public override int GetHashCode() { return m_AppId.GetHashCode(); }

        public override string ToString() { return m_AppId.ToString(); }
    }

    public struct SteamAPICall_t
    {
        public static readonly SteamAPICall_t Invalid = new SteamAPICall_t(0x0);

        public ulong m_SteamAPICall;

        public SteamAPICall_t(ulong value) { m_SteamAPICall = value; }

        public static bool operator ==(SteamAPICall_t a, SteamAPICall_t b) { return a.m_SteamAPICall == b.m_SteamAPICall; }

        public static bool operator !=(SteamAPICall_t a, SteamAPICall_t b) { return !(a == b); }

        public override bool Equals(object other) { return other is SteamAPICall_t o && o == this; }

        public override int GetHashCode() { return m_SteamAPICall.GetHashCode(); }
    }

    /// <summary>
    /// Unlike Steamworks.NET's CSteamID, this one has no == or != operators, so comparing two ids
    /// with them does not compile; Equals falls back to comparing the field.
    /// </summary>
    public struct CSteamID
    {
        public ulong m_SteamID;

        public CSteamID(ulong value) { m_SteamID = value; }

        public override string ToString() { return m_SteamID.ToString(); }
    }

    public enum EResult
    {
        k_EResultOK = 1,
        k_EResultFail = 2,
        k_EResultFileNotFound = 9,
        k_EResultInvalidParam = 8,
    }

    public enum EOverlayToStoreFlag
    {
        k_EOverlayToStoreFlag_None = 0,
        k_EOverlayToStoreFlag_AddToCart = 1,
        k_EOverlayToStoreFlag_AddToCartAndShow = 2,
    }
}
