namespace DranoNoDocView.Controls
{
    /// <summary>
    /// Panel Item used to show a text label
    /// </summary>
    public sealed class LabelPanelItem : PanelItem, ILabelPanelItem
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name of the item</param>
        /// <param name="id">Id to identify this item</param>
        /// <param name="text">Text of the label</param>
        public LabelPanelItem(string name, int id, string text)
            : base(name, id, PanelItemType.LabelPanelItem)
        {
            Text = text;
        }

        /// <summary>
        /// Text of the label
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Width of the label; zero keeps the default
        /// </summary>
        public int Width { get; set; }
    }
}
