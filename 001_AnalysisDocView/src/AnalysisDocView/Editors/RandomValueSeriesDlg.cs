using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using RenvoDor.Properties;
using DranoNo.Analysis;
using DranoNo.Analysis.Value;

namespace AnalysisDocView.Editors
{
    public partial class RandomValueSeriesDlg : Office2007Form, IVariableSettingDlg
    {
        public RandomValueSeriesDlg()
        {
            InitializeComponent();
        }

        PropertyType mType;
        /// <summary>
        /// Falls back to errorVal when val does not fit a decimal (NaN, infinity, too large) or
        /// lies outside the control's Minimum..Maximum.
        /// </summary>
        private void SetValue(NumericUpDown ctrl,double val,decimal errorVal)
        {
            try
            {
                ctrl.Value = Convert.ToDecimal(val);
            }
            catch                
            {
                ctrl.Value = errorVal;
            }
        }


        private void chkUse1_CheckedChanged(object sender, EventArgs e)
        {
            group1.Enabled = chkUse1.Checked;
        }
        private void chkUse2_CheckedChanged(object sender, EventArgs e)
        {
            group2.Enabled = chkUse2.Checked;
        }

        ICustomValue IVariableSettingDlg.Value
        {                      
            get
            {
                MetaValueSet set = new MetaValueSet(mType);
                set[MetaValueSetKeys.Mode] = VariableMode.DeltaValue;
                set[MetaValueSetKeys.Randomize] = chkUse1.Checked;
                // Limit keys for an axis are present only when its Use flag is true, so readers
                // must check Randomize or Randomize2 first.
                if(chkUse1.Checked)
                {
                    // For any other mType no X limits are written, only the distribution and the
                    // sigma.
                    if(mType == PropertyType.TimeSeries)
                    {
                        set[MetaValueSetKeys.First] = Convert.ToInt32(numLowerX.Value);
                        set[MetaValueSetKeys.Last] = Convert.ToInt32(numUpperX.Value);
                    }
                    else if(mType == PropertyType.CalendarSeries)
                    {
                        // Date limits reuse the int limit keys, so these entries hold DateTime
                        // values, not ints.
                        set[MetaValueSetKeys.First] = lowerDateX.Value;
                        set[MetaValueSetKeys.Last] = upperDateX.Value;
                    }
                    // SelectedItem is null if nothing was chosen, and that null is stored.
                    set[MetaValueSetKeys.Distribution] = cmbDistX.SelectedItem;
                    set[MetaValueSetKeys.Sigma] = slideSigmaX.Value;
                }
                set[MetaValueSetKeys.Randomize2] = chkUse2.Checked;
                if(chkUse2.Checked)
                {
                    set[MetaValueSetKeys.First2] = Convert.ToDouble(numLowerY.Value);
                    set[MetaValueSetKeys.Last2] = Convert.ToDouble(numUpperY.Value);
                    set[MetaValueSetKeys.Distribution2] = cmbDistY.SelectedItem;
                    set[MetaValueSetKeys.Sigma2] = slideSigmaY.Value;
                }

                return set;
            }
        }

        private void slideSigmaX_ValueChanged(object sender, EventArgs e)
        {
            slideSigmaX.Text = "Sigma " + slideSigmaX.Value.ToString() + "%";
        }

        private void slideSigmaY_ValueChanged(object sender, EventArgs e)
        {
            slideSigmaY.Text = "Sigma " + slideSigmaY.Value.ToString() + "%";
        }

        DialogResult IVariableSettingDlg.ShowDialog()
        {
            return base.ShowDialog();
        }
    }
}
