/*
 * Turns log calls into LogMessage objects and raises MessageRaised, filtered by a mask of message
 * types. Every Error, Warning, Information and Debug overload funnels into one private method,
 * which drops any message whose type is not in the mask. The raised sender is the owner given to
 * the logger, while each message carries its own owner and optional property. Messages are also
 * dropped when no handler is attached.
 */
using DranoNo.Analysis;
using RenvoDor.Properties;

namespace DranoNo.Platform
{
    /// <summary>Logging.cs</summary>
    public class Logger : ILogger
    {
        /// <summary>
        /// Used as the sender of every raised message, separate from the per-message owner
        /// argument.
        /// </summary>
        private object mOwner;
        private bool mWarningsAsErrors;
        /// <summary>
        /// Used as a bit mask; a message is raised only when its type shares a bit with this value.
        /// </summary>
        private MessageTypes mSendTypes;

        /// <summary>
        /// Defaults to sending errors only.
        /// </summary>
        public Logger(object owner)
        {
            mOwner = owner;
            mWarningsAsErrors = false;
            mSendTypes = MessageTypes.Error;
        }

        /// <summary>
        /// With warningsAsErrors true, Warning is ORed into the mask, so LogWarning calls then pass
        /// the filter alongside errors.
        /// </summary>
        public Logger(object owner, bool warningsAsErrors)
        {
            mOwner = owner;
            mWarningsAsErrors = warningsAsErrors;
            mSendTypes = MessageTypes.Error;
            if (mWarningsAsErrors)
                mSendTypes |= MessageTypes.Warning;
        }

        /// <summary>
        /// The mask is taken exactly as given; the warnings flag here does not change it.
        /// </summary>
        public Logger(object owner, MessageTypes sendTypes, bool warningsAsErrors)
        {
            mOwner = owner;
            mSendTypes = sendTypes;
            mWarningsAsErrors = warningsAsErrors;
        }

        public event LogMessageDelegate MessageRaised;

        public MessageTypes MessageTypes
        {
            get
            {
                return mSendTypes;
            }
            set
            {
                mSendTypes = value;
            }
        }

        public bool WarningsAsErrors
        {
            get
            {
                return mWarningsAsErrors;
            }
            // Stores the flag only; unlike the two-argument constructor, it does not add Warning
            // to the mask.
            set
            {
                mWarningsAsErrors = value;
            }
        }

        public void LogError(string title, string description, object owner, IMetaProperty property)
        { LogMessage(MessageTypes.Error, title, description, owner, property); }
        public void LogError(string title, string description, object owner)
        { LogMessage(MessageTypes.Error, title, description, owner, null); }
        /// <summary>
        /// Overloads without a title use the message type's name from ToString as the title.
        /// </summary>
        public void LogError(string description, object owner)
        { LogMessage(MessageTypes.Error, MessageTypes.Error.ToString(), description, owner, null); }
        public void LogError(string description)
        { LogMessage(MessageTypes.Error, MessageTypes.Error.ToString(), description, null, null); }

        public void LogWarning(string title, string description, object owner, IMetaProperty property)
        { LogMessage(MessageTypes.Warning, title, description, owner, property); }
        public void LogWarning(string title, string description, object owner)
        { LogMessage(MessageTypes.Warning, title, description, owner, null); }
        public void LogWarning(string description, object owner)
        { LogMessage(MessageTypes.Warning, MessageTypes.Warning.ToString(), description, owner, null); }
        public void LogWarning(string description)
        { LogMessage(MessageTypes.Warning, MessageTypes.Warning.ToString(), description, null, null); }

        public void LogInformation(string title, string description, object owner, IMetaProperty property)
        { LogMessage(MessageTypes.Information, title, description, owner, property); }
        public void LogInformation(string title, string description, object owner)
        { LogMessage(MessageTypes.Information, title, description, owner, null); }
        public void LogInformation(string description, object owner)
        { LogMessage(MessageTypes.Information, MessageTypes.Information.ToString(), description, owner, null); }
        public void LogInformation(string description)
        { LogMessage(MessageTypes.Information, MessageTypes.Information.ToString(), description, null, null); }

        public void LogDebug(string title, string description, object owner)
        { LogMessage(MessageTypes.Debug, title, description, owner, null); }
        public void LogDebug(string title, string description, object owner, IMetaProperty property)
        { LogMessage(MessageTypes.Debug, title, description, owner, property); }
        public void LogDebug(string description, object owner)
        { LogMessage(MessageTypes.Debug, MessageTypes.Debug.ToString(), description, owner, null); }
        public void LogDebug(string description)
        { LogMessage(MessageTypes.Debug, MessageTypes.Debug.ToString(), description, null, null); }

        /// <summary>
        /// A message is raised only if its type passes the mask test and MessageRaised has at least
        /// one handler.
        /// </summary>
        private void LogMessage(MessageTypes type, string title, string description, object owner, IMetaProperty property)
        {
            if ((type & mSendTypes) != 0)
                if (MessageRaised != null) MessageRaised(mOwner, new LogMessage(type, title, description, owner, property));
        }
    }
}
