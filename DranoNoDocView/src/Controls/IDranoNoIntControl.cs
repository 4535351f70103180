namespace DranoNoDocView.Controls
{
    /// <summary>
    /// A ribbon input of an integer value.
    /// </summary>
    public interface IDranoNoIntControl : IDranoNoUIControl
    {
        /// <summary>Gets or sets the value.</summary>
        int Value { get; set; }
    }
}
