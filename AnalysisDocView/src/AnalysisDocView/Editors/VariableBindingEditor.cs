using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

using DranoNo;
using DranoNo.Analysis;
using DranoNo.Analysis.Value;
using DranoNo.Extensions;
using DranoNoDocView;

namespace AnalysisDocView.Editors {
	/// <summary>
	/// This is the type-specific editor that manages binding <see cref="VariableBrix"/> objects to variables of 
	/// <see cref="RenvoDor"/> objects in a <see cref="DranoNoAnalysisDoc"/>.
	/// </summary>
	public class VariableBindingEditor : DranoNoEditor {

		public VariableBindingEditor() {
		}

    /// <summary>
    /// Modal editing is offered only when there is an instance to edit; otherwise the base style
    /// applies.
    /// </summary>
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
      if (context != null && context.Instance != null) {
        return UITypeEditorEditStyle.Modal;

      }

      return base.GetEditStyle(context);
    }

		/// <summary>
		/// Displays a dialog in which the user can bind a <see cref="RenvoDor"/> variable to a variable of a <see cref="RenvoDor"/> object in a Monte Carlo, Optimize or Fit instance.
		/// The owner of the variable binding (<see cref="DranoNoEditor.GetOwner(ITypeDescriptorContext)"/>) should be a <see cref="VariableBrix"/> object and
		/// the object to which it is being bound (<see cref="DranoNoEditor.GetHost(ITypeDescriptorContext)"/>) should be the <see cref="DranoNoAnalysisDoc"/> that contains
		/// the Monte Carlo, Optimize or Fit instance.
		/// </summary>
		/// <param name="context">The owner and target of the edit (as described above).</param>
		/// <param name="provider">The service that brokers this edit.</param>
		/// <param name="value">The <see cref="BoundPropertyInfo"/> to edit.</param>
		/// <returns>Returns a <see cref="BoundPropertyInfo"/> that maintains the binding of the variable to a <see cref="RenvoDor"/> variable.</returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
			VariableBindEditDlg dlg = null;
			try {
				IDranoNoAppUI iAppUI = GetApplication(context) as IDranoNoAppUI;
				DranoNoAnalysisDoc vbi = GetHost(context) as DranoNoAnalysisDoc;
				BoundPropertyInfo vbPropInfo = value as BoundPropertyInfo;
				VariableBrix vb = GetOwner(context) as VariableBrix;
				// The dialog opens only when the application, host document and bound property
				// info are all present; a missing owner alone does not prevent it.
				if (iAppUI != null && vbi != null && vbPropInfo != null) {
					var propType = vb != null ? vb.BoundPropertyType : RenvoDor.Properties.PropertyType.None;
					dlg = new VariableBindEditDlg(iAppUI, vbi, vbPropInfo);
					if (dlg.ShowDialog() == DialogResult.OK) {
						return dlg.PropertyInfo;
					}
				}
			}
			catch { }
			finally {
				// Disposed in finally so the dialog is released whether it returned OK, was
				// cancelled or threw.
				if (dlg != null) dlg.Dispose();
			}
			// Reached when the dialog is cancelled, a prerequisite is missing or an exception was
			// swallowed, so the base editor decides the returned value.
			return base.EditValue(context, provider, value);
		}
	}
}
