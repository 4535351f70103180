using System.Collections.Generic;

namespace DranoNoDocView
{
    /// <summary>
    /// Steps that are done in order and undone in reverse order, as one undo step.
    /// </summary>
    public class MultiAction : List<IAction>, IMultiAction
    {
        /// <summary>
        /// Initializes a new, delayed group.
        /// </summary>
        public MultiAction()
        {
            IsDelayed = true;
        }

        /// <summary>
        /// Gets or sets whether the steps still have to be done when the group is first executed.
        /// </summary>
        public bool IsDelayed { get; set; }

        /// <summary>
        /// Does the steps in order. A group whose steps already ran while they were recorded
        /// skips this first time only, so a later redo does them again.
        /// </summary>
        public void Execute()
        {
            if (!IsDelayed)
            {
                IsDelayed = true;
                return;
            }

            foreach (IAction action in this)
            {
                action.Execute();
            }
        }

        /// <summary>
        /// Undoes the steps in reverse order.
        /// </summary>
        public void UnExecute()
        {
            for (int i = Count - 1; i >= 0; i--)
            {
                this[i].UnExecute();
            }
        }

        /// <summary>
        /// A group is never merged with the following step.
        /// </summary>
        public bool TryToMerge(IAction followingAction)
        {
            return false;
        }
    }
}
