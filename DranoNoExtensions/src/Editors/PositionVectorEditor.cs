/*
 * Gives a position vector property a modal editor in a property grid. GetEditStyle asks for Modal
 * only when the context names an object being edited. EditValue then opens PositionVectorEditDlg
 * on the current collection and returns its Positions on OK.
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
	/// Opens the Position Vector Editor on the property's positions; OK returns the edited list.
	/// </summary>
	public class PositionVectorEditor : UITypeEditor
	{
		public PositionVectorEditor()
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
			IPositionVectorProperty meta = DranoNoEditor.GetProperty(context) as IPositionVectorProperty;
			PositionDataCollection positions = value as PositionDataCollection;
			// Without a position vector property or a PositionDataCollection value, the base
			// editor's result is returned instead.
			if (meta == null || positions == null)
				return base.EditValue(context, provider, value);

			using (PositionVectorEditDlg dlg = new PositionVectorEditDlg(meta, positions))
			{
				if (dlg.ShowDialog() == DialogResult.OK)
					return dlg.Positions;
			}
			// Cancel hands back the value it was given, unchanged.
			return value;
		}
	}
}
