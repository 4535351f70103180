/*
 * Shared manager lifecycle and logging: Initialize with the app, Shutdown, a ParentApp reference,
 * titled log calls and a MessageRaised event.
 */
namespace DranoNo.Platform
{
    public interface IManager
    {
        event LogMessageDelegate MessageRaised;
        void Initialize(IDranoNoApp app);
        void Shutdown();
        IDranoNoApp ParentApp { get; }
        void LogError(string title, string description, object owner);
        void LogWarning(string title, string description, object owner);
        void LogInformation(string title, string description, object owner);
        void LogDebug(string title, string description, object owner);
    }
}
