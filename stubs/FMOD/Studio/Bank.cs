// Stand-in for the FMOD Studio API: a loaded bank.
namespace FMOD.Studio
{
    public struct Bank
    {
    }
}
