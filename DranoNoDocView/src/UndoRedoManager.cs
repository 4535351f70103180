using System.Collections.Generic;

namespace DranoNoDocView
{
    /// <summary>
    /// Undo and redo stacks with nested transactions. A step recorded outside a transaction is
    /// done at once; inside one it is collected, and done at once only if the transaction is not
    /// delayed. A committed transaction becomes one step of the enclosing transaction or of the
    /// history.
    /// </summary>
    public class UndoRedoManager : IUndoRedoManager
    {
        private readonly Stack<IAction> mUndo = new Stack<IAction>();
        private readonly Stack<IAction> mRedo = new Stack<IAction>();
        private readonly Stack<ITransaction> mTransactions = new Stack<ITransaction>();

        /// <summary>
        /// Gets whether there is a step to undo; never while a transaction is open.
        /// </summary>
        public bool CanUndo
        {
            get { return mTransactions.Count == 0 && mUndo.Count > 0; }
        }

        /// <summary>
        /// Gets whether there is a step to redo; never while a transaction is open.
        /// </summary>
        public bool CanRedo
        {
            get { return mTransactions.Count == 0 && mRedo.Count > 0; }
        }

        /// <summary>
        /// Undoes the last step.
        /// </summary>
        public void Undo()
        {
            if (CanUndo)
            {
                IAction action = mUndo.Pop();
                action.UnExecute();
                mRedo.Push(action);
            }
        }

        /// <summary>
        /// Redoes the last undone step.
        /// </summary>
        public void Redo()
        {
            if (CanRedo)
            {
                IAction action = mRedo.Pop();
                action.Execute();
                mUndo.Push(action);
            }
        }

        /// <summary>
        /// Does a step and records it, or adds it to the innermost open transaction. A new step
        /// clears the redo stack; it is merged into the last step when that one accepts it.
        /// </summary>
        public void RecordAction(IAction action)
        {
            if (mTransactions.Count > 0)
            {
                ITransaction transaction = mTransactions.Peek();
                transaction.AccumulatingAction.Add(action);
                if (!transaction.IsDelayed)
                {
                    action.Execute();
                }
                return;
            }

            action.Execute();
            mRedo.Clear();
            if (mUndo.Count == 0 || !mUndo.Peek().TryToMerge(action))
            {
                mUndo.Push(action);
            }
        }

        /// <summary>
        /// Opens a transaction inside any open one.
        /// </summary>
        public void OpenTransaction(ITransaction transaction)
        {
            mTransactions.Push(transaction);
        }

        /// <summary>
        /// Closes the innermost transaction and records its steps as one; an empty transaction
        /// records nothing.
        /// </summary>
        public void CommitTransaction()
        {
            if (mTransactions.Count > 0)
            {
                IMultiAction steps = mTransactions.Pop().AccumulatingAction;
                if (steps != null && steps.Count > 0)
                {
                    RecordAction(steps);
                }
            }
        }

        /// <summary>
        /// Closes the innermost transaction without recording it; steps it already did are undone.
        /// </summary>
        public void RollBackTransaction()
        {
            if (mTransactions.Count > 0)
            {
                ITransaction transaction = mTransactions.Pop();
                if (!transaction.IsDelayed && transaction.AccumulatingAction != null)
                {
                    transaction.AccumulatingAction.UnExecute();
                }
            }
        }
    }
}
