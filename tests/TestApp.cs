using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using DranoNo.Documents;
using DranoNo.Licensing;
using DranoNo.Platform;
using DranoNoDocView;
using DranoNoDocView.Controls;
using RenvoDor.Platform;
using Xunit;

// The tests share the program below and the active edition, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DranoNo.Tests
{
    /// <summary>
    /// Test double of the program (012's MainForm, not built yet): loads the tests' add-ins and
    /// initialises the core's managers in the program's order. As the views' host it has no window:
    /// no view manager, active view or user controls.
    /// </summary>
    internal sealed class TestApp : IDranoNoAppUI
    {
        public static readonly Guid Tank = new Guid("11111111-0000-0000-0000-000000000001");
        public static readonly Guid BigTank = new Guid("11111111-0000-0000-0000-000000000002");
        public static readonly Guid Ticker = new Guid("11111111-0000-0000-0000-000000000003");
        public static readonly Guid Pipe = new Guid("11111111-0000-0000-0000-000000000004");
        public static readonly Guid Plant = new Guid("11111111-0000-0000-0000-000000000006");
        public static readonly Guid Grid = new Guid("11111111-0000-0000-0000-000000000007");

        private static TestApp sInstance;
        private readonly List<IAddinInfo> mAddins = new List<IAddinInfo>();
        private readonly BrixManager mBrixManager = new BrixManager();
        private readonly DocManager mDocManager = new DocManager();
        private readonly ProcessManager mProcessManager = new ProcessManager();

        /// <summary>The program of the test run, started on first use.</summary>
        public static TestApp Instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = Load(TestData.Path("Addins"));
                }
                return sInstance;
            }
        }

        /// <summary>A program with the add-ins of the folder loaded.</summary>
        public static TestApp Load(string addins)
        {
            TestApp app = new TestApp();
            PluginManager.LoadAddins(addins, app.mAddins, null);
            app.mBrixManager.Initialize(app);
            app.mDocManager.Initialize(app);
            return app;
        }

        /// <summary>A new document of the tests' model template.</summary>
        public static DranoNoBrixDoc NewPlant()
        {
            return (DranoNoBrixDoc)Instance.DocManager.NewDocument(Instance.DocManager.GetDocTemplate(Plant));
        }

        /// <summary>Runs the document's processes to their end, as the Simulation Control's Run does.</summary>
        public void Run(IDocument document)
        {
            Guid id = mProcessManager.InitProcess(mDocManager, document);
            mProcessManager.Run(id);
            mProcessManager.Kill(id);
        }

        public Edition Edition { get { return Edition.Unknown; } }
        public ILicenseInfo LicenseInfo { get { return null; } }
        public IDocManager DocManager { get { return mDocManager; } }
        public IProcessManager ProcessManager { get { return mProcessManager; } }
        public IBrixManager BrixManager { get { return mBrixManager; } }
        public IAppSpecialization AppInfo { get { return null; } }
        public string BasePath { get { return AppDomain.CurrentDomain.BaseDirectory; } }
        public IList<IAddinInfo> Addins { get { return mAddins; } }
        public StringCollection AddinLocations { get { return null; } }
        public StringCollection BrixLocations { get { return null; } }
        public StringCollection UserBrixLocations { get { return null; } }
        public string SupportEmail { get { return null; } }
        public IDocViewManager DocViewManager { get { return null; } }
        public IView ActiveView { get { return null; } }
        public ICollection<IUIObserver> Observers { get { return null; } }
        public void AddObserver(IUIObserver observer) { }
        public void RemoveObserver(IUIObserver observer) { }
        public IDranoNoUIControl GetUserControl(int id) { return null; }
        public void RegisterUserTemplate(string path) { }
        public void ActivateView(ViewFrame frame, bool floating, bool rebuildRibbon) { }
        public void UpdateContext(ViewFrame frame) { }
    }
}
