namespace DranoNoDocView
{
    using System;
    using DranoNo;
    using DranoNo.Documents;
    using RenvoDor.Model;

    /// <summary>Apply a brix addition action to the document</summary>
    public class AddBrixAction : AbstractAction
    {
        /// <summary>Create an Add Brix Action.</summary>
        /// <param name="host">The document to add the brix to.</param>
        /// <param name="owner">The brix to add the child</param>
        /// <param name="child">The brix to add</param>
        public AddBrixAction(IBrixDocument host, IBrix owner, IBrix child)
        {
            // Used when the action still has to add the child on its first execute.
            Document = host;
            Owner = owner;
            Child = child;
        }

        /// <summary>Create an Add Brix Action.</summary>
        /// <param name="host">The document to add the brix to.</param>
        /// <param name="owner">The brix to add the child</param>
        /// <param name="child">The brix to add</param>
        /// <param name="added">The brix has already been added to the document</param>
        public AddBrixAction(IBrixDocument host, IBrix owner, IBrix child, bool added)
        {
            // Used when the child is already in the document before this action is recorded.
            Document = host;
            Owner = owner;
            Child = child;
            Added = added;
        }

        /// <summary>The implementation of action execution.</summary>
        protected override void ExecuteCore()
        {
            // The first execute skips adding a child that is already present. Undo clears Added,
            // so a redo adds the child again.
            if (!Added)
            {
                Document.AddBrix(Owner, Child);
            }
        }

        /// <summary>The implementation of action UnExecution.</summary>
        protected override void UnExecuteCore()
        {
            // The child is removed from the brix it was added under; a null owner means it was
            // added at document level.
            if (Owner != null)
            {
                Owner.DeleteBrix(Child);
            }
            else
            {
                Document.DeleteBrix(Child);
            }
            Added = false;
        }

        private IBrixDocument Document { get; set; }

        private IBrix Owner { get; set; }

        private IBrix Child { get; set; }

        private bool Added { get; set; }
    }
}
