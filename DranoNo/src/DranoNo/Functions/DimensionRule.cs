/*
 * Two dimension rules: ForAll is 0, ForEach is 1.
 */
namespace DranoNo.Functions
{
    public enum DimensionRule
    {
        ForAll,
        ForEach
    }
}
