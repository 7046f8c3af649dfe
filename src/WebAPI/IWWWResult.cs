namespace WebAPI
{
    /// <summary>
    /// A request to the game's servers on its way: poll IsDone each frame; then Error is null and
    /// Text holds the answer, or Error tells why there is none.
    /// </summary>
    public interface IWWWResult
    {
        bool IsDone();
        IWWWError Error();
        string Text();
    }
}
