// Stand-in for VisualHint SmartPropertyGrid/SmartFieldPackEditor, written from the callers.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using VisualHint.SmartFieldPackEditor.LatitudeLongitude;
using VisualHint.SmartPropertyGrid.SpgSfpeAdapter;

namespace VisualHint.SmartPropertyGrid
{
    /// <summary>The edit control over a row's value: a text box, list, date picker or lat/long field,
    /// with up/down buttons, a unit list and a "..." button running the row's UITypeEditor as the row needs.</summary>
    internal class InPlaceEditor : UserControl, IInPlaceControl
    {
        private readonly PropertyGrid mGrid;
        private readonly Property mRow;
        private readonly TextBox mText;
        private readonly ComboBox mList;
        private readonly DateTimePicker mDate;
        private readonly LatLongEditor mLatLong;
        private string mOriginal;
        private bool mDirty;
        private bool mReady;
        private bool mCommitting;

        internal InPlaceEditor(PropertyGrid grid, Property row)
        {
            mGrid = grid;
            mRow = row;
            PropertyValue value = row.Value;
            string feel = row.Feel != null ? row.Feel.Name : "edit";
            object[] list = feel == "editunit" ? null : value.ListValues(row.Enumerator);
            Control main;
            if (feel == "datetime" && value.GetValue() is DateTime)
            {
                PropertyDateTimeLook look = row.Look as PropertyDateTimeLook ?? new PropertyDateTimeLook(DateTimePickerFormat.Short);
                mDate = new DateTimePicker { Value = (DateTime)value.GetValue(), Format = look.PickerFormat, ShowUpDown = look.PickerFormat == DateTimePickerFormat.Time };
                if (look.PickerFormat == DateTimePickerFormat.Custom)
                {
                    // A one-letter standard format is turned into its pattern, which the picker understands.
                    string f = look.FormatString;
                    mDate.CustomFormat = f.Length == 1 ? System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetAllDateTimePatterns(f[0])[0] : f;
                }

                main = mDate;
            }
            else if (feel == "latlong")
            {
                PropertyLatLongLook look = row.Look as PropertyLatLongLook;
                bool lat = look == null || look.Content == LatLongContent.Latitude;
                mLatLong = new LatLongEditor { LatitudeVisibility = lat, LongitudeVisibility = !lat };
                decimal d = Convert.ToDecimal(value.GetValue() ?? 0.0);
                if (lat)
                {
                    mLatLong.Latitude = d;
                }
                else
                {
                    mLatLong.Longitude = d;
                }

                main = mLatLong;
            }
            else if (list != null)
            {
                mList = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
                mList.Items.AddRange(list);
                mList.SelectedIndex = Array.FindIndex(list, v => string.Equals(Convert.ToString(v), value.DisplayString, StringComparison.OrdinalIgnoreCase));
                mList.SelectedIndexChanged += (s, e) => { if (mReady) { CommitText(); } };
                main = mList;
            }
            else
            {
                mText = new TextBox { BorderStyle = BorderStyle.None, Text = value.DisplayString, ReadOnly = !value.CanParseText };
                mText.TextChanged += (s, e) => mDirty = true;
                main = mText;
            }

            main.KeyDown += OnKeyDown;

            mOriginal = value.DisplayString;
            main.Dock = DockStyle.Fill;
            Controls.Add(main);
            PropertyValue unit = row.GetValue("unit");
            if (feel == "editunit" && unit != null)
            {
                ComboBox units = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Right, Width = 70 };
                object[] names = unit.ListValues(row.Enumerator) ?? new object[0];
                units.Items.AddRange(names);
                units.SelectedIndex = Array.FindIndex(names, v => string.Equals(Convert.ToString(v), unit.DisplayString, StringComparison.OrdinalIgnoreCase));
                units.SelectedIndexChanged += (s, e) =>
                {
                    if (mReady && CommitText() && !string.Equals(Convert.ToString(units.SelectedItem), unit.DisplayString))
                    {
                        mGrid.Commit(mRow, unit, Convert.ToString(units.SelectedItem), false);
                    }
                };
                Controls.Add(units);
            }

