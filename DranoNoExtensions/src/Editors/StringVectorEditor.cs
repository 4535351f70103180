using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

using RenvoDor.Properties;
using RenvoDor.Properties.Value;

namespace DranoNo.Extensions.Editors
{
	/// <summary>
	/// Edits a list of strings: Add asks for a new entry, Remove and Up/Down act on the selected
	/// ones, a double click edits an entry. The property's MaxLength (when above 0) caps the
	/// count. The result is a new StringDataCollection.
	/// </summary>
	public class StringVectorEditor : UITypeEditor
	{
		public StringVectorEditor()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
				return UITypeEditorEditStyle.Modal;
			return base.GetEditStyle(context);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IMetaProperty meta = DranoNoEditor.GetProperty(context);
			IStringVectorProperty svMeta = meta as IStringVectorProperty;
			using (ListEditDlg dlg = new ListEditDlg(meta != null ? meta.DisplayName : "Values", value as StringDataCollection,
				svMeta != null ? svMeta.MaxLength : 0))
			{
				dlg.AllowTextEdit = true;
				dlg.AddRequested += delegate { dlg.AddItem(String.Empty); dlg.EditSelected(); };
				if (dlg.ShowDialog() == DialogResult.OK)
					return dlg.Items;
			}
			return value;
		}
	}
}
