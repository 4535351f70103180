namespace DranoNoDocView.Controls
{
    /// <summary>
    /// Layout direction of a panel or container; Portrait is a page orientation for previews.
    /// </summary>
    public enum Orientation
    {
        Horizontal,
        Vertical,
        Portrait
    }

    /// <summary>
    /// Horizontal alignment of the items of a tab panel.
    /// </summary>
    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right
    }

    /// <summary>
    /// Vertical alignment of the items of a tab panel.
    /// </summary>
    public enum VerticalAlignment
    {
        Top,
        Middle,
        Bottom
    }

    /// <summary>
    /// Image size of the items of a tab panel; Minimum keeps the ribbon's own size.
    /// </summary>
    public enum ImageSize
    {
        Small,
        Medium,
        Large,
        Minimum
    }

    /// <summary>
    /// Position of an item's image relative to its text.
    /// </summary>
    public enum ImagePosition
    {
        Left,
        Right,
        Top,
        Bottom
    }

    /// <summary>
    /// How a button shows its image and text.
    /// </summary>
    public enum ButtonStyle
    {
        Auto,
        ImageAndText,
        ImageOnly,
        Check
    }

    /// <summary>
    /// Look of a check box item.
    /// </summary>
    public enum CheckBoxStyle
    {
        CheckBox,
        SwitchButton,
        Groupbox
    }

    /// <summary>
    /// Position of the box of a check box item relative to its label.
    /// </summary>
    public enum CheckBoxPosition
    {
        Left,
        Top,
        Right,
        Bottom
    }
}
