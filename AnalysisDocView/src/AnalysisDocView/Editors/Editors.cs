using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;

using DranoNo.Analysis;
using DranoNo.Analysis.Value;
using DranoNo.Documents;
using DranoNo.Extensions;
using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;

namespace AnalysisDocView.Editors
{
	/// <summary>
	/// An editor that opens a dialog for the property of a brix in the grid.
	/// </summary>
	public abstract class ModalEditor : DranoNoEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return context != null && context.Instance != null ? UITypeEditorEditStyle.Modal : base.GetEditStyle(context);
		}
	}

	/// <summary>
	/// Opens the variable's settings dialog for its bound property: limits, distribution and spread
	/// of a number (<see cref="RandomScalarEditDlg"/>), or of the times and values of a series
	/// (<see cref="RandomValueSeriesDlg"/>), in the variable's generation method.
	/// </summary>
	public class VariableSettingsEditor : ModalEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			VariableBrix vb = GetOwner(context) as VariableBrix;
			DranoNo.Platform.IDranoNoApp app = GetApplication(context);
			if (vb == null || app == null)
				return base.EditValue(context, provider, value);
			ITemplate template = vb.GetBoundTemplate(app.BrixManager);
			IMetaProperty meta = template != null ? template.GetProperty(vb.BoundProperty) : null;
			IVariableSettingDlg dlg = null;
			switch (vb.BoundPropertyType)
			{
				case PropertyType.Int:
				case PropertyType.Double:
					dlg = new RandomScalarEditDlg(meta, vb.ActiveVariableMode, value as ICustomValue);
					break;
				case PropertyType.TimeSeries:
				case PropertyType.CalendarSeries:
					dlg = new RandomValueSeriesDlg(meta, value as ICustomValue);
					break;
			}
			if (dlg == null)
				return base.EditValue(context, provider, value);
			try
			{
				return dlg.ShowDialog() == DialogResult.OK ? dlg.Value : value;
			}
			finally
			{
				((Form)dlg).Dispose();
			}
		}
	}

	/// <summary>
	/// Picks the instances of the bound template in the reference model that a variable changes or
	/// a subscription records.
	/// </summary>
	public class InstancesEditor : ModalEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IPropertyOwner owner = GetOwner(context);
			IAnalysisDocument doc = GetHost(context) as IAnalysisDocument;
			IBrixDocument model = doc != null ? doc.ReferenceDocument as IBrixDocument : null;
			Guid templateId = owner is IVariableBrix ? ((IVariableBrix)owner).BoundTemplateId
				: owner is ISubscriptionBrix ? ((ISubscriptionBrix)owner).BoundTemplateId : Guid.Empty;
			if (model == null || templateId == Guid.Empty)
				return base.EditValue(context, provider, value);
			ReferenceBrixDataCollection current = value as ReferenceBrixDataCollection;
			using (ChoiceDlg dlg = new ChoiceDlg("Bound Instances", null, g => model.GetBrixFromTemplate(templateId).Cast<object>(),
				o => current != null && current.Contains(((IBrix)o).Id), true))
			{
				if (dlg.ShowDialog() != DialogResult.OK)
					return value;
				ReferenceBrixDataCollection ids = new ReferenceBrixDataCollection();
				foreach (IBrix b in dlg.CheckedItems)
					ids.Add(b.Id);
				return ids;
			}
		}
	}

	/// <summary>
	/// Binds a subscription to a publication of a template of the reference model.
	/// </summary>
	public class SubscriptionBindingEditor : ModalEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IAnalysisDocument doc = GetHost(context) as IAnalysisDocument;
			if (doc == null)
				return base.EditValue(context, provider, value);
			BoundResultInfo current = value as BoundResultInfo;
			using (ChoiceDlg dlg = new ChoiceDlg("Subscription Binding", ChoiceDlg.ModelTemplates(doc).Cast<object>(),
				t => t == null ? new object[0] : ((ITemplate)t).Publications.Cast<object>(),
				o => current != null && (o is ITemplate ? ((ITemplate)o).Id == current.TemplateId : ((IPublication)o).Id == current.BoundPublicationId), false))
			{
				if (dlg.ShowDialog() != DialogResult.OK || dlg.Item == null)
					return value;
				return new BoundResultInfo((ITemplate)dlg.Group, ((IPublication)dlg.Item).Id);
			}
		}
	}

	/// <summary>
	/// Sets the property type of a variable bound to no model property (a simple variable), from the
	/// types the analysis document supports.
	/// </summary>
	public class VariableTypeEditor : ModalEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IAnalysisDocument doc = GetHost(context) as IAnalysisDocument;
			if (doc == null)
				return base.EditValue(context, provider, value);
			BoundPropertyInfo current = value as BoundPropertyInfo;
			using (ChoiceDlg dlg = new ChoiceDlg("Variable Type", null, g => doc.SupportedVariableProperties.Cast<object>(),
				o => current != null && (PropertyType)o == current.PropertyType, false))
			{
				if (dlg.ShowDialog() != DialogResult.OK || dlg.Item == null)
					return value;
				BoundPropertyInfo info = new BoundPropertyInfo();
				info.SetInfo((PropertyType)dlg.Item);
				return info;
			}
		}
	}

	/// <summary>
	/// Edits a variable's notes as multi-line text.
	/// </summary>
	public class NotesEditor : ModalEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			CDataValue notes = value as CDataValue;
			using (Form dlg = new Form { Text = "Notes", ClientSize = new System.Drawing.Size(360, 240), StartPosition = FormStartPosition.CenterParent, ShowInTaskbar = false, MinimizeBox = false, MaximizeBox = false })
			{
				TextBox text = new TextBox { Multiline = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical, AcceptsReturn = true, Text = notes != null ? notes.Data : Convert.ToString(value) };
				dlg.Controls.Add(text);
				dlg.Controls.Add(ChoiceDlg.OkCancelBar(dlg, false));
				return dlg.ShowDialog() == DialogResult.OK ? new CDataValue(text.Text) : value;
			}
		}
	}
}
