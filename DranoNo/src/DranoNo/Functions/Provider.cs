namespace DranoNo.Functions
{
    /// <summary>
    /// Delegate definition to return the promised result
    /// </summary>
    /// <typeparam name="Result"></typeparam>
    /// <returns></returns>
    public delegate Result Provider<Result>();
}
