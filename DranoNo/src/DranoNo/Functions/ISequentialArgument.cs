/*
 * Internal, named consumer of typed IResult arguments passed to Process.
 */
namespace DranoNo.Functions
{
    internal interface ISequentialArgument<Arg>
    {
        void Process(IResult<Arg> arg);
        string Name { get; }
    }
}
