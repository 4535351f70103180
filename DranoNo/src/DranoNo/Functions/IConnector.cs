/*
 * Indexed, settable IResult slots with a Count and per-index names.
 */
namespace DranoNo.Functions
{
    public interface IConnector
    {
        IResult this[int index] { get; set;}
        int Count { get;}
        string Name(int index);
    }
}
