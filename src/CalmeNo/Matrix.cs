using System.Runtime.InteropServices;

namespace CalmeNo
{
    /// <summary>
    /// A rotation and a translation laid out as three basis vectors (the rotated X, Y and Z axes, the
    /// matrix columns) followed by the origin.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Matrix
    {
        public Point3D basis_x;
        public Point3D basis_y;
        public Point3D basis_z;
        public Point3D origin;
    }
}
