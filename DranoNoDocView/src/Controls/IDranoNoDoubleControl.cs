namespace DranoNoDocView.Controls
{
    /// <summary>
    /// A ribbon input of a double value.
    /// </summary>
    public interface IDranoNoDoubleControl : IDranoNoUIControl
    {
        /// <summary>Gets or sets the value.</summary>
        double Value { get; set; }
    }
}
