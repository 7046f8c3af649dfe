using System;

namespace DORNEMEX.UI.MachUI
{
    /// <summary>
    /// Names the element of the Mach screen tools' export that a serialized field is bound to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class MachAttribute : Attribute
    {
        public string name;
    }
}