            if ((feel == "editupdown" || feel == "trackbaredit") && mText != null)
            {
                AddButton("-", (s, e) => Step(false));
                AddButton("+", (s, e) => Step(true));
            }

            UITypeEditor editor = Editor(value, mText != null);
            EditorContext context = new EditorContext(grid, row);
            if (editor != null && editor.GetEditStyle(context) != UITypeEditorEditStyle.None)
            {
                AddButton("...", (s, e) => RunEditor(editor, context));
            }

            Leave += (s, e) => CommitText();
            mReady = true;
        }

        public TextBox TextBox => mText;

        internal void FocusEditor()
        {
            Control c = (Control)mText ?? (Control)mList ?? (Control)mDate ?? mLatLong;
            c.Focus();
            if (mText != null)
            {
                mText.SelectAll();
            }
        }

        /// <summary>Commits what was typed or picked, if it differs from the row's value. False when the value was refused.</summary>
        internal bool CommitText()
        {
            if (IsDisposed)
            {
                return true;
            }

            PropertyValue value = mRow.Value;
            object old = value.GetValue();
            bool ok = true;
            if (mDate != null)
            {
                ok = Equals(mDate.Value, old) || mGrid.Commit(mRow, value, mDate.Value, false);
            }
            else if (mLatLong != null)
            {
                decimal? d = mLatLong.LatitudeVisibility ? mLatLong.Latitude : mLatLong.Longitude;
                ok = d == null || Equals((double)d.Value, old) || mGrid.Commit(mRow, value, (double)d.Value, false);
            }
            else if (mList != null)
            {
                string text = Convert.ToString(mList.SelectedItem);
                ok = mList.SelectedIndex < 0 || text == value.DisplayString || mGrid.Commit(mRow, value, text, value.ValueType != typeof(string));
            }
            else if (mDirty && !mCommitting)
            {
                // A refused text stays pending, so leaving the row tries it again.
                mCommitting = true;
                try
                {
                    ok = mText.Text == mOriginal || mGrid.Commit(mRow, value, mText.Text, true);
                }
                finally
                {
                    mCommitting = false;
                }

                if (ok)
                {
                    mDirty = false;
                }
                else if (mGrid.ValueNotValidBehaviorMode == ValueNotValidBehaviorModes.IgnoreAndRestore && !mText.IsDisposed)
                {
                    mText.Text = value.DisplayString;
                    mDirty = false;
                }
            }

            return ok;
        }

        /// <summary>The editor named by the row's EditorAttribute, else (for text rows) the one of its type.</summary>
        private static UITypeEditor Editor(PropertyValue value, bool typeEditor)
        {
            EditorAttribute ea = value.GetAttribute<EditorAttribute>();
            Type t = ea != null ? Type.GetType(ea.EditorTypeName) : null;
            if (t != null)
            {
                // As TypeDescriptor creates editors: a non-public constructor will do (010's editors have internal ones).
                return Activator.CreateInstance(t, true) as UITypeEditor;
            }

            return !typeEditor || value.ValueType == typeof(object) ? null : TypeDescriptor.GetEditor(value.ValueType, typeof(UITypeEditor)) as UITypeEditor;
        }

