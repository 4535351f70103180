namespace DranoNoDocView.Controls
{
    /// <summary>
    /// Description of a container of other panel items.
    /// </summary>
    public interface IContainerItem : IPanelItem
    {
        /// <summary>
        /// Gets the layout direction of the sub-items.
        /// </summary>
        Orientation Orientation { get; }

        /// <summary>
        /// Gets whether the container starts a group.
        /// </summary>
        bool BeginGroup { get; }
    }
}
