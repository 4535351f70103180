namespace DranoNo.Extensions
{
	partial class SimController
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lstBrixInfo = new DevComponents.DotNetBar.Controls.ListViewEx();
			this.colStatus = new System.Windows.Forms.ColumnHeader();
			this.colComponent = new System.Windows.Forms.ColumnHeader();
			this.colProperty = new System.Windows.Forms.ColumnHeader();
			this.colMessage = new System.Windows.Forms.ColumnHeader();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuClear = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuShowErrors = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuShowWarnings = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuShowInfo = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuShowDebug = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuDebug = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
			this.cmbModels = new System.Windows.Forms.ToolStripComboBox();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbReset = new System.Windows.Forms.ToolStripButton();
			this.tsbRun = new System.Windows.Forms.ToolStripButton();
			this.tsbStep = new System.Windows.Forms.ToolStripButton();
			this.tsbKill = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
			this.contextMenuStrip1.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lstBrixInfo
			// 
			this.lstBrixInfo.Border.Class = "ListViewBorder";
			this.lstBrixInfo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colStatus,
            this.colComponent,
            this.colProperty,
            this.colMessage});
			this.lstBrixInfo.ContextMenuStrip = this.contextMenuStrip1;
			this.lstBrixInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstBrixInfo.FullRowSelect = true;
			this.lstBrixInfo.Location = new System.Drawing.Point(0, 25);
			this.lstBrixInfo.MultiSelect = false;
			this.lstBrixInfo.Name = "lstBrixInfo";
			this.lstBrixInfo.ShowGroups = false;
			this.lstBrixInfo.Size = new System.Drawing.Size(738, 125);
			this.lstBrixInfo.TabIndex = 1;
			this.lstBrixInfo.UseCompatibleStateImageBehavior = false;
			this.lstBrixInfo.View = System.Windows.Forms.View.Details;
			this.lstBrixInfo.DoubleClick += new System.EventHandler(this.OnDblClickItem);
			this.lstBrixInfo.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.OnSortColumn);
			// 
			// colStatus
			// 
			this.colStatus.Text = "";
			this.colStatus.Width = 20;
			// 
			// colComponent
			// 
			this.colComponent.Text = Resources.strComponent;
			this.colComponent.Width = 75;
			// 
			// colProperty
			// 
			this.colProperty.Text = "Property";
			this.colProperty.Width = 79;
			// 
			// colMessage
			// 
			this.colMessage.Text = Resources.strMessage;
			this.colMessage.Width = 300;
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuClear,
            this.toolStripSeparator1,
            this.mnuCopy,
            this.toolStripSeparator5,
            this.mnuShowErrors,
            this.mnuShowWarnings,
            this.mnuShowInfo,
            this.mnuShowDebug,
            this.toolStripSeparator4,
            this.mnuDebug});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.ShowCheckMargin = true;
			this.contextMenuStrip1.ShowImageMargin = false;
			this.contextMenuStrip1.Size = new System.Drawing.Size(205, 198);
			this.contextMenuStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.OnContextMenuClicked);
			this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.OnContextMenuOpening);
			// 
			// mnuClear
			// 
			this.mnuClear.Name = "mnuClear";
			this.mnuClear.Size = new System.Drawing.Size(204, 22);
			this.mnuClear.Text = "Clear";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(201, 6);
			// 
			// mnuCopy
			// 
			this.mnuCopy.Name = "mnuCopy";
			this.mnuCopy.Size = new System.Drawing.Size(204, 22);
			this.mnuCopy.Text = "Copy";
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(201, 6);
			// 
			// mnuShowErrors
			// 
			this.mnuShowErrors.Name = "mnuShowErrors";
			this.mnuShowErrors.Size = new System.Drawing.Size(204, 22);
			this.mnuShowErrors.Text = "Show Errors";
			this.mnuShowErrors.Click += new System.EventHandler(this.OnToggleMessageTypes);
			// 
			// mnuShowWarnings
			// 
			this.mnuShowWarnings.Name = "mnuShowWarnings";
			this.mnuShowWarnings.Size = new System.Drawing.Size(204, 22);
			this.mnuShowWarnings.Text = "Show Warnings";
			this.mnuShowWarnings.Click += new System.EventHandler(this.OnToggleMessageTypes);
			// 
			// mnuShowInfo
			// 
			this.mnuShowInfo.Name = "mnuShowInfo";
			this.mnuShowInfo.Size = new System.Drawing.Size(204, 22);
			this.mnuShowInfo.Text = "Show Information";
			this.mnuShowInfo.Click += new System.EventHandler(this.OnToggleMessageTypes);
			// 
			// mnuShowDebug
			// 
			this.mnuShowDebug.Name = "mnuShowDebug";
			this.mnuShowDebug.Size = new System.Drawing.Size(204, 22);
			this.mnuShowDebug.Text = "Show Debug Messages";
			this.mnuShowDebug.Click += new System.EventHandler(this.OnToggleMessageTypes);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(201, 6);
			// 
			// mnuDebug
			// 
			this.mnuDebug.CheckOnClick = true;
			this.mnuDebug.Name = "mnuDebug";
			this.mnuDebug.Size = new System.Drawing.Size(204, 22);
			this.mnuDebug.Text = "Display Exception Details";
			this.mnuDebug.Click += new System.EventHandler(this.OnToggleDebugMessages);
			// 
			// toolStrip1
			// 
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.cmbModels,
            this.toolStripSeparator2,
            this.tsbReset,
            this.tsbRun,
            this.tsbStep,
            this.tsbKill,
            this.toolStripSeparator3,
            this.progressBar});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(738, 25);
			this.toolStrip1.TabIndex = 2;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// toolStripLabel1
			// 
			this.toolStripLabel1.Name = "toolStripLabel1";
			this.toolStripLabel1.Size = new System.Drawing.Size(59, 22);
			this.toolStripLabel1.Text = "Document:";
			// 
			// cmbModels
			// 
			this.cmbModels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbModels.Name = "cmbModels";
			this.cmbModels.Size = new System.Drawing.Size(140, 25);
			this.cmbModels.SelectedIndexChanged += new System.EventHandler(this.OnSelectDocument);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// tsbReset
			// 
			this.tsbReset.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbReset.Enabled = false;
			this.tsbReset.Image = global::DranoNo.Extensions.Resources.ResetSm;
			this.tsbReset.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbReset.Name = "tsbReset";
			this.tsbReset.Size = new System.Drawing.Size(23, 22);
			this.tsbReset.Text = "Reset";
			this.tsbReset.Click += new System.EventHandler(this.OnResetSim);
			// 
			// tsbRun
			// 
			this.tsbRun.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbRun.Enabled = false;
			this.tsbRun.Image = global::DranoNo.Extensions.Resources.StartSm;
			this.tsbRun.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbRun.Name = "tsbRun";
			this.tsbRun.Size = new System.Drawing.Size(23, 22);
			this.tsbRun.Text = "Run|Pause";
			this.tsbRun.Click += new System.EventHandler(this.OnRun);
			// 
			// tsbStep
			// 
			this.tsbStep.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbStep.Enabled = false;
			this.tsbStep.Image = global::DranoNo.Extensions.Resources.StepSm;
			this.tsbStep.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbStep.Name = "tsbStep";
			this.tsbStep.Size = new System.Drawing.Size(23, 22);
			this.tsbStep.Text = "Step";
			this.tsbStep.Click += new System.EventHandler(this.OnStepSim);
			// 
			// tsbKill
			// 
			this.tsbKill.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbKill.Enabled = false;
			this.tsbKill.Image = global::DranoNo.Extensions.Resources.StopSm;
			this.tsbKill.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbKill.Name = "tsbKill";
			this.tsbKill.Size = new System.Drawing.Size(23, 22);
			this.tsbKill.Text = "Stop";
			this.tsbKill.Click += new System.EventHandler(this.OnStopSim);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
			// 
			// progressBar
			// 
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(150, 22);
			this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			// 
			// SimController
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lstBrixInfo);
			this.Controls.Add(this.toolStrip1);
			this.Name = "SimController";
			this.Size = new System.Drawing.Size(738, 150);
			this.contextMenuStrip1.ResumeLayout(false);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		#region Private instance Members

		private DevComponents.DotNetBar.Controls.ListViewEx lstBrixInfo;
		private System.Windows.Forms.ColumnHeader colStatus;
		private System.Windows.Forms.ColumnHeader colComponent;
		private System.Windows.Forms.ColumnHeader colMessage;
		private System.Windows.Forms.ColumnHeader colProperty;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem mnuClear;
		private System.Windows.Forms.ToolStripMenuItem mnuCopy;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripLabel toolStripLabel1;
		private System.Windows.Forms.ToolStripComboBox cmbModels;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton tsbReset;
		private System.Windows.Forms.ToolStripButton tsbRun;
		private System.Windows.Forms.ToolStripButton tsbStep;
		private System.Windows.Forms.ToolStripButton tsbKill;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripProgressBar progressBar;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripMenuItem mnuDebug;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripMenuItem mnuShowErrors;
		private System.Windows.Forms.ToolStripMenuItem mnuShowWarnings;
		private System.Windows.Forms.ToolStripMenuItem mnuShowInfo;
		private System.Windows.Forms.ToolStripMenuItem mnuShowDebug;

		#endregion

	}
}
