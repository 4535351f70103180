/*
 * Dialog that edits the random-value settings of one int or double property, held as a
 * MetaValueSet. The constructor chooses an int or double DisplayValue overload by the property's
 * interface and loads either stored settings or defaults taken from the property bounds. The event
 * handlers keep lower at or below upper and switch between a fixed delta box and a percent slider.
 * Value then reads the controls back into a new MetaValueSet keyed the same way DisplayValue reads
 * it.
 */
using System;
using System.Windows.Forms;
using RenvoDor.Properties;
using DranoNo.Analysis.Value;
using DranoNo.Analysis;

namespace AnalysisDocView.Editors
{
    public partial class RandomScalarEditDlg : DevComponents.DotNetBar.Office2007Form,IVariableSettingDlg
    {
        /// <summary>
        /// True while the constructor loads values, so the range handlers do not clamp half-loaded
        /// limits.
        /// </summary>
        bool mIniting;
        /// <summary>
        /// Chooses where Value takes the sigma: numDelta when true, sliderSigma otherwise; set only
        /// by the two visibility handlers.
        /// </summary>
        bool mUseDelta = false;
        VariableMode mMode;
        /// <summary>
        /// Set only by the int DisplayValue; it decides whether Value builds an Int or a Double
        /// set.
        /// </summary>
        bool mIsInt = false;

        public RandomScalarEditDlg(IMetaProperty meta, VariableMode mode, ICustomValue value)
        {
            InitializeComponent();

            IIntProperty intp = meta as IIntProperty;
            IDoubleProperty doublep = meta as IDoubleProperty;

            MetaValueSet mvs = value as MetaValueSet;

            mMode = mode;

            // If meta is neither an int nor a double property, no distributions are added and
            // mIsInt stays false.
            mIniting = true;
            if (intp != null)
            {
                DisplayValue(intp, mvs);
            }
            else if (doublep != null)
            {
                DisplayValue(doublep, mvs);
            }
            mIniting = false;
        }

        /// <summary>
        /// Bounds are assigned before any Value, since NumericUpDown throws when Value falls
        /// outside Minimum..Maximum.
        /// </summary>
        void DisplayValue(IIntProperty ip, MetaValueSet mvs)
        {
            mIsInt = true;
            cmbDistributions.Items.Add(DistributionTypes.DiscreteUniform);
            cmbDistributions.Items.Add(DistributionTypes.Normal);
            numLower.Minimum = ip.LowerBound;
            numLower.Maximum = ip.UpperBound;
            numUpper.Minimum = ip.LowerBound;
            numUpper.Maximum = ip.UpperBound;
            numDelta.Minimum = 0;
            numDelta.Maximum = int.MaxValue;
            chkRandomUnits.Visible = (ip.Units != null && ip.Units.Count > 0);
            if (mvs != null)
            {
                // The int branch unboxes the stored entries directly, so they must be boxed ints
                // and bools of exactly these types.
                DistributionTypes dist = (DistributionTypes)mvs[MetaValueSetKeys.Distribution];
                // Checked is set before SelectedItem because selecting a distribution fires
                // cmbDistributions_SelectedIndexChanged, which reads this box to pick the delta
                // box or the slider.
                chkSigmaAsPct.Checked = (bool)mvs[MetaValueSetKeys.SigmaAsPct];
                cmbDistributions.SelectedItem = dist;
                if (chkRandomUnits.Visible)
                {
                    chkRandomUnits.Checked = (bool)mvs[MetaValueSetKeys.RandomizeUnits];
                }
                numLower.Value = (int)mvs[MetaValueSetKeys.First];
                numUpper.Value = (int)mvs[MetaValueSetKeys.Last];
                numDelta.Value = (int)mvs[MetaValueSetKeys.Sigma];
                // Clamps the stored sigma into the slider's 0..100 range: a stored 250 shows 100
                // on the slider while numDelta keeps 250; a stored 37 shows 37 on both.
                sliderSigma.Value = ((int)numDelta.Value < 0 ? 0 : (int)numDelta.Value > 100 ? 100 : (int)numDelta.Value);
            }
            else
            {
                // With no stored set, defaults to a uniform draw over the property's full range,
                // delta 0 and a 10% slider.
                cmbDistributions.SelectedItem = DistributionTypes.DiscreteUniform;
                numLower.Value = ip.LowerBound;
                numUpper.Value = ip.UpperBound;
                numDelta.Value = 0;
                sliderSigma.Value = 10;
            }
        }

        void DisplayValue(IDoubleProperty dp, MetaValueSet mvs)
        {
            cmbDistributions.Items.Add(DistributionTypes.ContinuousUniform);
            cmbDistributions.Items.Add(DistributionTypes.Normal);
            // Double bounds are converted to decimal for the NumericUpDown controls, again before
            // any Value is set.
            numLower.Minimum = Convert.ToDecimal(dp.LowerBound);
            numLower.Maximum = Convert.ToDecimal(dp.UpperBound);
            numUpper.Minimum = Convert.ToDecimal(dp.LowerBound);
            numUpper.Maximum = Convert.ToDecimal(dp.UpperBound);
            numDelta.Minimum = 0;
            numDelta.Maximum = int.MaxValue;
            chkRandomUnits.Visible = (dp.Units != null && dp.Units.Count > 0);
            if (mvs!=null)
            {
                DistributionTypes dist = (DistributionTypes)mvs[MetaValueSetKeys.Distribution];
                chkSigmaAsPct.Checked = (bool)mvs[MetaValueSetKeys.SigmaAsPct];
                cmbDistributions.SelectedItem = dist;
                if (chkRandomUnits.Visible)
                {
                    chkRandomUnits.Checked = (bool)mvs[MetaValueSetKeys.RandomizeUnits];
                }
                // Convert.ToDecimal accepts any convertible numeric here, unlike the int branch's
                // exact unboxing.
                numLower.Value = Convert.ToDecimal(mvs[MetaValueSetKeys.First]);
                numUpper.Value = Convert.ToDecimal(mvs[MetaValueSetKeys.Last]);
                numDelta.Value = Convert.ToDecimal(mvs[MetaValueSetKeys.Sigma]);
                sliderSigma.Value = ((int)numDelta.Value < 0 ? 0 : (int)numDelta.Value > 100 ? 100 : (int)numDelta.Value);
            }
            else
            {
                cmbDistributions.SelectedItem = DistributionTypes.ContinuousUniform;
                numLower.Value = Convert.ToDecimal(dp.LowerBound);
                numUpper.Value = Convert.ToDecimal(dp.UpperBound);
                numDelta.Value = 0;
                sliderSigma.Value = 10;
            }
        }

