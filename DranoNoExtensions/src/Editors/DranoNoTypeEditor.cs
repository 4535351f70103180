/*
 * Looks up the custom editor again on every call, from the property the descriptor context belongs
 * to, and forwards the call to it. With no context, no property or no custom editor, the base
 * UITypeEditor behaviour is used instead, which offers no editing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

using RenvoDor.Properties;

namespace DranoNo.Extensions.Editors
{
	/// <summary>
	/// Stands for the custom editor that a property's template names (IMetaProperty.CustomEditor,
	/// created from its editor class): every call is passed on to that editor.
	/// </summary>
	public class DranoNoTypeEditor : UITypeEditor
	{
		public DranoNoTypeEditor()
		{
		}

		/// <summary>
		/// A null context is never passed to DranoNoEditor.GetProperty, so it yields null here.
		/// </summary>
		private static UITypeEditor GetCustomEditor(ITypeDescriptorContext context)
		{
			IMetaProperty meta = context != null ? DranoNoEditor.GetProperty(context) : null;
			return meta != null ? meta.CustomEditor : null;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			UITypeEditor editor = GetCustomEditor(context);
			return editor != null ? editor.GetEditStyle(context) : base.GetEditStyle(context);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			UITypeEditor editor = GetCustomEditor(context);
			return editor != null ? editor.EditValue(context, provider, value) : base.EditValue(context, provider, value);
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			UITypeEditor editor = GetCustomEditor(context);
			return editor != null ? editor.GetPaintValueSupported(context) : base.GetPaintValueSupported(context);
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			UITypeEditor editor = GetCustomEditor(e.Context);
			if (editor != null)
				editor.PaintValue(e);
			else
				base.PaintValue(e);
		}

		/// <summary>
		/// This is fixed for every property, whatever the custom editor reports.
		/// </summary>
		public override bool IsDropDownResizable
		{
			get { return false; }
		}
	}
}
