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
                set[MetaValueSetKeys.eVariableMode] = VariableMode.eRandomInRange;
                set[MetaValueSetKeys.eUseX] = chkUse1.Checked;
                // Limit keys for an axis are present only when its Use flag is true, so readers
                // must check eUseX or eUseY first.
                if(chkUse1.Checked)
                {
                    // For any other mType no X limits are written, only the distribution and the
                    // sigma.
                    if(mType == PropertyType.ePairOfInt)
                    {
                        set[MetaValueSetKeys.eLowerInt] = Convert.ToInt32(numLowerX.Value);
                        set[MetaValueSetKeys.eUpperInt] = Convert.ToInt32(numUpperX.Value);
                    }
                    else if(mType == PropertyType.ePairOfDate)
                    {
                        // Date limits reuse the int limit keys, so these entries hold DateTime
                        // values, not ints.
                        set[MetaValueSetKeys.eLowerInt] = lowerDateX.Value;
                        set[MetaValueSetKeys.eUpperInt] = upperDateX.Value;
                    }
                    // SelectedItem is null if nothing was chosen, and that null is stored.
                    set[MetaValueSetKeys.eDistributionTypeX] = cmbDistX.SelectedItem;
                    set[MetaValueSetKeys.eSigmaVariationX] = slideSigmaX.Value;
                }
                set[MetaValueSetKeys.eUseY] = chkUse2.Checked;
                if(chkUse2.Checked)
                {
                    set[MetaValueSetKeys.eLowerDouble] = Convert.ToDouble(numLowerY.Value);
                    set[MetaValueSetKeys.eUpperDouble] = Convert.ToDouble(numUpperY.Value);
                    set[MetaValueSetKeys.eDistributionTypeY] = cmbDistY.SelectedItem;
                    set[MetaValueSetKeys.eSigmaVariationY] = slideSigmaY.Value;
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
