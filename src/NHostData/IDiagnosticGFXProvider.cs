// SKELETON
namespace NHostData
{
    public interface IDiagnosticGFXProvider
    {
    }
}
