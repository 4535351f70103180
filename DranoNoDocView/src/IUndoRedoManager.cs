namespace DranoNoDocView
{
    /// <summary>
    /// Undo and redo history of a view.
    /// </summary>
    public interface IUndoRedoManager
    {
        /// <summary>
        /// Gets whether there is a step to undo.
        /// </summary>
        bool CanUndo { get; }

        /// <summary>
        /// Gets whether there is a step to redo.
        /// </summary>
        bool CanRedo { get; }

        /// <summary>
        /// Undoes the last step.
        /// </summary>
        void Undo();

        /// <summary>
        /// Redoes the last undone step.
        /// </summary>
        void Redo();

        /// <summary>
        /// Does a step and records it, or adds it to the open transaction.
        /// </summary>
        void RecordAction(IAction action);

        /// <summary>
        /// Opens a transaction; steps recorded until it is committed form one undo step.
        /// </summary>
        void OpenTransaction(ITransaction transaction);

        /// <summary>
        /// Commits the innermost open transaction.
        /// </summary>
        void CommitTransaction();

        /// <summary>
        /// Drops the innermost open transaction, undoing the steps it already did.
        /// </summary>
        void RollBackTransaction();
    }
}
