namespace DranoNoDocView
{
    /// <summary>
    /// Base of the undoable steps: derived classes supply the do and undo parts.
    /// </summary>
    public abstract class AbstractAction : IAction
    {
        /// <summary>
        /// Does (or redoes) the step.
        /// </summary>
        public void Execute()
        {
            ExecuteCore();
        }

        /// <summary>
        /// Undoes the step.
        /// </summary>
        public void UnExecute()
        {
            UnExecuteCore();
        }

        /// <summary>
        /// Tries to take the following step into this one; by default nothing is merged.
        /// </summary>
        public virtual bool TryToMerge(IAction followingAction)
        {
            return false;
        }

        /// <summary>The implementation of action execution.</summary>
        protected abstract void ExecuteCore();

        /// <summary>The implementation of action UnExecution.</summary>
        protected abstract void UnExecuteCore();
    }
}
