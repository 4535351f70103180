// Stand-in for VisualHint SmartPropertyGrid/SmartFieldPackEditor, written from the callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace VisualHint.SmartPropertyGrid
{
    /// <summary>A tree of categories and properties drawn as rows of name and value, edited in place.</summary>
    public class PropertyGrid : Control, ISupportInitialize
    {
        public enum TabKeyNavigationModes
        {
            None,
            Both,
        }

        internal readonly List<Property> Roots = new List<Property>();
        private readonly Dictionary<string, PropertyFeel> mFeels = new Dictionary<string, PropertyFeel>();
        private readonly ToolStrip mToolbar = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Top };
        private readonly Label mComments = new Label { Dock = DockStyle.Bottom, Height = 48, Padding = new Padding(3), BorderStyle = BorderStyle.FixedSingle };
        private readonly VScrollBar mScroll = new VScrollBar { Dock = DockStyle.Right };
        private List<Property> mVisible = new List<Property>();
        private Property mSelected;
        private InPlaceEditor mEditor;
        private DisplayModes mDisplayMode = DisplayModes.Categorized;
        private object mSelectedObject;
        private int mUpdating;

        public PropertyGrid()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            foreach (string name in new[] { "edit", "list", "datetime", "trackbaredit", "editupdown", "editunit" })
            {
                mFeels[name] = new PropertyFeel(name);
            }

            mToolbar.Items.Add(new ToolStripButton("Categorized", null, (s, e) => DisplayMode = DisplayModes.Categorized));
            mToolbar.Items.Add(new ToolStripButton("Alphabetical", null, (s, e) => DisplayMode = DisplayModes.Alphabetical));
            mScroll.ValueChanged += (s, e) => { HideEditor(true); Invalidate(); };
            Controls.Add(mScroll);
            Controls.Add(mComments);
            Controls.Add(mToolbar);
            TabKeyNavigationMode = TabKeyNavigationModes.Both;
            ValueNotValidBehaviorMode = ValueNotValidBehaviorModes.ShowVisualTip;
        }

        public event EventHandler<PropertyChangedEventArgs> PropertyChanged;

        public event EventHandler<PropertyUpDownEventArgs> PropertyUpDown;

        public event EventHandler<ValueValidationEventArgs> ValueValidation;

        public event EventHandler<PropertyHyperLinkClickedEventArgs> HyperLinkPropertyClicked;

        public event EventHandler<DisplayedValuesNeededEventArgs> DisplayedValuesNeeded;

        public event EventHandler<CommitChangesEventArgs> BeginCommitChanges;

        public ImageList ImageList { get; set; }

        public TabKeyNavigationModes TabKeyNavigationMode { get; set; }

        public ValueNotValidBehaviorModes ValueNotValidBehaviorMode { get; set; }

        public DisplayModes DisplayMode
        {
            get { return mDisplayMode; }
            set { mDisplayMode = value; RefreshRows(); }
        }

        public bool CommentsVisibility
        {
            get { return mComments.Visible; }
            set { mComments.Visible = value; }
        }

        public int CommentsHeight
        {
            get { return mComments.Height; }
            set { mComments.Height = value; }
        }

        public bool ToolbarVisibility
        {
            get { return mToolbar.Visible; }
            set { mToolbar.Visible = value; }
        }

        /// <summary>The edit control shown over the selected value, or null.</summary>
        public Control InPlaceControl => mEditor;

        /// <summary>The selected row; with none chosen, the grid's first row stands as current.</summary>
        public PropertyEnumerator SelectedPropertyEnumerator => (mSelected ?? Roots.FirstOrDefault())?.Enumerator;

        /// <summary>An object whose browsable properties are listed by category and edited through their descriptors.</summary>
        public object SelectedObject
        {
            get
            {
                return mSelectedObject;
            }

            set
            {
                Clear();
                mSelectedObject = value;
                if (value == null)
                {
                    return;
                }

                BeginUpdate();
                int id = 1;
                Dictionary<string, PropertyEnumerator> cats = new Dictionary<string, PropertyEnumerator>();
                foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(value))
                {
                    if (!pd.IsBrowsable)
                    {
                        continue;
                    }

                    string cat = pd.Category ?? "Misc";
                    if (!cats.ContainsKey(cat))
                    {
                        cats[cat] = AppendRootCategory(id++, cat);
                    }

                    object v;
                    try
                    {
                        v = pd.GetValue(value);
                    }
                    catch (Exception)
                    {
                        v = null;
                    }

                    PropertyEnumerator pe = AppendManagedProperty(cats[cat], id++, pd.DisplayName, pd.PropertyType, v, pd.Description, new Attribute[] { new ReadOnlyAttribute(pd.IsReadOnly) });
                    pe.Property.Descriptor = pd;
                }

                EndUpdate();
            }
        }

        private int RowHeight => Font.Height + 5;

        private Rectangle RowArea
        {
            get
            {
                Rectangle r = ClientRectangle;
                int top = mToolbar.Visible ? mToolbar.Bottom : 0;
                int bottom = mComments.Visible ? mComments.Top : r.Bottom;
                return new Rectangle(0, top, r.Width - mScroll.Width, Math.Max(0, bottom - top));
            }
        }

        /// <summary>The names take 45% of the width, more on a narrow grid, leaving 60 pixels to the values.</summary>
        private int LabelWidth => Math.Max(RowArea.Width * 45 / 100, Math.Min(RowArea.Width - 60, 140));

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }

        public PropertyFeel GetRegisteredFeel(string name)
        {
            PropertyFeel feel;
            return mFeels.TryGetValue(name, out feel) ? feel : null;
        }

        public void BeginUpdate()
        {
            ++mUpdating;
        }

        public void EndUpdate()
        {
            mUpdating = Math.Max(0, mUpdating - 1);
            RefreshRows();
        }

        public void Clear()
        {
            HideEditor(false);
            Roots.Clear();
            mSelected = null;
            mSelectedObject = null;
            RefreshRows();
        }

        public PropertyEnumerator AppendRootCategory(int id, string name)
        {
            return Add(null, -1, new Property(this, id, name) { IsCategory = true });
        }

        public PropertyEnumerator AppendSubCategory(PropertyEnumerator parent, int id, string name)
        {
            return Add(parent.Property, -1, new Property(this, id, name) { IsCategory = true });
        }

        public PropertyEnumerator AppendManagedProperty(PropertyEnumerator parent, int id, string name, Type type, object value, string comment, Attribute[] attributes)
        {
            return Add(parent != null ? parent.Property : null, -1, NewProperty(id, name, type, value, comment, attributes));
        }

        /// <summary>Inserts a property before the given row, under the same parent.</summary>
        public PropertyEnumerator InsertManagedProperty(PropertyEnumerator before, int id, string name, Type type, object value, string comment, Attribute[] attributes)
        {
            Property b = before.Property;
            return Add(b.ParentRow, b.Siblings.IndexOf(b), NewProperty(id, name, type, value, comment, attributes));
        }

        public PropertyEnumerator FindProperty(int id)
        {
            Property p = All(Roots).FirstOrDefault(r => r.Id == id);
            return p != null ? p.Enumerator : null;
        }

        public void DeleteProperty(PropertyEnumerator pe)
        {
            Property p = pe.Property;
            if (p == null)
            {
                return;
            }

            if (mSelected != null && (mSelected == p || All(p.Rows).Contains(mSelected)))
            {
                HideEditor(false);
                mSelected = null;
            }

            p.Siblings.Remove(p);
            RefreshRows();
        }

        public void SelectProperty(PropertyEnumerator pe)
        {
            Select(pe != null ? pe.Property : null, false);
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }

        protected virtual void OnDisplayedValuesNeeded(DisplayedValuesNeededEventArgs e)
        {
            DisplayedValuesNeeded?.Invoke(this, e);
        }

        protected virtual void OnBeginCommitChanges(CommitChangesEventArgs e)
        {
            BeginCommitChanges?.Invoke(this, e);
        }

        protected virtual void OnValueValidation(ValueValidationEventArgs e)
        {
            ValueValidation?.Invoke(this, e);
        }

        protected virtual void OnPropertyUpDown(PropertyUpDownEventArgs e)
        {
            PropertyUpDown?.Invoke(this, e);
        }

        protected virtual void OnHyperLinkPropertyClicked(PropertyHyperLinkClickedEventArgs e)
        {
            HyperLinkPropertyClicked?.Invoke(this, e);
        }

        internal void RaiseDisplayedValuesNeeded(DisplayedValuesNeededEventArgs e)
        {
            OnDisplayedValuesNeeded(e);
        }

        /// <summary>Steps the edited text up or down; a handler may replace the result.</summary>
        internal string UpDown(Property p, string text, bool up)
        {
            PropertyUpDownEventArgs e = new PropertyUpDownEventArgs(p.Enumerator, text, up ? PropertyUpDownEventArgs.UpDownButtons.UpButton : PropertyUpDownEventArgs.UpDownButtons.DownButton);
            OnPropertyUpDown(e);
            double d;
            if (e.Value == text && double.TryParse(text, out d))
            {
                e.Value = (d + (up ? 1 : -1)).ToString();
            }

            return e.Value;
        }

        /// <summary>Checks and stores an edited value, then reports the change. False when the value was refused.</summary>
        internal bool Commit(Property p, PropertyValue target, object value, bool isText)
        {
            PropertyEnumerator pe = p.Enumerator;
            string message = null;
            ValueValidationResult result = ValueValidationResult.Validated;
            object parsed = value;
            if (isText && !target.TryParse((string)value, out parsed))
            {
                result = ValueValidationResult.InvalidType;
                message = string.Format("\"{0}\" is not a valid {1}.", value, target.ValueType.Name);
            }
            else if (isText && target.GetAttribute<PropertyValueDisplayedAsAttribute>() != null && target.ValueType == typeof(string))
            {
                object[] list = target.ListValues(pe);
                if (list != null && list.Length > 0 && !list.Any(v => string.Equals(Convert.ToString(v), (string)parsed, StringComparison.OrdinalIgnoreCase)))
                {
                    result = ValueValidationResult.InvalidList;
                    message = string.Format("\"{0}\" is not one of the listed values.", value);
                }
            }

            if (result == ValueValidationResult.Validated && target.Validator != null && !target.Validator.Check(parsed, out message))
            {
                result = ValueValidationResult.InvalidRange;
            }

            if (result != ValueValidationResult.Validated)
            {
                OnValueValidation(new ValueValidationEventArgs(pe, result, message));
                return false;
            }

            OnBeginCommitChanges(new CommitChangesEventArgs(pe, parsed, isText));
            target.SetValue(parsed);
            if (p.Descriptor != null && mSelectedObject != null && target == p.Value)
            {
                p.Descriptor.SetValue(mSelectedObject, parsed);
            }

            OnPropertyChanged(new PropertyChangedEventArgs(pe));
            RefreshRows();
            return true;
        }

        internal void RefreshRows()
        {
            if (mUpdating > 0)
            {
                return;
            }

            mVisible = new List<Property>();
            if (mDisplayMode == DisplayModes.Categorized)
            {
                AddVisible(Roots);
            }
            else
            {
                // Alphabetical: the properties directly under categories, sorted, with their children.
                foreach (Property p in All(Roots).Where(r => !r.IsCategory && (r.ParentRow == null || r.ParentRow.IsCategory)).OrderBy(r => r.DisplayName))
                {
                    AddVisible(new List<Property> { p });
                }
            }

            if (mSelected != null && !mVisible.Contains(mSelected))
            {
                HideEditor(false);
            }

            int page = Math.Max(1, RowArea.Height / RowHeight);
            mScroll.LargeChange = page;
            mScroll.Maximum = Math.Max(0, mVisible.Count - 1);
            mScroll.Enabled = mVisible.Count > page;
            if (mScroll.Value > Math.Max(0, mVisible.Count - page))
            {
                mScroll.Value = Math.Max(0, mVisible.Count - page);
            }

            ShowComment();
            Invalidate();
        }

        internal bool TryGetLabelRect(Property p, out Rectangle rect)
        {
            int i = mVisible.IndexOf(p) - mScroll.Value;
            rect = new Rectangle(LabelLeft(p), RowArea.Top + i * RowHeight, LabelWidth - LabelLeft(p), RowHeight);
            return i >= 0 && rect.Bottom <= RowArea.Bottom;
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            RefreshRows();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            HideEditor(true);
            RefreshRows();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle area = RowArea;
            Graphics g = e.Graphics;
            using (Font bold = new Font(Font, FontStyle.Bold))
            using (Font link = new Font(Font, FontStyle.Underline))
            {
                for (int i = mScroll.Value, y = area.Top; i < mVisible.Count && y < area.Bottom; ++i, y += RowHeight)
                {
                    Property p = mVisible[i];
                    Rectangle row = new Rectangle(0, y, area.Width, RowHeight);
                    int left = LabelLeft(p);
                    g.FillRectangle(p.IsCategory ? SystemBrushes.Control : SystemBrushes.Window, row);
                    if (p.Rows.Count > 0)
                    {
                        Rectangle box = new Rectangle(left - 13, y + (RowHeight - 9) / 2, 9, 9);
                        g.DrawRectangle(SystemPens.ControlDark, box);
                        g.DrawLine(SystemPens.ControlText, box.Left + 2, box.Top + 4, box.Right - 2, box.Top + 4);
                        if (!p.Expanded)
                        {
                            g.DrawLine(SystemPens.ControlText, box.Left + 4, box.Top + 2, box.Left + 4, box.Bottom - 2);
                        }
                    }

                    if (p.ImageIndex >= 0 && ImageList != null && p.ImageIndex < ImageList.Images.Count)
                    {
                        g.DrawImage(ImageList.Images[p.ImageIndex], new Rectangle(24, y + (RowHeight - 16) / 2, 16, 16));
                    }

                    bool selected = p == mSelected;
                    Rectangle label = new Rectangle(left, y, (p.IsCategory ? area.Width : LabelWidth) - left, RowHeight);
                    if (selected)
                    {
                        g.FillRectangle(SystemBrushes.Highlight, label);
                    }

                    TextRenderer.DrawText(g, p.DisplayName, p.IsCategory ? bold : Font, label, selected ? SystemColors.HighlightText : SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                    if (p.IsCategory)
                    {
                        continue;
                    }

                    Rectangle value = new Rectangle(LabelWidth + 1, y, area.Width - LabelWidth - 1, RowHeight);
                    object v = p.Value.GetValue();
                    if (p.Look is PropertyColorLook && v is Color)
                    {
                        using (SolidBrush b = new SolidBrush((Color)v))
                        {
                            g.FillRectangle(b, value.Left + 2, y + 3, 20, RowHeight - 7);
                        }

                        g.DrawRectangle(Pens.Black, value.Left + 2, y + 3, 20, RowHeight - 7);
                        value = new Rectangle(value.Left + 26, y, value.Width - 26, RowHeight);
                    }

                    Color fore = p.Value.ReadOnly ? SystemColors.GrayText : p.HyperLinkFormat != null ? Color.Blue : SystemColors.WindowText;
                    TextRenderer.DrawText(g, p.ValueText, p.HyperLinkFormat != null ? link : Font, value, fore, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                    g.DrawLine(SystemPens.Control, 0, row.Bottom - 1, area.Width, row.Bottom - 1);
                    g.DrawLine(SystemPens.Control, LabelWidth, y, LabelWidth, row.Bottom);
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            Property p = RowAt(e.Location);
            if (p == null)
            {
                return;
            }

            if (p.Rows.Count > 0 && e.Button == MouseButtons.Left && e.X < LabelLeft(p) && e.X >= LabelLeft(p) - 16)
            {
                Toggle(p);
                return;
            }

            bool inValue = !p.IsCategory && e.X > LabelWidth && e.Button == MouseButtons.Left;
            if (inValue && p.HyperLinkFormat != null && e.Clicks == 1)
            {
                Select(p, false);
                OnHyperLinkPropertyClicked(new PropertyHyperLinkClickedEventArgs(p.Enumerator, string.Format(p.HyperLinkFormat, p.Value.GetValue())));
                return;
            }

            Select(p, inValue);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            Property p = RowAt(e.Location);
            if (p != null && (p.IsCategory || e.X <= LabelWidth) && p.Rows.Count > 0)
            {
                Toggle(p);
            }
            else if (p != null && !p.IsCategory)
            {
                Select(p, true);
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            int max = Math.Max(0, mVisible.Count - mScroll.LargeChange);
            mScroll.Value = Math.Max(0, Math.Min(max, mScroll.Value - Math.Sign(e.Delta) * 3));
        }

        protected override bool IsInputKey(Keys keyData)
        {
            return (keyData & Keys.KeyCode) == Keys.Up || (keyData & Keys.KeyCode) == Keys.Down || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            int i = mSelected != null ? mVisible.IndexOf(mSelected) : -1;
            switch (e.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                    i = Math.Max(0, Math.Min(mVisible.Count - 1, i + (e.KeyCode == Keys.Up ? -1 : 1)));
                    Select(i < mVisible.Count ? mVisible[i] : null, false);
                    break;
                case Keys.Left:
                case Keys.Right:
                    if (mSelected != null && mSelected.Rows.Count > 0 && mSelected.Expanded != (e.KeyCode == Keys.Right))
                    {
                        Toggle(mSelected);
                    }

                    break;
                case Keys.Enter:
                case Keys.F2:
                    Select(mSelected, true);
                    break;
            }
        }

        /// <summary>Moves to the next or previous property row with Tab, from the edit control.</summary>
        internal bool TabFrom(Property p, bool forward)
        {
            if (TabKeyNavigationMode == TabKeyNavigationModes.None)
            {
                return false;
            }

            List<Property> rows = mVisible.Where(r => !r.IsCategory).ToList();
            int i = rows.IndexOf(p) + (forward ? 1 : -1);
            if (i < 0 || i >= rows.Count)
            {
                return false;
            }

            Select(rows[i], true);
            return true;
        }

        /// <summary>Closes the edit control, first committing it if asked. Unless forced, a refused value keeps
        /// it open (as ValueNotValidBehaviorMode asks) and false is returned.</summary>
        internal bool HideEditor(bool commit, bool force = true)
        {
            InPlaceEditor editor = mEditor;
            if (editor == null)
            {
                return true;
            }

            if (commit && !editor.CommitText() && !force && ValueNotValidBehaviorMode != ValueNotValidBehaviorModes.IgnoreAndRestore)
            {
                editor.FocusEditor();
                return false;
            }

            mEditor = null;
            bool hadFocus = editor.ContainsFocus;
            Controls.Remove(editor);
            editor.Dispose();
            if (hadFocus)
            {
                Focus();
            }

            return true;
        }

        private static IEnumerable<Property> All(IEnumerable<Property> rows)
        {
            foreach (Property p in rows)
            {
                yield return p;
                foreach (Property c in All(p.Rows))
                {
                    yield return c;
                }
            }
        }

        private PropertyEnumerator Add(Property parent, int index, Property p)
        {
            p.ParentRow = parent;
            List<Property> list = parent != null ? parent.Rows : Roots;
            list.Insert(index < 0 ? list.Count : index, p);
            RefreshRows();
            return p.Enumerator;
        }

        private Property NewProperty(int id, string name, Type type, object value, string comment, Attribute[] attributes)
        {
            Property p = new Property(this, id, name) { Comment = comment };
            p.Value = new PropertyValueManaged(p, type, value, attributes);
            return p;
        }

        private void AddVisible(List<Property> rows)
        {
            foreach (Property p in rows)
            {
                mVisible.Add(p);
                if (p.Expanded)
                {
                    AddVisible(p.Rows);
                }
            }
        }

        private int LabelLeft(Property p)
        {
            int depth = p.Depth;
            if (mDisplayMode == DisplayModes.Alphabetical)
            {
                depth = 0;
                for (Property a = p.ParentRow; a != null && !a.IsCategory; a = a.ParentRow)
                {
                    ++depth;
                }
            }

            return 44 + (depth * 12);
        }

        private Property RowAt(Point pt)
        {
            if (!RowArea.Contains(pt))
            {
                return null;
            }

            int i = mScroll.Value + ((pt.Y - RowArea.Top) / RowHeight);
            return i < mVisible.Count ? mVisible[i] : null;
        }

        private void Toggle(Property p)
        {
            HideEditor(true);
            p.Expanded = !p.Expanded;
            RefreshRows();
        }

        private void Select(Property p, bool edit)
        {
            if ((p != mSelected || !edit) && !HideEditor(true, false))
            {
                return;
            }

            mSelected = p;
            if (p != null)
            {
                for (Property a = p.ParentRow; a != null; a = a.ParentRow)
                {
                    a.Expanded = true;
                }

                RefreshRows();
                int i = mVisible.IndexOf(p);
                int page = Math.Max(1, RowArea.Height / RowHeight);
                if (i >= 0 && (i < mScroll.Value || i >= mScroll.Value + page))
                {
                    mScroll.Value = Math.Max(0, Math.Min(mScroll.Maximum, i - (page / 2)));
                }
            }

            ShowComment();
            Invalidate();
            if (edit && p != null && !p.IsCategory && !p.Value.ReadOnly && mEditor == null && mUpdating == 0)
            {
                Rectangle label;
                if (TryGetLabelRect(p, out label))
                {
                    mEditor = new InPlaceEditor(this, p);
                    mEditor.Bounds = new Rectangle(LabelWidth + 1, label.Top, RowArea.Width - LabelWidth - 1, RowHeight - 1);
                    Controls.Add(mEditor);
                    mEditor.BringToFront();
                    mEditor.FocusEditor();
                }
            }
        }

        private void ShowComment()
        {
            mComments.Text = mSelected != null ? mSelected.DisplayName + Environment.NewLine + (mSelected.Comment ?? string.Empty) : string.Empty;
        }
    }
}
