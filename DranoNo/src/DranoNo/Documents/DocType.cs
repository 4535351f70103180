namespace DranoNo.Documents
{
    /// <summary>
    /// Enumerates the kinds of documents
    /// </summary>
    public enum DocType
    {
        /// <summary>
        /// Values are persisted by number, so existing members keep their numbers.
        /// </summary>
        None = 0,
        Model = 1,
        Analysis = 2,
        Report = 3,
        Web = 4,
        Editor = 5,
        Viewer = 6,
        Custom = 7,
        Xml = 8,
        Text = 9,
        BrixFunction = 10
    }
}
