/*
 * Property-grid editor that opens RefBrixDoubleMatrixEditDlg modally for a reference-brix matrix
 * property and returns the dialog's values when the user confirms.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

using RenvoDor.Model;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;

namespace DranoNo.Extensions.Editors
{
	class RefBrixDoubleMatrixEditor : UITypeEditor
	{
		internal RefBrixDoubleMatrixEditor()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// A modal button is offered only when the grid supplies an instance; otherwise the
			// base style applies.
			if (context != null && context.Instance != null)
				return UITypeEditorEditStyle.Modal;
			return base.GetEditStyle(context);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			RefBrixVectorEditDlg imlist = null;
			RefBrixDoubleMatrixEditDlg dlg = null;
			try
			{
				IRefBrixDoubleMatrixProperty meta = DranoNoEditor.GetProperty(context) as IRefBrixDoubleMatrixProperty;
				DranoNo.Documents.IBrixDocument doc = DranoNoEditor.GetHost(context) as DranoNo.Documents.IBrixDocument;
				IBrix owner = context.Instance as IBrix;

				if (meta != null)
				{
					dlg = new RefBrixDoubleMatrixEditDlg(meta, doc, value as RefBrixDoubleDataCollection);
					// On Cancel, or when the property is not a matrix property, the base EditValue
					// runs and the value stays unchanged.
					if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						return dlg.Values;
					}
				}

				return base.EditValue(context, provider, value);
			}
			finally
			{
				if (imlist != null)
					imlist.Dispose();
				else if (dlg != null)
					dlg.Dispose();
			}
		}
	}
}
