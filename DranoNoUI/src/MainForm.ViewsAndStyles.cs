using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

using DevComponents.DotNetBar;

using DranoNo.Documents;
using DranoNo.Platform;
using DranoNo.Views;

using DranoNoDocView;
using DranoNoDocView.Controls;

using RenvoDor.Model;
using RenvoDor.Platform;

namespace DranoNoUI
{
    public partial class MainForm : Office2007RibbonForm, IDranoNoAppUI, IDranoNoApp
    {
        #region View activation

        /// <summary>
        /// The view whose framework control handlers the ribbon holds. A frame that is reused for
        /// another view already holds the new one when its ribbon is cleared.
        /// </summary>
        private IView mRibbonView;

        /// <summary>
        /// Makes the frame's view the active view. The ribbon tabs of the outgoing view are
        /// cleared while it is still the active one; then the frame becomes active, its tab is
        /// selected, and the ribbon, the filter label and the managers follow the new view.
        /// </summary>
        public void ActivateView(ViewFrame frame, bool floating, bool rebuildRibbon)
        {
            if (frame == null || frame.View == null)
            {
                return;
            }

            IView oldView = ActiveView;
            if (rebuildRibbon)
            {
                ribbonBar.SuspendLayout();
                ClearRibbonTabs();
            }
            if (oldView != null && oldView != frame.View)
            {
                oldView.Deactivate();
            }

            SetActiveViewFrame(frame, floating);
            if (!floating)
            {
                // Selecting the tab raises the tab change again; OnDockTabChanged skips the
                // frame that is already active.
                DockContainerItem dock = GetDockContainerForFrame(frame);
                if (dock != null)
                {
                    dock.Selected = true;
                }
            }

            IView view = frame.View;
            if (rebuildRibbon)
            {
                InitViewRibbonTabs(view);
                InitAnalysisTab(view);
                ribbonBar.ResumeLayout();
            }
            frame.SetViewFilter(view.ActiveFilter);
            mDocManager.ActivateView(view, ActiveBrix);
            view.Activate();
        }

        /// <summary>
        /// Follows a change of the document's context (Model.Context): the frame's palettes and
        /// crumbs are rebuilt, and for the active frame also the View tab, whose views depend on
        /// the context.
        /// </summary>
        public void UpdateContext(ViewFrame frame)
        {
            if (frame == null || frame.View == null)
            {
                return;
            }

            frame.BuildPalettes();
            frame.BuildCookieCrumbs();
            if (frame == mActiveFrame)
            {
                InitViewTab(frame.View);
            }
        }

        /// <summary>
        /// Activates the view of the newly selected document tab. Tabs that hold no view frame,
        /// and the frame that is already active, are left alone.
        /// </summary>
        private void OnDockTabChanged(object sender, DockTabChangeEventArgs e)
        {
            ViewFrame frame = e.NewTab != null ? e.NewTab.Control as ViewFrame : null;
            if (frame != null && frame != mActiveFrame)
            {
                ActivateView(frame, false, true);
            }
        }

        /// <summary>
        /// Closes the view frame of a document tab that is being closed. The frame asks whether to
        /// save a changed document, and a cancel keeps the tab; otherwise the view is handed back
        /// to the document manager, which releases the document with its last view.
        /// </summary>
        private void OnDocTabClosing(object sender, DockTabClosingEventArgs e)
        {
            ViewFrame frame = e.DockContainerItem != null ? e.DockContainerItem.Control as ViewFrame : null;
            if (frame == null)
            {
                return;
            }

            IView view = frame.View;
            frame.Close();
            if (frame.CancelClose)
            {
                e.Cancel = true;
                return;
            }

            if (frame == mActiveFrame)
            {
                // The ribbon handlers are detached while the view is still the active one.
                ClearRibbonTabs();
                SetActiveViewFrame(null, false);
            }
            mBrixManager.TemplateRegistered -= frame.BrixManager_TemplateRegistered;
            e.DockContainerItem.Control = null;
            if (view != null)
            {
                mDocManager.CloseView(view);
            }
        }

