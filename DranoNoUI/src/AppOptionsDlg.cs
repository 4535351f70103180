/*
 * Builds a tabbed modal dialog from the live template list and Settings.Default: template
 * accessibility on one tab, three folder lists edited as multi-line text on another, and a
 * recent-items count on a third. Nothing is written back while the user edits. Only the OK click
 * handler copies the controls back to the templates and settings, and Cancel leaves both
 * untouched.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using DranoNo.Documents;
using DranoNoUI.Properties;

namespace DranoNoUI
{
    /// <summary>
    /// The options of the workbench: which document templates are offered (singletons always
    /// are), the add-in and brix folders (one per line) and the length of the recent lists.
    /// OK applies them; they are saved with the other settings at exit.
    /// </summary>
    public class AppOptionsDlg : Form
    {
        /// <summary>
        /// The application is stored but only read in the constructor; the dialog works on the
        /// templates reached through it.
        /// </summary>
        private MainForm mApp;
        private CheckedListBox mTemplates;
        private TextBox mAddins;
        private TextBox mBrix;
        private TextBox mUserBrix;
        private NumericUpDown mMruCount;

        /// <summary>
        /// Creates the dialog with the current options of the application.
        /// </summary>
        public AppOptionsDlg(MainForm app)
        {
            mApp = app;
            Text = "Options";
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(480, 400);

            TabControl tabs = new TabControl();
            tabs.Dock = DockStyle.Fill;

            mTemplates = new CheckedListBox();
            mTemplates.Dock = DockStyle.Fill;
            mTemplates.CheckOnClick = true;
            // Singleton templates are left out, so the user cannot switch them off. Every other
            // template is shown checked when it is currently Accessible.
            foreach (IDocTemplate template in app.DocManager.DocumentTemplates)
            {
                if (!template.Singleton)
                {
                    mTemplates.Items.Add(new TemplateEntry(template), template.Accessible);
                }
            }
            tabs.TabPages.Add(Page("Templates", mTemplates));

            mAddins = Lines(Settings.Default.userAddins);
            mBrix = Lines(Settings.Default.brixLocations);
            mUserBrix = Lines(Settings.Default.userBrixLocations);
            TableLayoutPanel folders = new TableLayoutPanel();
            folders.Dock = DockStyle.Fill;
            folders.ColumnCount = 1;
            AddRow(folders, "Add-in folders:", mAddins);
            AddRow(folders, "Brix folders:", mBrix);
            AddRow(folders, "User brix folders:", mUserBrix);
            tabs.TabPages.Add(Page("Folders", folders));

            mMruCount = new NumericUpDown();
            mMruCount.Minimum = 0;
            mMruCount.Maximum = 50;
            // NumericUpDown rejects a Value outside Minimum..Maximum, so the stored count is
            // clamped first. A stored 80 shows as 50, and -3 shows as 0.
            mMruCount.Value = Math.Max(0, Math.Min(50, Settings.Default.mruCount));
            FlowLayoutPanel general = new FlowLayoutPanel();
            general.Dock = DockStyle.Fill;
            general.Controls.Add(new Label { Text = "Recent items:", AutoSize = true, Margin = new Padding(3, 6, 3, 3) });
            general.Controls.Add(mMruCount);
            tabs.TabPages.Add(Page("General", general));

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Height = 36;
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            // OK still closes the dialog through its DialogResult, but this handler runs first and
            // copies the edits back.
            ok.Click += OnOk;
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);

            Controls.Add(tabs);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private void OnOk(object sender, EventArgs e)
        {
            // Item i is the TemplateEntry added at position i, so its checkbox state maps straight
            // back to that template's Accessible flag.
            for (int i = 0; i < mTemplates.Items.Count; i++)
            {
                ((TemplateEntry)mTemplates.Items[i]).Template.Accessible = mTemplates.GetItemChecked(i);
            }
            // Each list replaces the whole setting with a new collection, trimmed and free of
            // blank lines.
            Settings.Default.userAddins = Collection(mAddins);
            Settings.Default.brixLocations = Collection(mBrix);
            Settings.Default.userBrixLocations = Collection(mUserBrix);
            Settings.Default.mruCount = (int)mMruCount.Value;
        }

        private static TabPage Page(string text, Control content)
        {
            TabPage page = new TabPage(text);
            page.Controls.Add(content);
            return page;
        }

        private static void AddRow(TableLayoutPanel table, string caption, TextBox box)
        {
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            // Each of the three rows pairs an auto-sized caption with a box taking 33 percent, so
            // the boxes share the height about equally.
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 33));
            table.Controls.Add(new Label { Text = caption, AutoSize = true });
            table.Controls.Add(box);
        }

        private static TextBox Lines(StringCollection values)
        {
            TextBox box = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };
            // A null setting leaves the box empty, and OK then stores an empty collection rather
            // than null.
            if (values != null)
            {
                string[] lines = new string[values.Count];
                values.CopyTo(lines, 0);
                box.Lines = lines;
            }
            return box;
        }

        /// <summary>
        /// Lines are trimmed, and blank or whitespace-only lines are dropped. For example, "  C:\a
        /// ", "", "b" gives "C:\a" and "b".
        /// </summary>
        private static StringCollection Collection(TextBox box)
        {
            StringCollection values = new StringCollection();
            foreach (string line in box.Lines)
            {
                if (line.Trim().Length > 0)
                {
                    values.Add(line.Trim());
                }
            }
            return values;
        }

        /// <summary>
        /// A template in the list, shown by name.
        /// </summary>
        private class TemplateEntry
        {
            public TemplateEntry(IDocTemplate template)
            {
                Template = template;
            }

            public IDocTemplate Template { get; private set; }

            /// <summary>
            /// CheckedListBox displays items through ToString, so the list shows template names
            /// while each item keeps the template itself for OnOk.
            /// </summary>
            public override string ToString()
            {
                return Template.Name;
            }
        }
    }
}
