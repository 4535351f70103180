namespace DranoNo.Functions
{
    /// <summary>
    /// Interface to provide arithmetic operations on the specified type
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface INumeric<T>
    {
        /// <summary>
        /// Destructive value addition (this = this + val)
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        T AddIn(T val);
        /// <summary>
        /// Non-destructive value addition (return = this + val)
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        T Add(T val);
        /// <summary>
        /// Destructive subtraction (this = this - val).
        /// </summary>
        T SubFrom(T val);
        /// <summary>
        /// Non-destructive subtraction (return = this - val)
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        T Sub(T val);
        /// <summary>
        /// Non-destructive negative (this = -this OR return = -this)
        /// </summary>
        /// <returns>the resulting value</returns>
        T Negative();
        /// <summary>
        /// Non-destructive power calculation (return this^val)
        /// </summary>
        /// <param name="val"></param>
        /// <returns>the resulting value</returns>
        T Power(int val);
    }
}
