// Stand-in for the FMOD Studio API: the result code every call returns.
namespace FMOD
{
    public enum RESULT
    {
        OK,
        ERR_EVENT_NOTFOUND,
        ERR_FILE_NOTFOUND,
        ERR_INVALID_HANDLE,
    }
}
