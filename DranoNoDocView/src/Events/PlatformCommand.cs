namespace DranoNoDocView.Events
{
    /// <summary>
    /// Application command carried by <see cref="AppUIEventArgs"/>; no command is named yet.
    /// </summary>
    public enum PlatformCommand
    {
    }
}
