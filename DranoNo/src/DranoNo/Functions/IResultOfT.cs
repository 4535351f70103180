/*
 * Typed result: adds Get, which returns a Result, to the named IResult base.
 */
namespace DranoNo.Functions
{
    public interface IResult<Result>: IResult
    {
        Result Get();
    }
}
