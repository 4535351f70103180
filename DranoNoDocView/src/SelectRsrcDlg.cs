/*
 * A modal dialog for picking one image from the resources embedded in a DLL. Browsing for an
 * assembly fills the combo box with its ".resources" entries. Choosing an entry loads that entry's
 * images into the list view. After the dialog closes, the ResourceInfo property reads the assembly
 * path together with both selections.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace DranoNoDocView
{
	internal class SelectRsrcDlg : Office2007Form
	{
		#region Private Data Members
		private static string mExt = ".resources";

		private IContainer components;
		private Label label1;
		private TextBox txtAssembly;
		private Button btnBrowseForDLL;
		private Label label2;
		private ComboBox cmbRsrcMgr;
		private ListView lstImages;
		private Label label3;
		private Button btnCancel;
		private Button btnOK;
		private ImageList imageList1;
		#endregion

		#region Constructor
		internal SelectRsrcDlg()
		{
			InitializeComponent();
		}
		#endregion

		#region Internal Properties
		/// <summary>
		/// Null unless a resource and exactly one image are selected. The resource name splits at
		/// dots: the last segment is the name and the rest rejoin as the namespace, so "A.B.Icons"
		/// gives namespace "A.B" and name "Icons".
		/// </summary>
		internal RenvoDor.Model.ResourceInfo ResourceInfo
		{
			get
			{
				RenvoDor.Model.ResourceInfo info = null;
				if ((cmbRsrcMgr.SelectedItem != null) && (lstImages.SelectedItems.Count == 1))
				{
					string[] resourceArry = cmbRsrcMgr.SelectedItem.ToString().Split(new char[] { '.' });
					string resourceName = resourceArry[resourceArry.Length - 1];
					System.Text.StringBuilder resourceNameSpace = new System.Text.StringBuilder();
					for (int count = 0; count < resourceArry.Length - 1; count++)
					{
						resourceNameSpace.Append(resourceArry[count]);
						if (count < (resourceArry.Length - 2))
						{
							resourceNameSpace.Append(".");
						}
					}
					string namespaceString = resourceNameSpace.ToString();
					string imageName = lstImages.SelectedItems[0].Text;
					// Only the assembly's directory is passed, not its file name.
					info = new RenvoDor.Model.ResourceInfo(Path.GetDirectoryName(txtAssembly.Text), namespaceString, resourceName, imageName);
				}
				return (info);
			}
		}
		#endregion

		#region Private Methods
		private void SelectAssembly(object sender, EventArgs e)
		{
			OpenFileDialog aux = new OpenFileDialog();
			aux.Filter = "Assemblies (*.DLL)|*.DLL";
			aux.DefaultExt = "*.DLL";
			// Both lists are cleared before the dialog opens, so cancelling leaves them empty
			// while the text box keeps the previous path.
			cmbRsrcMgr.Items.Clear();
			lstImages.Items.Clear();
			if (aux.ShowDialog() == DialogResult.OK)
			{
				txtAssembly.Text = aux.FileName;

				// try to get resource managers
				try
				{
					// Any exception here is swallowed, which can leave the combo box empty or
					// partly filled.
					string[] rsrcs = RenvoDor.Platform.PluginManager.GetResourceNames(txtAssembly.Text);
					if (rsrcs != null)
					{
						foreach (string rsrc in rsrcs)
						{
							if (rsrc.EndsWith(mExt))
							{
								// The suffix is stripped for display, and DisplayImages appends
								// mExt again.
								string entry = rsrc.Substring(0, rsrc.Length - mExt.Length);
								cmbRsrcMgr.Items.Add(entry);
							}
						}
					}
				}
				catch
				{
				}
			}
			aux.Dispose();
		}

		private void DisplayImages(object sender, EventArgs e)
		{
			lstImages.Items.Clear();
			foreach (Image image in imageList1.Images)
			{
				image.Dispose();
			}
			imageList1.Images.Clear();
			IDictionary<string, Image> images = RenvoDor.Platform.PluginManager.GetImages(txtAssembly.Text, cmbRsrcMgr.SelectedItem.ToString()+mExt);
			// Each item's image index is its position in imageList1, so both lists must start
			// empty.
			int counter = 0;
			foreach (KeyValuePair<string, Image> pair in images)
			{
				imageList1.Images.Add(pair.Value);
				ListViewItem item = new ListViewItem(pair.Key, counter++);
				lstImages.Items.Add(item);
			}
		}
		#endregion

		#region Component Management
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				// components owns imageList1, so this also releases it.
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			this.label1 = new Label();
			this.txtAssembly = new TextBox();
			this.btnBrowseForDLL = new Button();
			this.label2 = new Label();
			this.cmbRsrcMgr = new ComboBox();
			this.lstImages = new ListView();
			this.label3 = new Label();
			this.btnCancel = new Button();
			this.btnOK = new Button();
			this.imageList1 = new ImageList(this.components);
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new Point(14, 16);
			this.label1.Name = "label1";
			this.label1.Size = new Size(54, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Assembly:";
			// 
			// txtAssembly
			// 
			this.txtAssembly.BackColor = SystemColors.Window;
			this.txtAssembly.Location = new Point(74, 13);
			this.txtAssembly.Name = "txtAssembly";
			this.txtAssembly.ReadOnly = true;
			this.txtAssembly.Size = new Size(246, 20);
			this.txtAssembly.TabIndex = 1;
			// 
			// btnBrowseForDLL
			// 
			this.btnBrowseForDLL.Location = new Point(325, 12);
			this.btnBrowseForDLL.Name = "btnBrowseForDLL";
			this.btnBrowseForDLL.Size = new Size(30, 22);
			this.btnBrowseForDLL.TabIndex = 2;
			this.btnBrowseForDLL.Text = "...";
			this.btnBrowseForDLL.UseVisualStyleBackColor = true;
			this.btnBrowseForDLL.Click += new EventHandler(this.SelectAssembly);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new Point(14, 48);
			this.label2.Name = "label2";
			this.label2.Size = new Size(56, 13);
			this.label2.TabIndex = 3;
			this.label2.Text = "Resource:";
			// 
			// cmbRsrcMgr
			// 
			this.cmbRsrcMgr.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbRsrcMgr.FormattingEnabled = true;
			this.cmbRsrcMgr.Location = new Point(74, 45);
			this.cmbRsrcMgr.Name = "cmbRsrcMgr";
			this.cmbRsrcMgr.Size = new Size(246, 21);
			this.cmbRsrcMgr.TabIndex = 4;
			this.cmbRsrcMgr.SelectedIndexChanged += new EventHandler(this.DisplayImages);
			// 
			// lstImages
			// 
			this.lstImages.LargeImageList = this.imageList1;
			this.lstImages.Location = new Point(74, 83);
			this.lstImages.MultiSelect = false;
			this.lstImages.Name = "lstImages";
			this.lstImages.Size = new Size(246, 171);
			this.lstImages.TabIndex = 5;
			this.lstImages.UseCompatibleStateImageBehavior = false;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new Point(14, 83);
			this.label3.Name = "label3";
			this.label3.Size = new Size(44, 13);
			this.label3.TabIndex = 6;
			this.label3.Text = "Images:";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(245, 260);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(164, 260);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.TabIndex = 8;
			this.btnOK.Text = "&OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = ColorDepth.Depth8Bit;
			this.imageList1.ImageSize = new Size(32, 32);
			this.imageList1.TransparentColor = Color.Transparent;
			// 
			// SelectRsrcDlg
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(361, 288);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.lstImages);
			this.Controls.Add(this.cmbRsrcMgr);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.btnBrowseForDLL);
			this.Controls.Add(this.txtAssembly);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SelectRsrcDlg";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Select Image Resource";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
