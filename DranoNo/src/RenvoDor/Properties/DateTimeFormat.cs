namespace RenvoDor.Properties
{
    /// <summary>
    /// Which parts of a date/time value are used.
    /// </summary>
    public enum DateTimeFormat
    {
        Date,
        Time,
        DateTime,
    }
}
