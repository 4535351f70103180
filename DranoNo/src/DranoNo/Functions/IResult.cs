/*
 * Untyped base of IResult<Result> that exposes only a Name.
 */
namespace DranoNo.Functions
{
    public interface IResult
    {
        string Name { get;}
    }
}
