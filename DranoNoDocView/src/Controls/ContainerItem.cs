namespace DranoNoDocView.Controls
{
    /// <summary>
    /// Panel Item used to hold other panel items
    /// </summary>
    public sealed class ContainerItem : PanelItem, IContainerItem {
        /// <summary>
        /// False unless set after construction.
        /// </summary>
        bool mBeginGroup;
        Orientation mOrientation;
        /// <summary>
        /// Creates container items to hold other panel items
        /// </summary>
        /// <param name="id">Id to identify this item</param>
        /// <param name="orientation">Vertical or Horizontal container</param>
        public ContainerItem(int id, Orientation orientation) : base(string.Empty, id, PanelItemType.Container) {
            // Fixed at construction; the Orientation property has no setter.
            mOrientation = orientation;
        }
        /// <summary>
        /// Orientation of the container
        /// </summary>
        public Orientation Orientation {
            get {
                return mOrientation;
            }
        }
        /// <summary>
        /// True if container begins a group.
        /// </summary>
        public bool BeginGroup {
            get {
                return mBeginGroup;
            }
            set {
                mBeginGroup = value;
            }
        }
    }
}