        /// <summary>
        /// Shows the help topic held by the clicked link; the "None" entry (no topic) closes the
        /// help pane.
        /// </summary>
        private void DisplayLink(object sender, EventArgs e)
        {
            ButtonItem item = sender as ButtonItem;
            if (item != null && mActiveFrame != null)
            {
                mActiveFrame.DisplayHelpTopic(item.Tag as WebReference);
            }
        }

        #endregion

        #region View filters

        /// <summary>
        /// Applies the filter held by the clicked entry to the active view; the "None" entry (no
        /// filter) removes the filter.
        /// </summary>
        private void OnSelectFilter(object sender, EventArgs e)
        {
            ButtonItem item = sender as ButtonItem;
            IView view = ActiveView;
            if (item != null && view != null)
            {
                view.ActiveFilter = item.Tag as IViewFilter;
            }
        }

        /// <summary>
        /// Adds a filter, edited by the user, to the active document and applies it.
        /// </summary>
        private void OnAddFilter(object sender, EventArgs e)
        {
            IView view = ActiveView;
            IDocument doc = ActiveDocument;
            if (view == null || doc == null)
            {
                return;
            }

            IViewFilter filter = EditFilter(string.Format(CultureInfo.CurrentCulture, "Filter {0}", doc.ViewFilters.Count + 1), null);
            if (filter != null)
            {
                doc.AddViewFilter(filter);
                view.ActiveFilter = filter;
                InitViewTab(view);
            }
        }

        /// <summary>
        /// Replaces the active editable filter by its edited copy and applies that.
        /// </summary>
        private void OnEditFilter(object sender, EventArgs e)
        {
            IView view = ActiveView;
            IDocument doc = ActiveDocument;
            IViewFilter current = ActiveViewFilter;
            if (view == null || doc == null || current == null || !current.Editable)
            {
                return;
            }

            IViewFilter filter = EditFilter(current.Name, current);
            if (filter != null)
            {
                doc.RemoveViewFilter(current);
                doc.AddViewFilter(filter);
                view.ActiveFilter = filter;
                InitViewTab(view);
            }
        }

        /// <summary>
        /// Removes the active editable filter from the document after asking; the view is then
        /// shown unfiltered.
        /// </summary>
        private void OnDeleteFilter(object sender, EventArgs e)
        {
            IView view = ActiveView;
            IDocument doc = ActiveDocument;
            IViewFilter filter = ActiveViewFilter;
            if (view == null || doc == null || filter == null || !filter.Editable)
            {
                return;
            }

            if (RtlAwareMessageBox.Show(this, string.Format(CultureInfo.CurrentCulture, "Delete the filter \"{0}\"?", filter.Name), "Delete Filter",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, 0) == DialogResult.Yes)
            {
                doc.RemoveViewFilter(filter);
                view.ActiveFilter = null;
                InitViewTab(view);
            }
        }

