namespace AnalysisDocView.Editors
{
    partial class RandomScalarEditDlg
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.cmbDistributions = new System.Windows.Forms.ComboBox();
            this.numUpper = new System.Windows.Forms.NumericUpDown();
            this.lblTo = new System.Windows.Forms.Label();
            this.numLower = new System.Windows.Forms.NumericUpDown();
            this.lblFrom = new System.Windows.Forms.Label();
            this.sliderSigma = new DevComponents.DotNetBar.Controls.Slider();
            this.numDelta = new System.Windows.Forms.NumericUpDown();
            this.labelDelta = new System.Windows.Forms.Label();
            this.chkSigmaAsPct = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chkRandomUnits = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.numUpper)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLower)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDelta)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(24, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(62, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Distribution:";
            // 
            // cmbDistributions
            // 
            this.cmbDistributions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDistributions.FormattingEnabled = true;
            this.cmbDistributions.Location = new System.Drawing.Point(92, 19);
            this.cmbDistributions.Name = "cmbDistributions";
            this.cmbDistributions.Size = new System.Drawing.Size(142, 21);
            this.cmbDistributions.TabIndex = 1;
            this.cmbDistributions.SelectedIndexChanged += new System.EventHandler(this.cmbDistributions_SelectedIndexChanged);
            // 
            // numUpper
            // 
            this.numUpper.Location = new System.Drawing.Point(93, 81);
            this.numUpper.Name = "numUpper";
            this.numUpper.Size = new System.Drawing.Size(92, 20);
            this.numUpper.TabIndex = 5;
            this.numUpper.ValueChanged += new System.EventHandler(this.numUpper_ValueChanged);
            // 
            // lblTo
            // 
            this.lblTo.AutoSize = true;
            this.lblTo.Location = new System.Drawing.Point(23, 83);
            this.lblTo.Name = "lblTo";
            this.lblTo.Size = new System.Drawing.Size(63, 13);
            this.lblTo.TabIndex = 4;
            this.lblTo.Text = "Upper Limit:";
            // 
            // numLower
            // 
            this.numLower.Location = new System.Drawing.Point(92, 49);
            this.numLower.Name = "numLower";
            this.numLower.Size = new System.Drawing.Size(92, 20);
            this.numLower.TabIndex = 3;
            this.numLower.ValueChanged += new System.EventHandler(this.numLower_ValueChanged);
            // 
            // lblFrom
            // 
            this.lblFrom.AutoSize = true;
            this.lblFrom.Location = new System.Drawing.Point(24, 51);
            this.lblFrom.Name = "lblFrom";
            this.lblFrom.Size = new System.Drawing.Size(63, 13);
            this.lblFrom.TabIndex = 2;
            this.lblFrom.Text = "Lower Limit:";
            // 
            // sliderSigma
            // 
            this.sliderSigma.LabelWidth = 70;
            this.sliderSigma.Location = new System.Drawing.Point(24, 111);
            this.sliderSigma.Name = "sliderSigma";
            this.sliderSigma.Size = new System.Drawing.Size(208, 23);
            this.sliderSigma.TabIndex = 8;
            this.sliderSigma.Text = "Sigma: 200%";
            this.sliderSigma.Value = 0;
            this.sliderSigma.ValueChanged += new System.EventHandler(this.sliderSigma_ValueChanged);
            // 
            // numDelta
            // 
            this.numDelta.Location = new System.Drawing.Point(93, 114);
            this.numDelta.Name = "numDelta";
            this.numDelta.Size = new System.Drawing.Size(92, 20);
            this.numDelta.TabIndex = 7;
            // 
            // labelDelta
            // 
            this.labelDelta.AutoSize = true;
            this.labelDelta.Location = new System.Drawing.Point(23, 116);
            this.labelDelta.Name = "labelDelta";
            this.labelDelta.Size = new System.Drawing.Size(35, 13);
            this.labelDelta.TabIndex = 6;
            this.labelDelta.Text = "Delta:";
            // 
            // chkSigmaAsPct
            // 
            this.chkSigmaAsPct.AutoSize = true;
            this.chkSigmaAsPct.Location = new System.Drawing.Point(93, 144);
            this.chkSigmaAsPct.Name = "chkSigmaAsPct";
            this.chkSigmaAsPct.Size = new System.Drawing.Size(193, 17);
            this.chkSigmaAsPct.TabIndex = 9;
            this.chkSigmaAsPct.Text = "Set Delta as a Percent of the Value";
            this.chkSigmaAsPct.UseVisualStyleBackColor = true;
            this.chkSigmaAsPct.CheckedChanged += new System.EventHandler(this.chkSigmaAsPct_CheckedChanged);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(124, 200);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 11;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(205, 200);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 12;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // chkRandomUnits
            // 
            this.chkRandomUnits.AutoSize = true;
            this.chkRandomUnits.Location = new System.Drawing.Point(93, 168);
            this.chkRandomUnits.Name = "chkRandomUnits";
            this.chkRandomUnits.Size = new System.Drawing.Size(106, 17);
            this.chkRandomUnits.TabIndex = 10;
            this.chkRandomUnits.Text = "Randomize Units";
            this.chkRandomUnits.UseVisualStyleBackColor = true;
            // 
            // RandomIntEditDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(292, 231);
            this.Controls.Add(this.chkRandomUnits);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.chkSigmaAsPct);
            this.Controls.Add(this.numDelta);
            this.Controls.Add(this.labelDelta);
            this.Controls.Add(this.sliderSigma);
            this.Controls.Add(this.numUpper);
            this.Controls.Add(this.lblTo);
            this.Controls.Add(this.numLower);
            this.Controls.Add(this.lblFrom);
            this.Controls.Add(this.cmbDistributions);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RandomIntEditDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Configure Random Value";
            ((System.ComponentModel.ISupportInitialize)(this.numUpper)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLower)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDelta)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbDistributions;
        private System.Windows.Forms.NumericUpDown numUpper;
        private System.Windows.Forms.Label lblTo;
        private System.Windows.Forms.NumericUpDown numLower;
        private System.Windows.Forms.Label lblFrom;
        private DevComponents.DotNetBar.Controls.Slider sliderSigma;
        private System.Windows.Forms.NumericUpDown numDelta;
        private System.Windows.Forms.Label labelDelta;
        private System.Windows.Forms.CheckBox chkSigmaAsPct;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox chkRandomUnits;
    }
}
