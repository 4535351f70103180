/*
 * Edits copies of a set of named axis settings. The constructor clones each entry into its own
 * dictionary and lists the names in the axis combo, and Axes returns those copies, so the caller's
 * objects stay as they were. Choosing an axis loads its scale, mode and bounds into the controls.
 * The scale combo, radio buttons and bound boxes then write each change straight into the selected
 * copy. mInitializing is raised while code fills controls so their change handlers do not write
 * those values back.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using ZedGraph;

namespace DranoNo.ChartViewer2
{
    internal partial class EditAxisSettingsDlg : DevComponents.DotNetBar.Office2007Form
    {
        private Dictionary<string, AxisSettings> mAxes;
        /// <summary>
        /// True while code, not the user, sets control values. The scale, radio and bound handlers
        /// all return at once while it is set.
        /// </summary>
        private bool mInitializing;

        internal EditAxisSettingsDlg(IDictionary<string, AxisSettings> axes, bool isDataSeries)
        {
            InitializeComponent();

            mInitializing = true;
            mAxes = new Dictionary<string, AxisSettings>();
            foreach (var kvp in axes)
            {
                AxisSettings settings = new AxisSettings(kvp.Value);
                mAxes.Add(kvp.Key, settings);
                this.cmbAxes.Items.Add(kvp.Key);
            }

            this.cmbScale.Items.Add(AxisType.Linear.ToString());
            this.cmbScale.Items.Add(AxisType.Log.ToString());
            
            // NumericUpDown defaults to a 0 to 100 range, and setting Value outside its range
            // throws. The range is widened here before any bounds are loaded.
            this.numMax.Maximum = decimal.MaxValue;
            this.numMax.Minimum = decimal.MinValue;
            
            this.numMin.Maximum = decimal.MaxValue;
            this.numMin.Minimum = decimal.MinValue;
            
            // Cleared before the first axis is selected so that its load runs normally. With no
            // axes the index stays -1 and nothing is loaded.
            mInitializing = false;
            this.cmbAxes.SelectedIndex = mAxes.Count > 0 ? 0 : -1;
        }

        internal IDictionary<string, AxisSettings> Axes
        {
            get
            {
                return mAxes;
            }
        }
        /// <summary>
        /// Finds the copy whose key equals the axis combo's selected text, or null when nothing is
        /// selected.
        /// </summary>
        private AxisSettings ActiveAxis
        {
            get
            {
                AxisSettings active = null;
                if (this.cmbAxes.SelectedItem != null)
                    this.mAxes.TryGetValue(this.cmbAxes.SelectedItem.ToString(), out active);
                return active;
            }
        }

        private void DisplayAxisInfo(object sender, System.EventArgs e)
        {
            AxisSettings active = ActiveAxis;
            if (active != null)
            {
                mInitializing = true;
                // Scale holds AxisType's integer value, so casting it back and taking the name
                // selects the matching combo entry.
                this.cmbScale.SelectedItem = ((AxisType)active.Scale).ToString();
                // In auto mode the bounds are not loaded, so the disabled boxes keep the previous
                // axis's values. Switching to Specify Scale then stores those values as this
                // axis's bounds.
                if (active.AutoScale)
                {
                    this.radioAutoScale.Checked = true;
                    this.numMax.Enabled = false;
                    this.numMin.Enabled = false;
                }
                else
                {
                    this.radioUserScale.Checked = true;
                    this.numMax.Enabled = true;
                    this.numMin.Enabled = true;
                    this.numMax.Value = (decimal)active.Max;
                    this.numMin.Value = (decimal)active.Min;
                }
                mInitializing = false;
            }
        }

        private void OnSetScale(object sender, System.EventArgs e)
        {
            if (!mInitializing && this.cmbScale.SelectedItem != null)
            {
                AxisSettings active = ActiveAxis;
                if (active != null)
                {
                    // Parses the combo text back to AxisType, ignoring case, and stores its
                    // integer value.
                    active.Scale = (int) System.Enum.Parse(typeof(AxisType), this.cmbScale.SelectedItem.ToString(), true);
                }
            }
        }

        /// <summary>
        /// Both radio buttons share this handler, so one switch fires it twice. Because both calls
        /// read radioAutoScale.Checked, they reach the same result.
        /// </summary>
        private void OnSetAutoScale(object sender, System.EventArgs e)
        {
            if (!mInitializing)
            {
                AxisSettings active = ActiveAxis;
                if (active != null)
                {
                    if (this.radioAutoScale.Checked)
                    {
                        active.AutoScale = true;
                        numMin.Enabled = false;
                        numMax.Enabled = false;
                    }
                    else
                    {
                        active.AutoScale = false;
                        active.Min = (float) numMin.Value;
                        active.Max = (float) numMax.Value;
                        // Keeps Min below Max by pulling Min down to Max - 1. For example, lower
                        // 10 and upper 5 becomes lower 4. The box is updated with the flag set so
                        // OnMinMaxChanged does not run again.
                        if (active.Min >= active.Max)
                        {
                            mInitializing = true;
                            active.Min = active.Max -1;
                            numMin.Value = (decimal) active.Min;
                            mInitializing = false;
                        }
                        numMin.Enabled = true;
                        numMax.Enabled = true;
                    }
                }
            }
        }

        private void OnMinMaxChanged(object sender, System.EventArgs e)
        {
            if (!mInitializing)
            {
                AxisSettings active = ActiveAxis;
                if (active != null)
                {
                    // Any bound edit puts the axis into manual scaling.
                    active.AutoScale = false;
                    active.Max = (float) numMax.Value;
                    active.Min = (float) numMin.Value;
                    // The same rule applies here. With upper 3 and lower 3, the lower bound
                    // becomes 2.
                    if (active.Min >= active.Max)
                    {
                        mInitializing = true;
                        active.Min = active.Max - 1;
                        numMin.Value = (decimal) active.Min;
                        mInitializing = false;
                    }
                }
            }
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
        }
    }
}
