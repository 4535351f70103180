namespace DranoNo.Functions
{
    /// <summary>
    /// Marks a value source whatever its result type.
    /// </summary>
    public interface IValue
    {
    }

    /// <summary>
    /// Value is a delegate, so it is read each time it is called rather than once.
    /// </summary>
    public interface IValue<Result>: IValue
    {
        Provider<Result> Value { get;set;}
    }
}
