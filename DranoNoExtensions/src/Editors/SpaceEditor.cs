/*
 * Gives a space property a modal editor in a property grid. GetEditStyle asks for Modal only when
 * there is an object being edited. EditValue opens SpaceEditDlg on the current Space and returns
 * its Space on OK.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

using RenvoDor.Properties;
using RenvoDor.Properties.Value;

namespace DranoNo.Extensions.Editors
{
	/// <summary>
	/// Opens the Space Editor on the property's space; OK returns the edited copy.
	/// </summary>
	public class SpaceEditor : UITypeEditor
	{
		public SpaceEditor()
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
			ISpaceProperty meta = DranoNoEditor.GetProperty(context) as ISpaceProperty;
			Space space = value as Space;
			// Without a space property or a Space value, the base editor's result is returned
			// instead.
			if (meta == null || space == null)
				return base.EditValue(context, provider, value);

			using (SpaceEditDlg dlg = new SpaceEditDlg(meta, space))
			{
				if (dlg.ShowDialog() == DialogResult.OK)
					return dlg.Space;
			}
			// On Cancel, the original value goes back unchanged.
			return value;
		}
	}
}