        /// <summary>
        /// Saves the active document's filters to a file.
        /// </summary>
        private void OnExportFilters(object sender, EventArgs e)
        {
            IDocument doc = ActiveDocument;
            if (doc == null)
            {
                return;
            }

            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = FilterFileFilter;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    doc.SaveFilters(dlg.FileName);
                }
            }
        }

        /// <summary>
        /// Replaces the active document's filters by those of a file; an active filter of the
        /// document that is gone is dropped from the view.
        /// </summary>
        private void OnImportFilters(object sender, EventArgs e)
        {
            IView view = ActiveView;
            IDocument doc = ActiveDocument;
            if (view == null || doc == null)
            {
                return;
            }

            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = FilterFileFilter;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    doc.LoadFilters(dlg.FileName);
                    IViewFilter filter = view.ActiveFilter;
                    if (filter != null && filter.Editable && !doc.ViewFilters.Contains(filter))
                    {
                        view.ActiveFilter = null;
                    }
                    InitViewTab(view);
                }
            }
        }

        private const string FilterFileFilter = "View Filters (*.vfl)|*.vfl";

        /// <summary>
        /// Asks for a filter's name and the brix templates it shows, each with all its ports. The
        /// templates offered are those the active document allows, or else those the active
        /// brix allows as children. Returns a new editable filter for the active view, keyed like
        /// the filter list of the View tab, or null when cancelled.
        /// </summary>
        private IViewFilter EditFilter(string name, IViewFilter current)
        {
            IDocTemplate dt = ActiveDocument != null ? ActiveDocument.DocTemplate : null;
            IBrixTemplate bt = ActiveBrix != null ? ActiveBrix.Template as IBrixTemplate : null;
            IList<IBrixTemplate> templates = new List<IBrixTemplate>();
            Guid entityId = Guid.Empty;
            if (dt != null)
            {
                templates = dt.AllowedBrix;
                entityId = dt.Id;
            }
            else if (bt != null)
            {
                templates = bt.AllowedChildBrix;
                entityId = bt.Id;
            }

            using (Form dlg = new Form())
            {
                TextBox txtName = new TextBox() { Dock = DockStyle.Top, Text = name };
                CheckedListBox lstBrix = new CheckedListBox() { Dock = DockStyle.Fill, CheckOnClick = true };
                foreach (IBrixTemplate template in templates)
                {
                    lstBrix.Items.Add(template.Name, current == null || current.BrixVisible(template.Id));
                }
                Button btnOK = new Button() { Text = "OK", DialogResult = DialogResult.OK };
                Button btnCancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel };
                FlowLayoutPanel pnlButtons = new FlowLayoutPanel() { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
                pnlButtons.Controls.AddRange(new Control[] { btnCancel, btnOK });

                // The list is added first, so it fills the space the name and the buttons leave.
                dlg.Controls.AddRange(new Control[] { lstBrix, txtName, pnlButtons });
                dlg.Text = "View Filter";
                dlg.AcceptButton = btnOK;
                dlg.CancelButton = btnCancel;
                dlg.StartPosition = FormStartPosition.CenterParent;
                dlg.ShowInTaskbar = false;
                dlg.MinimizeBox = false;
                dlg.MaximizeBox = false;
                if (dlg.ShowDialog(this) != DialogResult.OK || txtName.Text.Trim().Length == 0)
                {
                    return null;
                }

                ViewFilter filter = new ViewFilter(txtName.Text.Trim(), ActiveView.Template.Id, entityId, true, false);
                foreach (int index in lstBrix.CheckedIndices)
                {
                    BrixFilter brixFilter = new BrixFilter(templates[index].Id);
                    foreach (IAssociation association in templates[index].Associations)
                    {
                        brixFilter.AddPort(association.Name);
                    }
                    filter.AddBrixFilter(brixFilter);
                }
                return filter;
            }
        }

        #endregion

        #region Styles

        /// <summary>
        /// Applies the colour style of the clicked style button and checks only that button.
        /// </summary>
        private void AppCommandTheme_Executed(object sender, EventArgs e)
        {
            eStyle style = eStyle.Office2010Blue;
            if (sender == buttonStyleOffice2010Silver)
            {
                style = eStyle.Office2010Silver;
            }
            else if (sender == buttonStyleOffice2010Black)
            {
                style = eStyle.Office2010Black;
            }
            else if (sender == buttonStyleVS2010)
            {
                style = eStyle.VisualStudio2010Blue;
            }
            else if (sender == buttonStyleWindows7Blue)
            {
                style = eStyle.Windows7Blue;
            }
            else if (sender == buttonStyleVistaGlass)
            {
                style = eStyle.Office2007VistaGlass;
            }
            else if (sender == buttonStyleMetro)
            {
                style = eStyle.Metro;
            }

            mStyle = style;
            styleManager1.ManagerStyle = style;
            foreach (ButtonItem button in new ButtonItem[] { buttonStyleOffice2010Blue, buttonStyleOffice2010Silver, buttonStyleOffice2010Black,
                buttonStyleVS2010, buttonStyleWindows7Blue, buttonStyleVistaGlass, buttonStyleMetro })
            {
                button.Checked = button == sender;
            }
        }

        /// <summary>
        /// Tints the colour style with the colour picked by the custom colour button.
        /// </summary>
        private void buttonStyleCustom_SelectedColorChanged(object sender, EventArgs e)
        {
            mColor = buttonStyleCustom.SelectedColor;
            m_ColorSelected = true;
            styleManager1.ManagerColorTint = mColor;
        }

        #endregion
    }
}
