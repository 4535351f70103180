namespace DranoNo.Functions
{
    /// <summary>
    /// Provides generalized interface to convert fromt this to type To.
    /// </summary>
    /// <typeparam name="To"></typeparam>
    public interface IConvertTo<To>
    {
        /// <summary>
        /// The result is returned through the out parameter.
        /// </summary>
        void ConvertTo(out To to);
    }
}
