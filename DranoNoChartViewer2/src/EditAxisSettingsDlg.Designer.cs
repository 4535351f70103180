namespace DranoNo.ChartViewer2
{
    partial class EditAxisSettingsDlg
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.cmbAxes = new System.Windows.Forms.ComboBox();
            this.cmbScale = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.radioAutoScale = new System.Windows.Forms.RadioButton();
            this.radioUserScale = new System.Windows.Forms.RadioButton();
            this.numMax = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.numMin = new System.Windows.Forms.NumericUpDown();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMin)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Axis:";
            // 
            // cmbAxes
            // 
            this.cmbAxes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAxes.FormattingEnabled = true;
            this.cmbAxes.Location = new System.Drawing.Point(48, 10);
            this.cmbAxes.Name = "cmbAxes";
            this.cmbAxes.Size = new System.Drawing.Size(209, 21);
            this.cmbAxes.TabIndex = 1;
            this.cmbAxes.SelectedIndexChanged += new System.EventHandler(this.DisplayAxisInfo);
            // 
            // cmbScale
            // 
            this.cmbScale.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbScale.FormattingEnabled = true;
            this.cmbScale.Location = new System.Drawing.Point(48, 37);
            this.cmbScale.Name = "cmbScale";
            this.cmbScale.Size = new System.Drawing.Size(209, 21);
            this.cmbScale.TabIndex = 5;
            this.cmbScale.SelectedIndexChanged += new System.EventHandler(this.OnSetScale);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(37, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Scale:";
            // 
            // radioAutoScale
            // 
            this.radioAutoScale.AutoSize = true;
            this.radioAutoScale.Location = new System.Drawing.Point(48, 65);
            this.radioAutoScale.Name = "radioAutoScale";
            this.radioAutoScale.Size = new System.Drawing.Size(77, 17);
            this.radioAutoScale.TabIndex = 6;
            this.radioAutoScale.TabStop = true;
            this.radioAutoScale.Text = "Auto Scale";
            this.radioAutoScale.UseVisualStyleBackColor = true;
            this.radioAutoScale.CheckedChanged += new System.EventHandler(this.OnSetAutoScale);
            // 
            // radioUserScale
            // 
            this.radioUserScale.AutoSize = true;
            this.radioUserScale.Location = new System.Drawing.Point(48, 89);
            this.radioUserScale.Name = "radioUserScale";
            this.radioUserScale.Size = new System.Drawing.Size(90, 17);
            this.radioUserScale.TabIndex = 7;
            this.radioUserScale.TabStop = true;
            this.radioUserScale.Text = "Specify Scale";
            this.radioUserScale.UseVisualStyleBackColor = true;
            this.radioUserScale.CheckedChanged += new System.EventHandler(this.OnSetAutoScale);
            // 
            // numMax
            // 
            this.numMax.Location = new System.Drawing.Point(117, 111);
            this.numMax.Name = "numMax";
            this.numMax.Size = new System.Drawing.Size(120, 20);
            this.numMax.TabIndex = 9;
            this.numMax.ValueChanged += new System.EventHandler(this.OnMinMaxChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(76, 113);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(39, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "Upper:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(76, 139);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(39, 13);
            this.label5.TabIndex = 10;
            this.label5.Text = "Lower:";
            // 
            // numMin
            // 
            this.numMin.Location = new System.Drawing.Point(117, 137);
            this.numMin.Name = "numMin";
            this.numMin.Size = new System.Drawing.Size(120, 20);
            this.numMin.TabIndex = 11;
            this.numMin.ValueChanged += new System.EventHandler(this.OnMinMaxChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(182, 167);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(101, 167);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 12;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // EditAxisSettingsDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(270, 195);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.numMin);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.numMax);
            this.Controls.Add(this.radioUserScale);
            this.Controls.Add(this.radioAutoScale);
            this.Controls.Add(this.cmbScale);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cmbAxes);
            this.Controls.Add(this.label1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditAxisSettingsDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Axis Settings";
            ((System.ComponentModel.ISupportInitialize)(this.numMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMin)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbAxes;
        private System.Windows.Forms.ComboBox cmbScale;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton radioAutoScale;
        private System.Windows.Forms.RadioButton radioUserScale;
        private System.Windows.Forms.NumericUpDown numMax;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown numMin;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
    }
}
