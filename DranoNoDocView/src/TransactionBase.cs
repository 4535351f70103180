namespace DranoNoDocView
{
    using System;

    /// <summary>Abstract class to represent the transactions with UndoManager</summary>
    public class TransactionBase : ITransaction, IDisposable
    {
        /// <summary>The set of actions that are performed as part of transaction</summary>
        protected IMultiAction accumulatingAction;

        /// <summary>
        /// Constructs the specified transaction.
        /// </summary>
        /// <param name="urm">Document's undo/redo manager</param>
        /// <param name="isDelayed">if set to <c>true</c> [delayed should be enabled].</param>
        public TransactionBase(IUndoRedoManager urm, bool isDelayed)
            : this(urm)
        {
            // This runs after this(urm) has opened the transaction, so OpenTransaction still sees
            // the default of true.
            IsDelayed = isDelayed;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TransactionBase" /> class.
        /// </summary>
        /// <param name="urm">The URM.</param>
        public TransactionBase(IUndoRedoManager urm)
            : this()
        {
            UndoRedoManager = urm;
            if (urm != null)
            {
                // With a null manager the transaction is detached: Commit and Rollback then do
                // nothing.
                urm.OpenTransaction(this);
            }
        }

        /// <summary>Construct a transaction</summary>
        public TransactionBase()
        {
            // Every constructor path starts as delayed.
            IsDelayed = true;
        }

        /// <summary>Gets the UndoRedo manager this transaction is associated with.</summary>
        public IUndoRedoManager UndoRedoManager { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether undo/redo stack should be delayed until commit.
        /// </summary>
        public bool IsDelayed { get; set; }

        /// <summary>Gets the Multi Action associated with the Transaction</summary>
        public IMultiAction AccumulatingAction
        {
            get { return accumulatingAction; }
        }

        /// <summary>Commit the transaction</summary>
        public virtual void Commit()
        {
            if (UndoRedoManager != null)
            {
                UndoRedoManager.CommitTransaction();
            }
        }

        /// <summary>Rolls the transaction back</summary>
        public virtual void Rollback()
        {
            if (UndoRedoManager != null)
            {
                UndoRedoManager.RollBackTransaction();
                // Aborted is set only when a manager exists. Rolling back a detached transaction
                // therefore still lets Dispose call Commit, which does nothing there.
                Aborted = true;
            }
        }

        /// <summary>Gets or sets a value indicating whether this transaction was aborted</summary>
        public bool Aborted { get; set; }

        /// <summary>
        /// Disposes transaction
        /// Commit will be executed if not Aborted
        /// </summary>
        public virtual void Dispose()
        {
            // Disposal is the commit point unless Rollback ran first. A using block therefore
            // commits on normal exit and also when an exception leaves it.
            if (!Aborted)
            {
                Commit();
            }
        }
    }
}
