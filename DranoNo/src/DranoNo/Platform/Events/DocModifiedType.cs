/*
 * Kinds of document change: a name change or a property change.
 */
using DranoNo.Documents;
using DranoNo.Platform;

namespace DranoNo.Platform.Events
{
    public enum DocModifiedType
    {
        NameChanged,
        PropertyChanged
    }
}
