/*
 * Records steps on a Tank brix, whose Capacity is 10 as the asserts show, in an undo manager and
 * checks undo and redo. Transaction.Create(undo, false) applies steps at once and groups them into
 * one undo step when disposed. Transaction.Create(undo) holds the steps back until disposal. A
 * step recorded after an undo drops the redo stack.
 */
using DranoNo.Documents;
using DranoNoDocView;
using RenvoDor.Model;
using Xunit;

namespace DranoNo.Tests
{
    /// <summary>Steps done on a model document through a view's undo manager, undone and redone.</summary>
    public class UndoTests
    {
        private const string Capacity = "Definition.Capacity";

        [Fact]
        public void BrixAddedAndSetInsideATransactionAreUndoneAndRedoneAsOneStep()
        {
            DranoNoBrixDoc doc = TestApp.NewPlant();
            IBrix tank = TestApp.Instance.BrixManager.GetBrixTemplate(TestApp.Tank).CreateBrix(doc, null);
            // Uses the undo manager of a new view, as an editor would.
            IUndoRedoManager undo = new DranoNoBrixView().UndoManager;

            // With false, each recorded step takes effect at once, which is why 42 can be read
            // inside the block.
            using (Transaction.Create(undo, false))
            {
                doc.AddBrix(null, tank);
                undo.RecordAction(new AddBrixAction(doc, null, tank, true));
                undo.RecordAction(new SetPropertyAction(tank, Capacity, 42));
                Assert.Equal(42, tank.GetValue(Capacity));
                // Nothing can be undone until the transaction ends.
                Assert.False(undo.CanUndo);
            }

            // One undo reverses both the property change and the add.
            undo.Undo();
            Assert.Empty(doc.Brix);
            Assert.Equal(10, tank.GetValue(Capacity));
            Assert.False(undo.CanUndo);
            undo.Redo();
            Assert.Same(tank, Assert.Single(doc.Brix));
            Assert.Equal(42, tank.GetValue(Capacity));
            undo.Undo();
            Assert.Empty(doc.Brix);
        }

        [Fact]
        public void ADelayedTransactionDoesItsStepsAtCommitAndUndoesThemInReverseOrder()
        {
            IBrix tank = TestApp.Instance.BrixManager.GetBrixTemplate(TestApp.Tank).CreateBrix(TestApp.NewPlant(), null);
            IUndoRedoManager undo = new UndoRedoManager();

            // With the default, recorded steps do not run until disposal, so Capacity is still 10
            // inside the block.
            using (Transaction.Create(undo))
            {
                undo.RecordAction(new SetPropertyAction(tank, Capacity, 20));
                undo.RecordAction(new SetPropertyAction(tank, Capacity, 30));
                Assert.Equal(10, tank.GetValue(Capacity));
            }

            // The steps run in recorded order at commit, so 30 wins; one undo then goes back to
            // 10.
            Assert.Equal(30, tank.GetValue(Capacity));
            undo.Undo();
            Assert.Equal(10, tank.GetValue(Capacity));
        }

        [Fact]
        public void ANewStepClearsTheRedoStack()
        {
            IBrix tank = TestApp.Instance.BrixManager.GetBrixTemplate(TestApp.Tank).CreateBrix(TestApp.NewPlant(), null);
            IUndoRedoManager undo = new UndoRedoManager();
            undo.RecordAction(new SetPropertyAction(tank, Capacity, 20));
            undo.Undo();
            // Recording 30 after undoing 20 drops the redo of 20.
            undo.RecordAction(new SetPropertyAction(tank, Capacity, 30));

            Assert.False(undo.CanRedo);
            // Redo on an empty stack changes nothing and Capacity stays 30.
            undo.Redo();
            Assert.Equal(30, tank.GetValue(Capacity));
        }
    }
}
