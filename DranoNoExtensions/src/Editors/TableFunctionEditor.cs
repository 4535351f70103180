/*
 * Edits table-function data in a property grid through a modal dialog. It reports a modal style
 * when the context has an instance. When editing, it passes the property and the value's
 * collection to a dialog and returns the dialog's data if the user confirms.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;

using RenvoDor;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;
using DranoNo;
using DevComponents.DotNetBar;




namespace DranoNo.Extensions.Editors
{
	internal class TableFunctionEditor : UITypeEditor
	{
		internal TableFunctionEditor()
		{}
		
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) 
        {
            // Modal editing is offered only when there is an instance to edit; otherwise the base
            // style applies.
            if (context != null && context.Instance != null) 
            {
                return UITypeEditorEditStyle.Modal;
            }
            return base.GetEditStyle(context);
        }


		public override object EditValue(ITypeDescriptorContext context,
		                                 IServiceProvider provider,
		                                 object value)
		{	
		    TableFunctionEditorDlg editDlg = null;
			try
			{
				IWindowsFormsEditorService editorService = DranoNoEditor.GetFormsEditorService(provider);
				TableFunctionProperty pTable = DranoNoEditor.GetProperty(context) as TableFunctionProperty;
				
				TableFunctionDataCollection tableFunction = value as TableFunctionDataCollection;
				// All three inputs must be present; if any is missing, no dialog is shown and the
				// value falls through to the base result.
				if (editorService != null && tableFunction != null && pTable != null)
				{
					editDlg = new TableFunctionEditorDlg(pTable, tableFunction);
					
					if (editDlg.ShowDialog() == DialogResult.OK)
					{
						// The dialog's data replaces the original value, and the finally block
						// still disposes the dialog.
						return editDlg.Data;
					}
				}
			}
			finally
			{
				// This is null when the dialog was never created.
				if (editDlg != null)
				{
					editDlg.Dispose();
				}
			}

			// This is reached on cancel or missing inputs, and the base editor returns the value
			// unchanged.
			return base.EditValue (context, provider, value);
		}
	}
}
