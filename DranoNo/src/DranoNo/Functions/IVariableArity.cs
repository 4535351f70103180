namespace DranoNo.Functions
{
    /// <summary>
    /// Interface indicating the component has variable arity.
    /// </summary>
    internal interface IVariableArity<Arg>
    {
        /// <summary>
        /// Adds a new argument provider
        /// </summary>
        /// <param name="arg"></param>
        void Add(IResult<Arg> arg);
        /// <summary>
        /// Removes the target argument provider
        /// </summary>
        /// <param name="arg"></param>
        void Remove(IResult<Arg> arg);
    }
}
