using System.Collections.Generic;

namespace DranoNoDocView
{
    /// <summary>
    /// Steps that are done and undone as one.
    /// </summary>
    public interface IMultiAction : IAction, IList<IAction>
    {
        /// <summary>
        /// Gets or sets whether the steps still have to be done when the group is first executed;
        /// false when they already ran while they were recorded.
        /// </summary>
        bool IsDelayed { get; set; }
    }
}
