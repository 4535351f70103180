/*
 * Property-grid editor that opens a modal dialog chosen by the edited property's type: date-time
 * vectors, calendar series, or otherwise a numeric series dialog. On OK the dialog's result
 * replaces the value. On cancel, or when the service, property or value is missing, the value
 * passes through base.EditValue unchanged.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.Win32;
using DranoNo;

using DranoNo.Documents;
using RenvoDor;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;
using DranoNo.GIDE;
using FarPoint.Win.Spread;
using FarPoint.Win;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;

namespace DranoNo.Extensions.Editors
{
	internal class VectorMatrixEditor : UITypeEditor
	{
		internal VectorMatrixEditor()
		{

		}
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Modal, shown as an ellipsis button, only when a live instance is being edited;
			// otherwise the base style, None, offers no custom editor.
			if(context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.Modal;
			}
			return base.GetEditStyle (context);
		}
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			NumericSeriesDlg vec = null;
			DateTimeVectorEditDlg dtvec = null;
			CalendarSeriesEditDlg calvec = null;
			try
			{
				IWindowsFormsEditorService svc = DranoNoEditor.GetFormsEditorService(provider);
				IMetaProperty prop = DranoNoEditor.GetProperty(context);
				IDocument doc = DranoNoEditor.GetHost(context) as IDocument;
				if(svc != null && value != null && prop != null)
				{
					if(prop.Type == PropertyType.DateTimeVector)
					{
						dtvec = new DateTimeVectorEditDlg(prop as IDateTimeVectorProperty, value as DateTimeDataCollection);
						if(dtvec.ShowDialog() == DialogResult.OK)
						{
							return dtvec.Values;
						}
						else
							dtvec.Dispose();
					}
					else if (prop.Type == PropertyType.CalendarSeries)
					{
						calvec = new CalendarSeriesEditDlg(prop as ICalendarSeriesProperty, value as CalendarSeriesDataCollection);
						if (calvec.ShowDialog() == DialogResult.OK)
						{
							return calvec.Values;
						}
					}
					else
					{
						// Every other property type, not just numeric ones, lands in this dialog,
						// which also gets the document and the application's base path.
						vec = new NumericSeriesDlg(doc, prop, value, DranoNoEditor.GetApplication(context).BasePath);
						if(vec.ShowDialog() == DialogResult.OK)
						{
							return vec.Data;
						}
					}
				}
				return base.EditValue (context, provider, value);
			}
			finally
			{
				// The branches are exclusive, so at most one dialog variable is set; this disposes
				// it even after a return has already read its result.
				if(vec != null) vec.Dispose();
				else if(dtvec != null) dtvec.Dispose();
				else if (calvec != null) calvec.Dispose();
			}
		}
	}
}
