namespace DranoNo.Functions
{
    /// <summary>
    /// Interface for defining continuous math types
    /// </summary>
    /// <typeparam name="T">Internal type</typeparam>
    public interface IContinuous<T>: INumeric<T>
    {
        /// <summary>
        /// Scaling by a double; dividing by zero follows the implementation.
        /// </summary>
        T DivideByScalar(double val);
        T MultiplyByScalar(double val);
        T Sqrt();
    }
}
