namespace DranoNoDocView
{
    /// <summary>A class to group multiple undo with a single undo in the UndoManager.</summary>
    public class Transaction : TransactionBase
    {
        /// <summary>
        /// Create a <see cref="DranoNoDocView.Transaction">Transaction</see>
        /// </summary>
        /// <param name="undoManager">The undoManager.</param>
        /// <param name="delayed">Tells if the transaction is delayed.</param>
        protected Transaction(IUndoRedoManager undoManager, bool delayed)
            : base(undoManager, delayed)
        {
            // The base constructor has already called OpenTransaction before this line runs, so
            // AccumulatingAction is still null during that call.
            accumulatingAction = new MultiAction();
        }

        /// <summary>
        /// Create a <see cref="DranoNoDocView.Transaction">Transaction</see>
        /// </summary>
        /// <param name="undoManager">The undoManager</param>
        /// <param name="delayed">Tells if the transaction is delayed</param>
        /// <returns>The transaction that was created</returns>
        public static Transaction Create(IUndoRedoManager undoManager, bool delayed)
        {
            return new Transaction(undoManager, delayed);
        }

        /// <summary>
        /// Create a Transaction that is delayed.
        /// </summary>
        /// <param name="undoManager">The undoManager</param>
        /// <returns>The transaction that was created</returns>
        public static Transaction Create(IUndoRedoManager undoManager)
        {
            // Transactions created without the flag are delayed.
            return Create(undoManager, true);
        }

        /// <summary>
        /// Commit the transaction.
        /// </summary>
        public override void Commit()
        {
            // The flag is copied onto the multi-action before the base commit hands it to the
            // manager, so a change to IsDelayed after construction still takes effect.
            AccumulatingAction.IsDelayed = IsDelayed;

            base.Commit();
        }
    }
}
