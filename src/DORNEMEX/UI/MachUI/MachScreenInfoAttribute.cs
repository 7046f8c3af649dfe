using System;

namespace DORNEMEX.UI.MachUI
{
    /// <summary>
    /// Marks a screen class whose view comes from the Mach screen tools.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class MachScreenInfoAttribute : Attribute
    {
    }
}
