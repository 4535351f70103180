/*
 * Logging contract that raises MessageRaised with an owner and an ILogMessage. It offers error,
 * warning, information and debug entry points, each in four overloads that drop, in turn, the
 * property, then the title, then the owner. MessageTypes, a flag set, selects which kinds are
 * reported, and WarningsAsErrors is a separate switch.
 */
using RenvoDor.Properties;

namespace DranoNo.Platform
{
    public delegate void LogMessageDelegate(object owner, ILogMessage message);

    public interface ILogger
    {
        event LogMessageDelegate MessageRaised;
        /// <summary>
        /// Indicates which type of messages are to be reported
        /// </summary>
        MessageTypes MessageTypes { get; set;}
        bool WarningsAsErrors { get; set;}

        void LogError(string title, string description, object owner, IMetaProperty property);
        void LogError(string title, string description, object owner);
        void LogError(string description, object owner);
        void LogError(string description);

        void LogWarning(string title, string description, object owner, IMetaProperty property);
        void LogWarning(string title, string description, object owner);
        void LogWarning(string description, object owner);
        void LogWarning(string description);

        void LogInformation(string title, string description, object owner, IMetaProperty property);
        void LogInformation(string title, string description, object owner);
        void LogInformation(string description, object owner);
        void LogInformation(string description);

        /// <summary>
        /// These are the same four signatures as the other levels, though here the property
        /// overload comes second.
        /// </summary>
        void LogDebug(string title, string description, object owner);
        void LogDebug(string title, string description, object owner, IMetaProperty property);
        void LogDebug(string description, object owner);
        void LogDebug(string description);
    }
}
