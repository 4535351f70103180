/*
 * Tests brix templates and the brix made from them. The first test loads two templates from a brix
 * file and initializes each against the same list, so one can build on the other. It then checks a
 * brix's own defaults, inherited defaults and overrides. The other two tests use the shared
 * TestApp's BrixManager on a fresh plant document. They check that a deep copy remaps ids,
 * references and connections, and that a saved brix tree registers as a user template that makes
 * the same tree again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using DranoNo.Documents;
using RenvoDor.Model;
using RenvoDor.Platform;
using Xunit;
using Ser = RenvoDor.Platform.Serialization;

namespace DranoNo.Tests
{
    /// <summary>Brix templates from their definitions, and the brix made, copied and exported from them.</summary>
    public class BrixTests
    {
        /// <summary>
        /// Property keys read and written below; Feeds holds the Guid of another brix, which the
        /// copy test uses as a reference to remap.
        /// </summary>
        private const string Capacity = "Definition.Capacity", Rate = "Definition.Rate", Feeds = "Definition.Feeds";

        [Fact]
        public void ATemplateMakesBrixThatReadItsOwnAndInheritedDefaultsAndOverrides()
        {
            Ser.brixSet set = BrixFactory.LoadBrixSet(TestData.Path(Path.Combine("Addins", "Model", "Model.brix")));
            BrixTemplate tank = new BrixTemplate((Ser.Brix)set.Items[0]);
            BrixTemplate big = new BrixTemplate((Ser.Brix)set.Items[1]);
            List<ITemplate> registered = new List<ITemplate> { tank, big };
            // Each template is initialized with the full registered list before any brix is made.
            // The BigTank brix then reads 50 for Capacity, where a brix of the Tank template reads
            // 10.
            tank.Initialize(null, registered);
            big.Initialize(null, registered);

            IBrix brix = big.CreateBrix(null, null, new PointF(3, 4));
            Assert.Equal("BigTank", brix.Name);
            Assert.Equal(50, brix.GetValue(Capacity));
            Assert.Equal(2.5, brix.GetValue(Rate));
            Assert.Equal(Guid.Empty, brix.GetValue(Feeds));
            Assert.Equal(new PointF(3, 4), brix.Position);
            Assert.Equal(10, tank.CreateBrix(null, null).GetValue(Capacity));
            // Each property is either unset (null) or passes its meta property's validation; the
            // property key is the failure message.
            Assert.All(brix.Properties, p => Assert.True(p.Value == null || p.MetaProperty.IsValid(p.Value), p.MetaProperty.Key));
            Assert.True(brix.IsValid(null));
        }

        [Fact]
        public void ADeepCopyHasNewIdsAndItsReferencesAndConnectionsPointIntoTheCopy()
        {
            TestApp app = TestApp.Instance;
            DranoNoBrixDoc doc = TestApp.NewPlant();
            IBrixTemplate template = app.BrixManager.GetBrixTemplate(TestApp.Tank);
            IBrix tank = template.CreateBrix(doc, null);
            // The children are created with the tank as their parent and then attached with
            // AddBrix; the copy is expected to rebuild both links.
            IBrix first = template.CreateBrix(doc, tank), second = template.CreateBrix(doc, tank);
            tank.AddBrix(first);
            tank.AddBrix(second);
            IConnection pipe = app.BrixManager.GetConnectionTemplate(TestApp.Pipe).CreateConnection(doc, tank);
            pipe.From = first;
            pipe.To = second;
            tank.AddConnection(pipe);
            // The same reference is set on the parent and on a child, so remapping is checked at
            // two levels of the tree.
            tank.SetValue(Feeds, second.Id);
            first.SetValue(Feeds, second.Id);

            // Passing true gives the copy and everything inside it new ids. The checks then cover
            // disjoint ids, Feeds pointing at second2, Parent links, the connection's ends, the
            // shared template, and the source left unchanged.
            IBrix copy = tank.DeepCopy(app.BrixManager, true);
            IBrix first2 = copy.ChildBrix[0], second2 = copy.ChildBrix[1];
            Assert.Empty(new[] { copy.Id, first2.Id, second2.Id }.Intersect(new[] { tank.Id, first.Id, second.Id }));
            Assert.Equal(second2.Id, copy.GetValue(Feeds));
            Assert.Equal(second2.Id, first2.GetValue(Feeds));
            Assert.Same(copy, first2.Parent);
            IConnection pipe2 = Assert.Single(copy.ChildConnections);
            Assert.NotEqual(pipe.Id, pipe2.Id);
            Assert.Same(first2, pipe2.From);
            // The To end is checked through ToId, the id the connection stores, rather than the
            // object.
            Assert.Equal(second2.Id, pipe2.ToId);
            Assert.Same(template, second2.BrixTemplate);
            Assert.Equal(second.Id, tank.GetValue(Feeds));

            // Without reset the copy, its children and the connection keep the source's ids.
            IBrix same = tank.DeepCopy(app.BrixManager, false);
            Assert.Equal(new[] { tank.Id, first.Id, second.Id }, new[] { same.Id, same.ChildBrix[0].Id, same.ChildBrix[1].Id });
            // With ids kept, a copied child's ParentId equals the source tank's id, because the
            // copy's own id is that id.
            Assert.Equal(tank.Id, ((Brix)same.ChildBrix[0]).ParentId);
            Assert.Equal(second.Id, Assert.Single(same.ChildConnections).ToId);
        }

        [Fact]
        public void AnExportedBrixWithChildrenLoadsBackAsATemplateThatMakesThemAgain()
        {
            TestApp app = TestApp.Instance;
            DranoNoBrixDoc doc = TestApp.NewPlant();
            IBrixTemplate tankTemplate = app.BrixManager.GetBrixTemplate(TestApp.Tank);
            IBrix tank = tankTemplate.CreateBrix(doc, null);
            IBrix small = tankTemplate.CreateBrix(doc, tank), big = app.BrixManager.GetBrixTemplate(TestApp.BigTank).CreateBrix(doc, tank);
            tank.AddBrix(small);
            tank.AddBrix(big);
            IConnection pipe = app.BrixManager.GetConnectionTemplate(TestApp.Pipe).CreateConnection(doc, tank);
            pipe.From = small;
            pipe.To = big;
            tank.AddConnection(pipe);
            // The name set here becomes the template name looked up after registration.
            tank.SetValue(Brix.NameProperty, "Cistern");
            tank.SetValue(Capacity, 60);
            small.SetValue(Rate, 7.0);
            string file = Path.Combine(TestData.NewFolder(), "Cistern.brix");
            // The tank tree is turned into a brix set with the true flag and saved; SaveBrixSet
            // reports success as a bool.
            Assert.True(BrixFactory.SaveBrixSet(BrixFactory.CreateBrixSet(tank, null, null, null, true, null), file));

            app.BrixManager.RegisterUserTemplate(file);
            IBrixTemplate cistern = app.BrixManager.Brix.Single(t => t.Name == "Cistern");
            // The exported template's parent is the Tank template, the one the exported root was
            // made from.
            Assert.Equal(TestApp.Tank, cistern.ParentId);
            IBrix made = cistern.CreateBrix(doc, null);
            Assert.Equal("Cistern", made.Name);
            Assert.Equal(60, made.GetValue(Capacity));
            Assert.Equal(2, made.ChildBrix.Count);
            // The two made children are told apart by their templates' ParentId, which names the
            // template each source child came from.
            IBrix small2 = made.ChildBrix.Single(c => c.BrixTemplate.ParentId == TestApp.Tank);
            IBrix big2 = made.ChildBrix.Single(c => c.BrixTemplate.ParentId == TestApp.BigTank);
            Assert.Equal(7.0, small2.GetValue(Rate));
            // The big child keeps BigTank's default of 50; only the small child's Rate was
            // overridden, to 7.0.
            Assert.Equal(50, big2.GetValue(Capacity));
            IConnection pipe2 = Assert.Single(made.ChildConnections);
            Assert.Same(small2, pipe2.From);
            Assert.Same(big2, pipe2.To);
        }
    }
}
