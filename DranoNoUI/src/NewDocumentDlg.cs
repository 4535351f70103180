/*
 * Each list item carries its template and context value as a KeyValuePair in its Tag, and
 * SelectedTemplate reads that pair back once the dialog has closed. OK starts disabled and is
 * enabled only while exactly one item is selected. Activating an item closes the dialog as though
 * OK were pressed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using DranoNo.Documents;
using RenvoDor.Properties;

namespace DranoNoUI
{
    /// <summary>
    /// Lets the user pick the template of a new document: one entry per accessible,
    /// non-singleton template with views, and for a template with a "Model.Context" enum one
    /// entry per context value ("Flow - A").
    /// </summary>
    public class NewDocumentDlg : Form
    {
        private ListView mList;
        private Button mOk;

        /// <summary>
        /// Creates the dialog over the application's document templates.
        /// </summary>
        public NewDocumentDlg(MainForm app, ReadOnlyCollection<IDocTemplate> templates)
        {
            Text = "New Document";
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(460, 320);

            ImageList images = new ImageList();
            images.ImageSize = new Size(32, 32);
            images.ColorDepth = ColorDepth.Depth32Bit;

            mList = new ListView();
            mList.Dock = DockStyle.Fill;
            mList.View = View.LargeIcon;
            mList.MultiSelect = false;
            mList.HideSelection = false;
            mList.LargeImageList = images;
            // mOk is created further down, but no item is selected while the constructor runs, so
            // this handler never sees it null.
            mList.SelectedIndexChanged += (s, e) => mOk.Enabled = mList.SelectedItems.Count == 1;
            // An item can be activated only once it is selected, so this OK result always has an
            // item for SelectedTemplate to return.
            mList.ItemActivate += (s, e) => { DialogResult = DialogResult.OK; };

            foreach (IDocTemplate template in templates)
            {
                if (template.Singleton || !template.Accessible || template.Views.Count == 0)
                {
                    continue;
                }
                // Each template adds one image, which all its entries share; images.Images.Count -
                // 1 below is that image's index. A template with no large image gets the generic
                // new-file icon.
                images.Images.Add(template.LargeImage ?? Resource1.FileNew);
                // When the property is missing or is not an enum property, the result is null and
                // the template gets a single entry without a context.
                IEnumProperty context = template.GetProperty("Model.Context") as IEnumProperty;
                if (context != null)
                {
                    foreach (string value in context.GetValues())
                    {
                        AddEntry(template, value, images.Images.Count - 1);
                    }
                }
                else
                {
                    // The empty context makes AddEntry show the bare template name, and
                    // SelectedTemplate then reports an empty string.
                    AddEntry(template, string.Empty, images.Images.Count - 1);
                }
            }

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Height = 36;

            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;

            mOk = new Button();
            mOk.Text = "OK";
            mOk.DialogResult = DialogResult.OK;
            mOk.Enabled = false;

            buttons.Controls.Add(cancel);
            // With RightToLeft flow, Cancel was added first and sits at the right edge, and OK
            // appears to its left.
            buttons.Controls.Add(mOk);
            Controls.Add(mList);
            Controls.Add(buttons);
            AcceptButton = mOk;
            CancelButton = cancel;
        }

        /// <summary>
        /// The chosen template and context value (empty without context); a null key when
        /// nothing is chosen.
        /// </summary>
        public KeyValuePair<IDocTemplate, string> SelectedTemplate
        {
            get
            {
                if (mList.SelectedItems.Count == 1)
                {
                    // AddEntry sets every item's Tag to this pair type, so the cast holds for any
                    // item in the list.
                    return (KeyValuePair<IDocTemplate, string>)mList.SelectedItems[0].Tag;
                }
                return new KeyValuePair<IDocTemplate, string>(null, string.Empty);
            }
        }

        private void AddEntry(IDocTemplate template, string context, int imageIndex)
        {
            // The template "Flow" with context "B" is shown as "Flow - B", and with an empty
            // context it is shown as "Flow".
            string name = string.IsNullOrEmpty(context) ? template.Name : string.Format("{0} - {1}", template.Name, context);
            ListViewItem item = new ListViewItem(name, imageIndex);
            item.ToolTipText = template.Description;
            item.Tag = new KeyValuePair<IDocTemplate, string>(template, context);
            mList.Items.Add(item);
        }
    }
}
