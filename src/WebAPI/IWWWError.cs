namespace WebAPI
{
    /// <summary>
    /// Why a request to the game's servers failed.
    /// </summary>
    public interface IWWWError
    {
        string Message();
    }
}
