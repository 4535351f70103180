/*
 * A dialog that edits randomization settings for a series variable with two axes: X (the times,
 * shown as numeric boxes or date pickers depending on the variable's type) and Y (the values). The
 * constructor fills both distribution lists, picks the X controls from meta.Type and loads a saved
 * MetaValueSet only when its type matches. The Value getter builds a fresh set from the controls
 * each time it is read. mType links the two, and each Use check box enables its group.
 */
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
        /// <summary>
        /// Only builds the controls; mType and the control ranges are set by the other constructor.
        /// </summary>
        public RandomValueSeriesDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Settings of a time or calendar series variable: the times (numbers, or dates for a
        /// calendar series) and the values each get limits, a distribution and a spread.
        /// </summary>
        public RandomValueSeriesDlg(IMetaProperty meta, ICustomValue value)
            : this()
        {
            // Kept for the Value getter, which uses it as the new set's type and to pick which X
            // limits to write.
            mType = meta.Type;
            foreach (DistributionTypes type in new[] { DistributionTypes.Normal, DistributionTypes.ContinuousUniform, DistributionTypes.DiscreteUniform })
            {
                cmbDistX.Items.Add(type);
                cmbDistY.Items.Add(type);
            }
            bool dates = mType == PropertyType.CalendarSeries;
            lowerDateX.Visible = upperDateX.Visible = dates;
            numLowerX.Visible = numUpperX.Visible = !dates;
            // The range is widened before any Value is assigned, because NumericUpDown rejects a
            // Value outside Minimum..Maximum; assigning int.MaxValue below depends on this.
            foreach (NumericUpDown box in new[] { numLowerX, numUpperX, numLowerY, numUpperY })
            {
                box.Minimum = int.MinValue;
                box.Maximum = int.MaxValue;
            }
            numLowerY.DecimalPlaces = numUpperY.DecimalPlaces = 2;
            // Index 0 is Normal, the first item added above.
            cmbDistX.SelectedIndex = cmbDistY.SelectedIndex = 0;
            numUpperX.Value = numUpperY.Value = int.MaxValue;
            MetaValueSet set = value as MetaValueSet;
            // A value of another type, or not a MetaValueSet, is ignored, so both axes stay
            // unchecked with upper limits at int.MaxValue.
            if (set != null && set.Type == mType)
            {
                // A null or non-bool entry counts as unchecked.
                chkUse1.Checked = set[MetaValueSetKeys.Randomize] as bool? == true;
                if (chkUse1.Checked)
                {
                    if (dates)
                    {
                        // The cast throws if a stored limit is not a DateTime.
                        lowerDateX.Value = (DateTime)set[MetaValueSetKeys.First];
                        upperDateX.Value = (DateTime)set[MetaValueSetKeys.Last];
                    }
                    else
                    {
                        // A limit that cannot be shown falls back to 0 for the lower box and to
                        // int.MaxValue for the upper box.
                        SetValue(numLowerX, Convert.ToDouble(set[MetaValueSetKeys.First]), 0);
                        SetValue(numUpperX, Convert.ToDouble(set[MetaValueSetKeys.Last]), int.MaxValue);
                    }
                    cmbDistX.SelectedItem = set[MetaValueSetKeys.Distribution];
                    slideSigmaX.Value = Convert.ToInt32(set[MetaValueSetKeys.Sigma]);
                }
                chkUse2.Checked = set[MetaValueSetKeys.Randomize2] as bool? == true;
                if (chkUse2.Checked)
                {
                    SetValue(numLowerY, Convert.ToDouble(set[MetaValueSetKeys.First2]), 0);
                    SetValue(numUpperY, Convert.ToDouble(set[MetaValueSetKeys.Last2]), int.MaxValue);
                    cmbDistY.SelectedItem = set[MetaValueSetKeys.Distribution2];
                    slideSigmaY.Value = Convert.ToInt32(set[MetaValueSetKeys.Sigma2]);
                }
            }
            // Set directly so the groups match the boxes even when Checked never changed from
            // false.
            group1.Enabled = chkUse1.Checked;
            group2.Enabled = chkUse2.Checked;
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
                // Example: 3e9 converts to a decimal but exceeds Maximum (int.MaxValue), and 1e30
                // exceeds the decimal range; both end up as errorVal.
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

        /// <summary>
        /// Mode is always DeltaValue, and both Randomize flags are always written, whatever the
        /// check boxes show.
        /// </summary>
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
                        // Convert.ToInt32 rounds a decimal to the nearest whole number, with
                        // halves going to the even number (2.5 becomes 2).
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
            // Example: a slider value of 25 sets the text to "Sigma 25%".
            slideSigmaX.Text = "Sigma " + slideSigmaX.Value.ToString() + "%";
        }

        private void slideSigmaY_ValueChanged(object sender, EventArgs e)
        {
            slideSigmaY.Text = "Sigma " + slideSigmaY.Value.ToString() + "%";
        }

        /// <summary>
        /// Shows the form modally and returns its result, so callers of the interface can check for
        /// OK before they read Value.
        /// </summary>
        DialogResult IVariableSettingDlg.ShowDialog()
        {
            return base.ShowDialog();
        }
    }
}
