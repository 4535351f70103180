namespace AnalysisDocView.Editors
{
    partial class RandomValueSeriesDlg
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
            this.chkUse1 = new System.Windows.Forms.CheckBox();
            this.group1 = new System.Windows.Forms.GroupBox();
            this.upperDateX = new System.Windows.Forms.DateTimePicker();
            this.lowerDateX = new System.Windows.Forms.DateTimePicker();
            this.slideSigmaX = new DevComponents.DotNetBar.Controls.Slider();
            this.numUpperX = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.numLowerX = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbDistX = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.group2 = new System.Windows.Forms.GroupBox();
            this.slideSigmaY = new DevComponents.DotNetBar.Controls.Slider();
            this.numUpperY = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.numLowerY = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.cmbDistY = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.chkUse2 = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.group1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpperX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLowerX)).BeginInit();
            this.group2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpperY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLowerY)).BeginInit();
            this.SuspendLayout();
            // 
            // chkUse1
            // 
            this.chkUse1.AutoSize = true;
            this.chkUse1.Location = new System.Drawing.Point(25, 13);
            this.chkUse1.Name = "chkUse1";
            this.chkUse1.Size = new System.Drawing.Size(124, 17);
            this.chkUse1.TabIndex = 0;
            this.chkUse1.Text = "Randomize X Values";
            this.chkUse1.UseVisualStyleBackColor = true;
            this.chkUse1.CheckedChanged += new System.EventHandler(this.chkUse1_CheckedChanged);
            // 
            // group1
            // 
            this.group1.Controls.Add(this.upperDateX);
            this.group1.Controls.Add(this.lowerDateX);
            this.group1.Controls.Add(this.slideSigmaX);
            this.group1.Controls.Add(this.numUpperX);
            this.group1.Controls.Add(this.label3);
            this.group1.Controls.Add(this.numLowerX);
            this.group1.Controls.Add(this.label2);
            this.group1.Controls.Add(this.cmbDistX);
            this.group1.Controls.Add(this.label1);
            this.group1.Location = new System.Drawing.Point(25, 35);
            this.group1.Name = "group1";
            this.group1.Size = new System.Drawing.Size(240, 133);
            this.group1.TabIndex = 1;
            this.group1.TabStop = false;
            // 
            // upperDateX
            // 
            this.upperDateX.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.upperDateX.Location = new System.Drawing.Point(89, 46);
            this.upperDateX.Name = "upperDateX";
            this.upperDateX.Size = new System.Drawing.Size(145, 20);
            this.upperDateX.TabIndex = 8;
            // 
            // lowerDateX
            // 
            this.lowerDateX.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.lowerDateX.Location = new System.Drawing.Point(89, 20);
            this.lowerDateX.Name = "lowerDateX";
            this.lowerDateX.Size = new System.Drawing.Size(145, 20);
            this.lowerDateX.TabIndex = 7;
            // 
            // slideSigmaX
            // 
            this.slideSigmaX.LabelWidth = 80;
            this.slideSigmaX.Location = new System.Drawing.Point(13, 98);
            this.slideSigmaX.Maximum = 200;
            this.slideSigmaX.Name = "slideSigmaX";
            this.slideSigmaX.Size = new System.Drawing.Size(221, 23);
            this.slideSigmaX.TabIndex = 6;
            this.slideSigmaX.Text = "Value +/- 200%";
            this.slideSigmaX.Value = 5;
            this.slideSigmaX.ValueChanged += new System.EventHandler(this.slideSigmaX_ValueChanged);
            // 
            // numUpperX
            // 
            this.numUpperX.Location = new System.Drawing.Point(89, 46);
            this.numUpperX.Name = "numUpperX";
            this.numUpperX.Size = new System.Drawing.Size(145, 20);
            this.numUpperX.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(11, 48);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(63, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Upper Limit:";
            // 
            // numLowerX
            // 
            this.numLowerX.Location = new System.Drawing.Point(89, 20);
            this.numLowerX.Name = "numLowerX";
            this.numLowerX.Size = new System.Drawing.Size(145, 20);
            this.numLowerX.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(11, 22);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(63, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Lower Limit:";
            // 
            // cmbDistX
            // 
            this.cmbDistX.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDistX.FormattingEnabled = true;
            this.cmbDistX.Location = new System.Drawing.Point(89, 71);
            this.cmbDistX.Name = "cmbDistX";
            this.cmbDistX.Size = new System.Drawing.Size(145, 21);
            this.cmbDistX.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 74);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(62, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Distribution:";
            // 
            // group2
            // 
            this.group2.Controls.Add(this.slideSigmaY);
            this.group2.Controls.Add(this.numUpperY);
            this.group2.Controls.Add(this.label4);
            this.group2.Controls.Add(this.numLowerY);
            this.group2.Controls.Add(this.label5);
            this.group2.Controls.Add(this.cmbDistY);
            this.group2.Controls.Add(this.label6);
            this.group2.Location = new System.Drawing.Point(282, 35);
            this.group2.Name = "group2";
            this.group2.Size = new System.Drawing.Size(240, 133);
            this.group2.TabIndex = 3;
            this.group2.TabStop = false;
            // 
            // slideSigmaY
            // 
            this.slideSigmaY.LabelWidth = 80;
            this.slideSigmaY.Location = new System.Drawing.Point(13, 98);
            this.slideSigmaY.Maximum = 200;
            this.slideSigmaY.Name = "slideSigmaY";
            this.slideSigmaY.Size = new System.Drawing.Size(221, 23);
            this.slideSigmaY.TabIndex = 6;
            this.slideSigmaY.Text = "Value +/- 200%";
            this.slideSigmaY.Value = 5;
            this.slideSigmaY.ValueChanged += new System.EventHandler(this.slideSigmaY_ValueChanged);
            // 
            // numUpperY
            // 
            this.numUpperY.Location = new System.Drawing.Point(89, 46);
            this.numUpperY.Name = "numUpperY";
            this.numUpperY.Size = new System.Drawing.Size(145, 20);
            this.numUpperY.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(11, 48);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(63, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "Upper Limit:";
            // 
            // numLowerY
            // 
            this.numLowerY.Location = new System.Drawing.Point(89, 20);
            this.numLowerY.Name = "numLowerY";
            this.numLowerY.Size = new System.Drawing.Size(145, 20);
            this.numLowerY.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(11, 22);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(63, 13);
            this.label5.TabIndex = 2;
            this.label5.Text = "Lower Limit:";
            // 
            // cmbDistY
            // 
            this.cmbDistY.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDistY.FormattingEnabled = true;
            this.cmbDistY.Location = new System.Drawing.Point(89, 71);
            this.cmbDistY.Name = "cmbDistY";
            this.cmbDistY.Size = new System.Drawing.Size(145, 21);
            this.cmbDistY.TabIndex = 1;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(11, 74);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(62, 13);
            this.label6.TabIndex = 0;
            this.label6.Text = "Distribution:";
            // 
            // chkUse2
            // 
            this.chkUse2.AutoSize = true;
            this.chkUse2.Location = new System.Drawing.Point(282, 13);
            this.chkUse2.Name = "chkUse2";
            this.chkUse2.Size = new System.Drawing.Size(124, 17);
            this.chkUse2.TabIndex = 2;
            this.chkUse2.Text = "Randomize Y Values";
            this.chkUse2.UseVisualStyleBackColor = true;
            this.chkUse2.CheckedChanged += new System.EventHandler(this.chkUse2_CheckedChanged);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(366, 174);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(447, 174);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // RandomValueSeriesDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(543, 206);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.group2);
            this.Controls.Add(this.chkUse2);
            this.Controls.Add(this.group1);
            this.Controls.Add(this.chkUse1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RandomValueSeriesDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Configure Random Value Generation";
            this.group1.ResumeLayout(false);
            this.group1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpperX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLowerX)).EndInit();
            this.group2.ResumeLayout(false);
            this.group2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpperY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLowerY)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox chkUse1;
        private System.Windows.Forms.GroupBox group1;
        private System.Windows.Forms.NumericUpDown numLowerX;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cmbDistX;
        private System.Windows.Forms.Label label1;
        private DevComponents.DotNetBar.Controls.Slider slideSigmaX;
        private System.Windows.Forms.NumericUpDown numUpperX;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox group2;
        private DevComponents.DotNetBar.Controls.Slider slideSigmaY;
        private System.Windows.Forms.NumericUpDown numUpperY;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown numLowerY;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cmbDistY;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox chkUse2;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.DateTimePicker upperDateX;
        private System.Windows.Forms.DateTimePicker lowerDateX;
    }
}
