using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DranoNo.Documents;
using DranoNoDocView;
using DranoNoUI;
using Xunit;

namespace DranoNo.Tests
{
    /// <summary>
    /// The program as Program.Main starts it, on a UI thread of its own, with settings under a
    /// temp folder. Tests run their steps on that thread and answer its dialogs in advance.
    /// </summary>
    internal sealed class Workbench
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        private static Workbench sInstance;
        private readonly Queue<object> mAnswers = new Queue<object>();
        private readonly List<string> mErrors = new List<string>();
        private MainForm mForm;

        /// <summary>The texts of the message boxes answered so far.</summary>
        public List<string> Prompts { get; } = new List<string>();

        public MainForm Form { get { return mForm; } }

        /// <summary>Runs the step on the program's UI thread and passes its failure on.</summary>
        public static void Run(Action<Workbench> step)
        {
            Workbench w = Start();
            w.mErrors.Clear();
            Exception failure = null;
            IAsyncResult done = w.mForm.BeginInvoke((MethodInvoker)delegate
            {
                try
                {
                    step(w);
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
                w.mAnswers.Clear();
            });
            Assert.True(done.AsyncWaitHandle.WaitOne(TimeSpan.FromMinutes(1)), "The step did not end.");
            if (failure != null)
            {
                ExceptionDispatchInfo.Capture(failure).Throw();
            }
            Assert.Empty(w.mErrors);
        }

        private static Workbench Start()
        {
            if (sInstance != null)
            {
                return sInstance;
            }
            string home = TestData.NewFolder();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(home, "config"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(home, "data"));
            // The tests' Plant add-in, loaded as a user's add-in.
            string addin = Path.Combine(home, "config", "DranoNo", "Model");
            Directory.CreateDirectory(addin);
            foreach (string file in Directory.GetFiles(TestData.Path(Path.Combine("Addins", "Model"))))
            {
                File.Copy(file, Path.Combine(addin, Path.GetFileName(file)));
            }
            MethodInfo main = typeof(MainForm).Assembly.GetType("DranoNoUI.Program").GetMethod("Main", Any);
            Thread ui = new Thread(() => main.Invoke(null, new object[] { new string[0] })) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();

            Workbench w = new Workbench();
            for (int i = 0; i < 600 && w.mForm == null; i++)
            {
                Thread.Sleep(100);
                w.mForm = Application.OpenForms.OfType<MainForm>().FirstOrDefault(f => f.IsHandleCreated);
            }
            // Loaded once the managers exist and the splash is let go.
            while (!(bool)w.mForm.Invoke((Func<bool>)(() => w.Field("mDocManager") != null && w.Field("mSplashDlg") == null)))
            {
                Thread.Sleep(100);
            }
            w.mForm.Invoke((MethodInvoker)delegate
            {
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += w.OnTick;
                timer.Start();
            });
            // The window is let go on its own thread before the runner unloads the tests, so no
            // control is left for the finalizer once the display is gone.
            AppDomain.CurrentDomain.DomainUnload += (s, e) => w.mForm.Invoke((MethodInvoker)w.mForm.Dispose);
            sInstance = w;
            return w;
        }

        /// <summary>
        /// Answers the next modal dialogs in turn: a path is typed into a file dialog and its OK
        /// button pressed; a DialogResult closes a message box with that button; an action is
        /// handed the dialog.
        /// </summary>
        public void Answer(params object[] answers)
        {
            foreach (object a in answers)
            {
                mAnswers.Enqueue(a);
            }
        }

        private void OnTick(object sender, EventArgs e)
        {
            // Progress dialogs close themselves; error dialogs are noted and closed.
            Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && (f is AppErrorDlg || f.GetType().Name == "MessageBoxForm" || f.GetType().Name == "DialogForm" || mAnswers.Count > 0 && mAnswers.Peek() is Action<Form>));
            if (dialog == null)
            {
                return;
            }
            if (dialog is AppErrorDlg)
            {
                mErrors.Add(string.Join(" ", dialog.Controls.OfType<TextBox>().Select(t => t.Text)));
                dialog.DialogResult = DialogResult.OK;
                return;
            }
            // An unexpected question is cancelled, so that a test fails instead of waiting.
            object answer = mAnswers.Count > 0 ? mAnswers.Dequeue() : DialogResult.Cancel;
            if (answer is Action<Form>)
            {
                ((Action<Form>)answer)(dialog);
            }
            else if (answer is string)
            {
                object owner = Field(dialog, "owner");
                ((Control)Field(owner, "fileNameComboBox")).Text = (string)answer;
                // Pressed after this tick, so that a question it raises is answered by the next.
                dialog.BeginInvoke((MethodInvoker)((Button)Field(owner, "openSaveButton")).PerformClick);
            }
            else
            {
                Prompts.Add(dialog.GetType().Name == "MessageBoxForm" ? (string)Field(dialog, "msgbox_text") : dialog.Text);
                dialog.DialogResult = (DialogResult)answer;
            }
        }

        /// <summary>A private field of the main window (a menu item, a panel...).</summary>
        public object Field(string name)
        {
            return Field(mForm, name);
        }

        /// <summary>A private field of any object of the program.</summary>
        internal static object Field(object target, string name)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Any);
                if (f != null)
                {
                    return f.GetValue(target);
                }
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        /// <summary>Clicks a menu item or button the way the UI does.</summary>
        public static void Click(object item)
        {
            item.GetType().GetMethod("OnClick", Any, null, new[] { typeof(EventArgs) }, null).Invoke(item, new object[] { EventArgs.Empty });
        }

        /// <summary>Clicks an item of the main window by its field name.</summary>
        public void Click(string name)
        {
            Click(Field(name));
        }

        /// <summary>Opens the File menu (backstage), which refills its New and Recent tabs.</summary>
        public void OpenFileMenu()
        {
            object file = Field("buttonFile");
            file.GetType().GetMethod("OnPopupOpening", Any).Invoke(file, null);
        }

        /// <summary>The view frames of the document tabs, in tab order.</summary>
        public List<ViewFrame> Frames
        {
            get { return ((Bar)Field("viewBar")).Items.OfType<DockContainerItem>().Select(i => i.Control as ViewFrame).Where(f => f != null).ToList(); }
        }

        /// <summary>File ▸ New: picks the listed template and presses Create; returns the new tab's frame.</summary>
        public ViewFrame NewDocument(Guid template)
        {
            OpenFileMenu();
            Click(((ItemPanel)Field("pnlModelTemplates")).Items.OfType<ButtonItem>().Single(b => ((KeyValuePair<IDocTemplate, string>)b.Tag).Key.Id == template));
            Click("btnCreate");
            return Frames.Last();
        }

        /// <summary>File ▸ Save As, answered with the path.</summary>
        public void SaveAs(string path)
        {
            Answer(path);
            Click("btnFileSaveAs");
        }

        /// <summary>File ▸ Save As to the path, Close, then File ▸ Open of it: the reopened document's frame.</summary>
        public ViewFrame Reopen(string path)
        {
            SaveAs(path);
            Click("btnFileClose");
            Answer(path);
            Click("btnFileOpen");
            return Frames.Last();
        }
    }
}
