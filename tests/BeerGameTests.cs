/*
 * Builds a three-stage supply chain in a new document from the BeerGame add-in's templates, runs
 * it through the app's process manager and records selected published values for each week. Run
 * creates the factory, warehouse and customer brix. It links each supplier's Shipments to its
 * customer's Orders, scales the customer's order series and sets the end time. A Recorder
 * subscribed to chosen property ids writes each weekly value into a per-key array. The subscriber
 * is cancelled in a finally block, so a failed run leaves nothing registered with the shared
 * process manager. The test compares a run at the base orders with one at doubled orders.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using DranoNo.Analysis;
using DranoNo.Documents;
using DranoNo.Licensing;
using DranoNo.Platform;
using DranoNoDocView;
using DranoNoDocView.Controls;
using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Properties.Value;
using Xunit;

namespace DranoNo.Tests
{
    /// <summary>
    /// A BeerGame chain (Factory → Warehouse → Customer) made from the add-in's own templates and run by
    /// the process manager; the agents' publications are checked against the stock-and-flow rules.
    /// </summary>
    public class BeerGameTests
    {
        /// <summary>The program with bin/BeerGame's add-in loaded.</summary>
        private static readonly TestApp Beer = TestApp.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BeerGame"));

        /// <summary>
        /// Template ids for the three facilities, the chain document and the link connection. DocId
        /// is also used by ModelViewTests to open a BeerGame document in the diagram.
        /// </summary>
        internal static readonly Guid CustomerId = new Guid("3ee98ad3-6815-4a36-abe2-321f109ca224");
        internal static readonly Guid WarehouseId = new Guid("57ac0921-fc3d-4076-9fef-c028b314d2f3");
        private static readonly Guid FactoryId = new Guid("fe6b7ba6-d45a-4376-a62e-c5b601cd34c6");
        internal static readonly Guid DocId = new Guid("3217255e-59a9-4b4d-b504-6faf021e3733");
        internal static readonly Guid LinkId = new Guid("f3fd3a5e-8840-4b30-afe8-00d5024ddc0a");
        /// <summary>
        /// Simulation end time in weeks. Every recorded series has End + 1 slots, for weeks 0 to
        /// 20.
        /// </summary>
        private const double End = 20;

        [Fact]
        public void AChainKeepsItsStockAndFlowRulesAndPassesMoreOrdersUpstream()
        {
            // Keys are the stage letter plus a property id, for example "W1" for the warehouse's
            // inventory. Each key maps to 21 weekly values.
            var run = Run(1);
            // Warehouse: Inventory 1, Receipts (ProductionStartRate) 3, Shipments 4, Orders 9, orders upstream 15.
            for (int t = 1; t <= End; t++)
            {
                // The stock rule says the change in a stock from week t-1 to week t equals inflow
                // minus outflow in week t-1. For example, warehouse inventory 12 at week 3, with
                // receipts 4 and shipments 6 in that week, must be 10 at week 4. The factory uses
                // F10 in and F6 out.
                Assert.Equal(run["W1"][t] - run["W1"][t - 1], run["W3"][t - 1] - run["W4"][t - 1], 6);
                Assert.Equal(run["F1"][t] - run["F1"][t - 1], run["F10"][t - 1] - run["F6"][t - 1], 6);
            }
            for (int t = 0; t <= End; t++)
            {
                // The 1e-9 slack lets shipments equal the stock held despite floating-point
                // rounding.
                Assert.True(run["W4"][t] <= run["W1"][t] + 1e-9 && run["W4"][t] >= 0 && run["W1"][t] >= 0, "warehouse ships more than it holds at " + t);
                Assert.True(run["F6"][t] <= run["F1"][t] + 1e-9 && run["F6"][t] >= 0 && run["F1"][t] >= 0, "factory ships more than it holds at " + t);
                Assert.Equal(run["C1"][t], run["W9"][t], 6);      // customer's orders reach the warehouse in the step
                Assert.Equal(run["W15"][t], run["F7"][t], 6);     // warehouse's orders reach the factory in the step
                Assert.Equal(run["W4"][t], run["C2"][t], 6);      // what the warehouse ships, the customer receives
            }
            Assert.Equal(4.0, run["C1"][4]);
            Assert.Equal(8.0, run["C1"][5]);                      // the step of Definition.Orders at week 5
            // The step travels upstream with its delays: the warehouse's smoothed orders a week later, the
            // factory's output after its three-week production pipeline (and the step of the integration).
            Assert.Equal(new[] { 5, 6, 6, 10 }, new[] { "W9", "W15", "F7", "F10" }.Select(k => FirstRise(run[k])).ToArray());

            // Doubling every order doubles the customer's summed orders. The factory's orders must
            // be strictly higher in every week, week 0 included.
            var doubled = Run(2);
            Assert.Equal(2 * run["C1"].Sum(), doubled["C1"].Sum(), 6);
            for (int t = 0; t <= End; t++)
                Assert.True(doubled["F7"][t] > run["F7"][t], "factory orders not raised at " + t);
        }

        private static int FirstRise(double[] series)
        {
            // Returns the first week after week 0 whose value exceeds week 0's by more than 1e-9.
            // For example, 4,4,4,4,4,8 gives 5. If the series never rises, First throws and the
            // test fails.
            return Enumerable.Range(1, series.Length - 1).First(t => series[t] > series[0] + 1e-9);
        }

        /// <summary>Runs the chain with the customer's orders times factor; the published values by "C|W|F" + property id, per week.</summary>
        private static Dictionary<string, double[]> Run(double factor)
        {
            TestApp app = Beer;
            // Each call makes its own document from the BeerGame template, so the doubled run
            // builds fresh brix.
            DranoNoBrixDoc doc = (DranoNoBrixDoc)app.DocManager.NewDocument(app.DocManager.GetDocTemplate(DocId));
            IBrix factory = app.BrixManager.GetBrixTemplate(FactoryId).CreateBrix(doc, null);
            IBrix warehouse = app.BrixManager.GetBrixTemplate(WarehouseId).CreateBrix(doc, null);
            IBrix customer = app.BrixManager.GetBrixTemplate(CustomerId).CreateBrix(doc, null);
            foreach (IBrix b in new[] { factory, warehouse, customer })
                Assert.True(doc.AddBrix(null, b));
            Link(app, doc, factory, warehouse);
            Link(app, doc, warehouse, customer);
            // The orders are scaled on a new collection built from the current one, and that
            // collection is then written back with SetValue. Every pair's Second value is
            // multiplied by factor.
            TimeSeriesDataCollection orders = new TimeSeriesDataCollection((TimeSeriesDataCollection)customer.GetValue("Definition.Orders"));
            foreach (IntDoublePair p in orders)
                p.Second *= factor;
            customer.SetValue("Definition.Orders", orders);
            // The run stops at week End, which matches the size of the recording arrays.
            doc.SetValue("Simulation.EndTime", End);

            var values = new Dictionary<string, double[]>();
            var subscriber = new Recorder();
            foreach (var s in new[] { Tuple.Create("C", customer, new[] { 1, 2 }), Tuple.Create("W", warehouse, new[] { 1, 3, 4, 9, 15 }), Tuple.Create("F", factory, new[] { 1, 6, 7, 10 }) })
                foreach (int id in s.Item3)
                {
                    // Each series starts as NaN. A week that is never published stays NaN, and the
                    // check after the run fails and lists the whole series.
                    double[] series = values[s.Item1 + id] = Enumerable.Repeat(double.NaN, (int)End + 1).ToArray();
                    // The callback keeps only whole-number times up to End and writes into the
                    // array captured for this property. A time such as 3.5 or 21 is ignored.
                    subscriber.Subscriptions.Add(new SubscriptionRequest(doc.Id, s.Item2.Template.Id, s.Item2.Id, id,
                        (pub, time, cal, value) => { if (time % 1 == 0 && time <= End) series[(int)time] = Convert.ToDouble(value); }));
                }
            IProcessManager processes = app.ProcessManager;
            ((ISubscriptionManager)processes).RegisterSubscriber(subscriber);
            try
            {
                app.Run(doc);
            }
            finally
            {
                ((ISubscriptionManager)processes).CancelSubscriber(subscriber);
            }
            foreach (var kv in values)
                Assert.False(kv.Value.Any(double.IsNaN), kv.Key + " not published every week: " + string.Join(",", kv.Value));
            return values;
        }

        private static void Link(TestApp app, DranoNoBrixDoc doc, IBrix supplier, IBrix customer)
        {
            // The connection runs from the supplier's Shipments association to the customer's
            // Orders association. Run links the factory to the warehouse and the warehouse to the
            // customer.
            IConnection c = app.BrixManager.GetConnectionTemplate(LinkId).CreateConnection(doc, null);
            c.From = supplier;
            c.FromAssociation = "Shipments";
            c.To = customer;
            c.ToAssociation = "Orders";
            doc.AddConnection(null, c);
        }

        /// <summary>
        /// The Recorder gives the process manager its subscription list. Its start and completion
        /// handlers are null because only the per-value callbacks are used.
        /// </summary>
        private sealed class Recorder : ISubscriber
        {
            private readonly List<SubscriptionRequest> mRequests = new List<SubscriptionRequest>();
            public ICollection<SubscriptionRequest> Subscriptions { get { return mRequests; } }
            public ProcessStartedDelegate ProcessStartedHandler { get { return null; } }
            public ProcessCompletedDelegate ProcessCompletedHandler { get { return null; } }
        }
    }
}