        private void AddButton(string text, EventHandler click)
        {
            // The caption is drawn over the face: a row-high button leaves no room for the usual text margins.
            Button b = new Button { Dock = DockStyle.Right, Width = text.Length > 1 ? 24 : 18, TabStop = false };
            b.Paint += (s, e) => TextRenderer.DrawText(e.Graphics, text, Font, b.ClientRectangle, SystemColors.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            b.Click += click;
            Controls.Add(b);
        }

        private void Step(bool up)
        {
            mText.Text = mGrid.UpDown(mRow, mText.Text, up);
            CommitText();
        }

        private void RunEditor(UITypeEditor editor, EditorContext context)
        {
            CommitText();
            object old = mRow.Value.GetValue();
            object value = editor.EditValue(context, context, old);
            if (!Equals(value, old) && mGrid.Commit(mRow, mRow.Value, value, false) && mText != null && !mText.IsDisposed)
            {
                mOriginal = mRow.Value.DisplayString;
                mText.Text = mOriginal;
                mDirty = false;
            }
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    e.SuppressKeyPress = true;
                    if (CommitText())
                    {
                        // Later, so a list closing on this key is not disposed under its feet.
                        mGrid.BeginInvoke((MethodInvoker)(() => { if (mGrid.InPlaceControl == this) { mGrid.HideEditor(false); } }));
                    }

                    break;
                case Keys.Escape:
                    e.SuppressKeyPress = true;
                    mDirty = false;
                    mGrid.BeginInvoke((MethodInvoker)(() => { if (mGrid.InPlaceControl == this) { mGrid.HideEditor(false); } }));
                    break;
                case Keys.Up:
                case Keys.Down:
                    if (mText != null && mRow.Feel != null && (mRow.Feel.Name == "editupdown" || mRow.Feel.Name == "trackbaredit"))
                    {
                        e.SuppressKeyPress = true;
                        Step(e.KeyCode == Keys.Up);
                    }

                    break;
            }
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if ((keyData & Keys.KeyCode) == Keys.Tab && CommitText() && mGrid.TabFrom(mRow, (keyData & Keys.Shift) == 0))
            {
                return true;
            }

            return base.ProcessDialogKey(keyData);
        }
    }

    /// <summary>What a UITypeEditor gets: the row's value as instance, and the editor service.</summary>
    internal class EditorContext : ITypeDescriptorContext, IWindowsFormsEditorService, IMessageFilter
    {
        private readonly PropertyGrid mGrid;
        private readonly Property mRow;
        private Form mDropDown;

        internal EditorContext(PropertyGrid grid, Property row)
        {
            mGrid = grid;
            mRow = row;
        }

        public IContainer Container => null;

        public object Instance => mRow.Value;

        public PropertyDescriptor PropertyDescriptor => mRow.Descriptor;

        public object GetService(Type serviceType)
        {
            return serviceType == typeof(IWindowsFormsEditorService) ? this : null;
        }

        public bool OnComponentChanging()
        {
            return true;
        }

        public void OnComponentChanged()
        {
        }

        public void CloseDropDown()
        {
            if (mDropDown != null)
            {
                mDropDown.Hide();
            }
        }

        /// <summary>Shows the control under the row until CloseDropDown or a click elsewhere.</summary>
        public void DropDownControl(Control control)
        {
            Control editor = mGrid.InPlaceControl ?? mGrid;
            mDropDown = new Form { FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual, TopMost = true };
            mDropDown.ClientSize = control.Size;
            control.Dock = DockStyle.Fill;
            mDropDown.Controls.Add(control);
            mDropDown.Location = editor.PointToScreen(new Point(0, editor.Height));
            mDropDown.Deactivate += (s, e) => CloseDropDown();
            mDropDown.Show(mGrid.FindForm());
            control.Focus();
            Application.AddMessageFilter(this);
            while (mDropDown.Visible)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }

            Application.RemoveMessageFilter(this);
            mDropDown.Controls.Remove(control);
            mDropDown.Dispose();
            mDropDown = null;
        }

        /// <summary>Without a window manager Mono raises no Deactivate: a press outside the drop-down closes it too.</summary>
        public bool PreFilterMessage(ref Message m)
        {
            if ((m.Msg == 0x201 || m.Msg == 0x204) && mDropDown != null && !mDropDown.Bounds.Contains(Control.MousePosition))
            {
                CloseDropDown();
            }
            return false;
        }

        public DialogResult ShowDialog(Form dialog)
        {
            return dialog.ShowDialog(mGrid.FindForm());
        }
    }
}
