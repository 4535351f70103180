using System.Drawing;

namespace RenvoDor.Properties
{
    /// <summary>
    /// A property whose value is a colour.
    /// </summary>
    public interface IColorProperty : IMetaProperty
    {
        /// <summary>The default colour.</summary>
        Color Color { get; }
    }
}
