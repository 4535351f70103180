/*
 * A logged message: its type, title, description, owner object and related meta property.
 */
using RenvoDor.Properties;

namespace DranoNo.Platform
{
    public interface ILogMessage
    {
        MessageTypes Type { get;}
        string Title { get;}
        string Description { get;}
        object Owner { get; }
		IMetaProperty Property { get;}
    }
}
