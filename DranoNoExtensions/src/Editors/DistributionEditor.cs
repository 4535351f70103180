/*
 * Edits a Distribution property in a modal dialog that holds a type list and up to three numeric
 * parameter fields. EditValue picks the starting distribution and opens the nested dialog; the
 * dialog builds a new Distribution from the chosen type and fields only when OK is pressed.
 * ShowType relabels and bounds the fields whenever the type changes, using the static Labels and
 * Bounds tables of DistributionProperty.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

using RenvoDor.Properties;
using RenvoDor.Properties.Value;

namespace DranoNo.Extensions.Editors
{
	/// <summary>
	/// Edits a random variable (Distribution): the type is chosen among the property's
	/// supported types and each parameter the type uses (DistributionProperty.Labels) gets a
	/// field bounded as DistributionProperty.Bounds gives. The result is a new Distribution.
	/// </summary>
	public class DistributionEditor : UITypeEditor
	{
		public DistributionEditor()
		{
		}

		/// <summary>
		/// The dialog opens only when an actual object is being edited; otherwise the base editor's
		/// style applies.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
				return UITypeEditorEditStyle.Modal;
			return base.GetEditStyle(context);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// The starting value is the current value, else the property's default, else a new
			// Distribution, so the dialog always gets a non-null distribution.
			IDistributionProperty meta = DranoNoEditor.GetProperty(context) as IDistributionProperty;
			Distribution dist = value as Distribution;
			if (dist == null && meta != null)
				dist = meta.Default as Distribution;
			if (dist == null)
				dist = new Distribution();

			using (DistributionDlg dlg = new DistributionDlg(meta, dist))
			{
				if (dlg.ShowDialog() == DialogResult.OK)
					return dlg.Distribution;
			}
			// On Cancel the untouched original value is returned, so the property stays unchanged.
			return value;
		}

		private sealed class DistributionDlg : Form
		{
			public DistributionDlg(IDistributionProperty meta, Distribution dist)
			{
				mMeta = meta;
				Text = meta != null ? meta.DisplayName : "Distribution";
				FormBorderStyle = FormBorderStyle.FixedDialog;
				StartPosition = FormStartPosition.CenterParent;
				ShowInTaskbar = false;
				MinimizeBox = false;
				MaximizeBox = false;
				ClientSize = new Size(300, 170);

				Controls.Add(new Label { Text = "Type:", Location = new System.Drawing.Point(10, 14), AutoSize = true });
				cmbType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(110, 10), Width = 180 };
				Controls.Add(cmbType);
				// Three rows are always built; ShowType hides the ones the selected type does not
				// use.
				for (int i = 0; i < 3; ++i)
				{
					mLabels[i] = new Label { Location = new System.Drawing.Point(10, 48 + i * 30), AutoSize = true };
					mValues[i] = new NumericUpDown { Location = new System.Drawing.Point(110, 44 + i * 30), Width = 180, DecimalPlaces = 4 };
					Controls.Add(mLabels[i]);
					Controls.Add(mValues[i]);
				}
				Button btnOK = new Button { Text = global::DranoNo.Extensions.Resources.strOK ?? "&OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(130, 138) };
				Button btnCancel = new Button { Text = global::DranoNo.Extensions.Resources.strCancel ?? "&Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(215, 138) };
				Controls.Add(btnOK);
				Controls.Add(btnCancel);
				AcceptButton = btnOK;
				CancelButton = btnCancel;

				foreach (DistributionTypes type in Enum.GetValues(typeof(DistributionTypes)))
				{
					// The current type is always listed, so the SelectedItem assignment below
					// finds it even if the property no longer supports it. Supported types are
					// tested as bit flags. Without property metadata, every type except None is
					// listed.
					if (type == dist.DistributionType || (meta != null && (meta.SupportedTypes & type) != 0) ||
						(meta == null && type != DistributionTypes.None))
						cmbType.Items.Add(type);
				}
				cmbType.SelectedItem = dist.DistributionType;
				ShowType(dist.DistributionType, new double[] { dist.Alpha, dist.Beta, dist.Gamma });
				// The handler is attached only after the first ShowType, so opening the dialog
				// keeps the distribution's own parameters. Later type changes load that type's
				// defaults, or zeros when none are known.
				cmbType.SelectedIndexChanged += delegate
				{
					DistributionTypes type = (DistributionTypes)cmbType.SelectedItem;
					Triplet<double, double, double> def = mMeta != null ? mMeta.GetDefaultValues(type) : null;
					ShowType(type, def != null ? new double[] { def.First, def.Second, def.Third } : new double[3]);
				};
			}

			public Distribution Distribution
			{
				get
				{
					// With nothing selected, SelectedItem is not a DistributionTypes, and None is
					// used.
					DistributionTypes type = cmbType.SelectedItem is DistributionTypes ? (DistributionTypes)cmbType.SelectedItem : DistributionTypes.None;
					return new Distribution(type, (double)mValues[0].Value, (double)mValues[1].Value, (double)mValues[2].Value);
				}
			}

			private void ShowType(DistributionTypes type, double[] values)
			{
				// The type's position in the enum's value order is the row index into Labels and
				// Bounds.
				int row = Array.IndexOf(Enum.GetValues(typeof(DistributionTypes)), type);
				string[] labels = (row >= 0 && row < DistributionProperty.Labels.Length) ? DistributionProperty.Labels[row] : new string[0];
				for (int i = 0; i < 3; ++i)
				{
					bool used = i < labels.Length;
					mLabels[i].Visible = used;
					mValues[i].Visible = used;
					// Each Bounds row holds three numbers per parameter; entries i*3 and i*3+1 are
					// the lower and upper limit, narrowed into ±1e12.
					double lower = -1e12, upper = 1e12;
					if (used && row < DistributionProperty.Bounds.Length)
					{
						lower = Math.Max(lower, DistributionProperty.Bounds[row][i * 3]);
						upper = Math.Min(upper, DistributionProperty.Bounds[row][i * 3 + 1]);
					}
					mValues[i].Minimum = (decimal)lower;
					mValues[i].Maximum = (decimal)upper;
					// The value is clamped first because NumericUpDown rejects a value outside
					// Minimum and Maximum. For example, with bounds 0 and 1e12, -3 becomes 0.
					mValues[i].Value = (decimal)Math.Max(lower, Math.Min(upper, used ? values[i] : 0.0));
					if (used)
						mLabels[i].Text = labels[i] + ":";
				}
			}

			private readonly IDistributionProperty mMeta;
			private readonly ComboBox cmbType;
			private readonly Label[] mLabels = new Label[3];
			private readonly NumericUpDown[] mValues = new NumericUpDown[3];
		}
	}
}
