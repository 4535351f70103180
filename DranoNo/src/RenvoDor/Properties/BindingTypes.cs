using System;

namespace RenvoDor.Properties
{
    /// <summary>
    /// How a property value may be bound: set internally and/or bound to external data.
    /// </summary>
    [Flags]
    public enum BindingTypes
    {
        Internal = 1,
        External = 2,
    }
}
