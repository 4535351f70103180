namespace DranoNoDocView
{
    using System.Collections.Generic;
    using RenvoDor.Model;

    /// <summary>Apply an attribute change action to the document</summary>
    public class SetPropertyAction : AbstractAction
    {
        /// <summary>Create a Set Property Action.</summary>
        /// <param name="parentObject">The parent brix.</param>
        /// <param name="propertyName">Attribute name.</param>
        /// <param name="value">Attribute value.</param>
        public SetPropertyAction(IPropertyOwner parentObject, string propertyName, object value)
        {
            // A single owner is kept as a one-element list, so execute and undo share the
            // multi-owner path.
            ParentObjects = new List<IPropertyOwner>();
            ParentObjects.Add(parentObject);
            Property = propertyName;
            Value = value;
            OldValues = new Dictionary<IPropertyOwner, object>();
        }

        /// <summary>Create a Set Property Action.</summary>
        /// <param name="parentObjects">The parent brix.</param>
        /// <param name="propertyName">Attribute name.</param>
        /// <param name="value">Attribute value.</param>
        public SetPropertyAction(IList<IPropertyOwner> parentObjects, string propertyName, object value)
        {
            // The caller's list is copied, so later changes to it do not alter which owners this
            // action touches.
            ParentObjects = new List<IPropertyOwner>(parentObjects);
            OldValues = new Dictionary<IPropertyOwner, object>();
            Property = propertyName;
            Value = value;
        }

        private List<IPropertyOwner> ParentObjects { get; set; }

        private Dictionary<IPropertyOwner, object> OldValues { get; set; }

        private string Property { get; set; }

        private object Value { get; set; }

        /// <summary>The implementation of action execution.</summary>
        protected override void ExecuteCore()
        {
            foreach (var parent in ParentObjects)
            {
                // The old value is read right before each write, on every execute, so a redo
                // records what is current at that moment. Undo needs an entry for every owner, so
                // it must follow an execute.
                OldValues[parent] = parent.GetValue(Property);
                parent.SetValue(Property, Value);
            }
        }

        /// <summary>The implementation of action UnExecution.</summary>
        protected override void UnExecuteCore()
        {
            foreach (var parent in ParentObjects)
            {
                // Each owner gets back its own prior value. A selection with mixed values undoes
                // to those mixed values, not to one shared value.
                parent.SetValue(Property, OldValues[parent]);
            }
        }
        /// <summary>
        /// Tries to merge the <paramref name="followingAction" /> into this action.
        /// </summary>
        /// <param name="followingAction">The action that followings</param>
        /// <returns>always false</returns>
        public override bool TryToMerge(IAction followingAction)
        {
            // Each property change stays its own undo step; consecutive edits are never combined.
            return false;
        }
    }
}