        /// <summary>
        /// Only Normal (Gaussian) shows the choice between a fixed delta and a percentage; any other
        /// distribution hides the delta entry and clears mUseDelta.
        /// </summary>
        private void cmbDistributions_SelectedIndexChanged(object sender, EventArgs e)
        {
            DistributionTypes dist = (DistributionTypes)cmbDistributions.SelectedItem;
            if (dist == DistributionTypes.Normal)
            {
                chkSigmaAsPct.Visible = true;
                // The checkbox decides which sigma control is shown and matches mUseDelta to it,
                // as chkSigmaAsPct_CheckedChanged does.
                if (chkSigmaAsPct.Checked)
                {
                    labelDelta.Visible = false;
                    numDelta.Visible = false;
                    sliderSigma.Visible = true;
                    mUseDelta = false;
                }
                else
                {
                    sliderSigma.Visible = false;
                    labelDelta.Visible = true;
                    numDelta.Visible = true;
                    mUseDelta = true;
                }
            }
            else
            {
                chkSigmaAsPct.Visible = false;
                labelDelta.Visible = false;
                numDelta.Visible = false;
                mUseDelta = false;
            }
        }

        /// <summary>
        /// Builds a new MetaValueSet on every read from the current control values.
        /// </summary>
        public ICustomValue Value
        {
            get
            {
                // The percent from the slider and the fixed delta share the Sigma key; the
                // SigmaAsPct flag stored beside it tells which one it is.
                int delta = (mUseDelta ? (int)numDelta.Value : sliderSigma.Value);

                MetaValueSet rv = null;
                if (mIsInt)
                {
                rv = new MetaValueSet(PropertyType.Int);

                    rv[MetaValueSetKeys.Mode] = mMode;
                    rv[MetaValueSetKeys.First] = (int)numLower.Value;
                    rv[MetaValueSetKeys.Last] = (int)numUpper.Value;
                    rv[MetaValueSetKeys.Sigma] = delta;
                    rv[MetaValueSetKeys.SigmaAsPct] = chkSigmaAsPct.Checked;
                    rv[MetaValueSetKeys.RandomizeUnits] = chkRandomUnits.Checked;
                    rv[MetaValueSetKeys.Distribution] = cmbDistributions.SelectedItem;
                }
                else
                {
                    rv = new MetaValueSet(PropertyType.Double);
                    rv[MetaValueSetKeys.Mode] = mMode;
                    // Limits are stored as double for double properties, but Sigma is stored as an
                    // int in both branches.
                    rv[MetaValueSetKeys.First] = (Double)numLower.Value;
                    rv[MetaValueSetKeys.Last] = (Double)numUpper.Value;
                    rv[MetaValueSetKeys.Sigma] = delta;
                    rv[MetaValueSetKeys.SigmaAsPct] = chkSigmaAsPct.Checked;
                    rv[MetaValueSetKeys.RandomizeUnits] = chkRandomUnits.Checked;
                    rv[MetaValueSetKeys.Distribution] = cmbDistributions.SelectedItem;
                }
                
                return rv;
            }
        }

        private void sliderSigma_ValueChanged(object sender, EventArgs e)
        {
            // Keeps the slider caption in step with its value, for example "Sigma: 37%".
            sliderSigma.Text = "Sigma: " + sliderSigma.Value.ToString() + "%";
        }

        private void numLower_ValueChanged(object sender, EventArgs e)
        {
            if (!mIniting)
            {
                // Pulls lower back down to upper: with upper 10, typing 12 leaves lower at 10.
                // Setting Value fires this handler again, but then the test is false.
                if (numLower.Value > numUpper.Value)
                {
                    numLower.Value = numUpper.Value;
                }
            }
        }

        private void numUpper_ValueChanged(object sender, EventArgs e)
        {
            if (!mIniting)
            {
                // Raises upper to lower when it is set below it, so the pair never inverts after
                // loading.
                if (numLower.Value > numUpper.Value)
                {
                    numUpper.Value = numLower.Value;
                }
            }
        }

        private void chkSigmaAsPct_CheckedChanged(object sender, EventArgs e)
        {
            // Swaps the fixed delta entry and the percent slider and sets mUseDelta to match.
            numDelta.Visible = !chkSigmaAsPct.Checked;
            labelDelta.Visible = !chkSigmaAsPct.Checked;
            mUseDelta = !chkSigmaAsPct.Checked;
            sliderSigma.Visible = chkSigmaAsPct.Checked;
        }
    }
}
