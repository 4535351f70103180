namespace DranoNoDocView.Events
{
    /// <summary>
    /// User action carried by <see cref="AppUIEventArgs"/>; no action is named yet.
    /// </summary>
    public enum UIEventAction
    {
    }
}
