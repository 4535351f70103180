namespace DranoNoDocView
{
    /// <summary>
    /// An undoable step recorded by an <see cref="IUndoRedoManager"/>.
    /// </summary>
    public interface IAction
    {
        /// <summary>
        /// Does (or redoes) the step.
        /// </summary>
        void Execute();

        /// <summary>
        /// Undoes the step.
        /// </summary>
        void UnExecute();

        /// <summary>
        /// Tries to take the following step into this one, so both undo as one.
        /// </summary>
        /// <returns>true when merged; the following step is then not recorded by itself.</returns>
        bool TryToMerge(IAction followingAction);
    }
}
