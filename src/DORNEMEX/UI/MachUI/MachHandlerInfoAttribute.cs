using System;

namespace DORNEMEX.UI.MachUI
{
    /// <summary>
    /// Marks a handler class that drives a screen made with the Mach screen tools.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class MachHandlerInfoAttribute : Attribute
    {
    }
}
