using System;
using System.Drawing;

namespace RenvoDor.Properties
{
    /// <summary>
    /// A property whose value is an image; it owns its image and disposes it.
    /// </summary>
    public interface IImageProperty : IMetaProperty, IDisposable
    {
        /// <summary>The image.</summary>
        Image Image { get; }
    }
}
