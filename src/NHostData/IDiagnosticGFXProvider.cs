using CalmeNo;

namespace NHostData
{
    /// <summary>
    /// Where the physics engine draws its diagnostic shapes for the host to show: colored
    /// triangles and spheres (colors are 0xAARRGGBB), cleared before each new set.
    /// </summary>
    public interface IDiagnosticGFXProvider
    {
        void AddTriangle(int argb_color, Point3D a, Point3D b, Point3D c);
        void AddSphere(int argb_color, Point3D center, float rad);
        void Clear();
    }
}
