using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using DranoNo;
using DranoNo.CoreEditors;
using DranoNo.Documents;
using DranoNo.Extensions.Editors;
using RenvoDor.Model;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;
using SmartPropertyGrid.Editors;
using SmartPropertyGrid.BrixData;

namespace DranoNo.Extensions.Editors
{
    #region ReferenceBrixVectorEditor

    /// <summary>A type editor for reference Brix vectors.</summary>
    internal class ReferenceBrixVectorEditor : UITypeEditor
    {
        /// <summary>Initializes a new instance of the <see cref="ReferenceBrixVectorEditor"/> class.</summary>
        internal ReferenceBrixVectorEditor() : base()
        {
        }

        /// <summary>Gets the edit style for the specified editing context.</summary>
        /// <param name="context">The context the grid can use to gather additional information about the context in which it is being invoked. If the grid is located on a Windows Forms design surface, the parameter can also provide access to the design environment.</param>
        /// <returns>One of the <see cref="T:System.Drawing.Design.UITypeEditorEditStyle" /> enumeration values. The default return value is <see cref="F:System.Drawing.Design.UITypeEditorEditStyle.Modal"/>.</returns>
        /// <remarks>The <see cref="F:System.Drawing.Design.UITypeEditorEditStyle.Modal"/> edit style indicates that the editing is implemented in a modal manner, and the <see cref="M:System.Drawing.Design.UITypeEditor.EditValue(System.ComponentModel.ITypeDescriptorContext,System.IServiceProvider,System.Object)"/> method displays a modal dialog box.</remarks>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal is returned only when there is an instance to edit. Otherwise the base style
            // applies, which shows no edit button.
            if (context != null && context.Instance != null)
                return UITypeEditorEditStyle.Modal;
            return base.GetEditStyle (context);
        }

        /// <summary>Edits the specified object value using the editor style indicated by <see cref="P:ReferenceBrixVectorEditor.GetEditStyle(System.ComponentModel.ITypeDescriptorContext)" />.</summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that can be used to gain additional context information.</param>
        /// <param name="provider">A service provider object through which editing services may be obtained.</param>
        /// <param name="value">An instance of the value being edited.</param>
        /// <returns>The new value of the object. If the value of the object has not changed, this method returns the same object that it is passed.</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            RefBrixVectorEditDlg dlg1 = null;
            RefBrixDoubleMatrixEditDlg dlg2 = null;

            try
            {
                IReferenceBrixVectorProperty prop = DranoNoEditor.GetProperty(context) as IReferenceBrixVectorProperty;
                ReferenceBrixDataCollection data = value as ReferenceBrixDataCollection;
                IBrixDocument document = DranoNoEditor.GetHost(context) as IBrixDocument;
                // This dereferences context, so a null context throws here, before any dialog
                // opens. The base style check allows a null context, but editing does not.
                _ = context.Instance;

                if (prop != null)
                {
                    // Blocks are resolved from the document's templates by the property's
                    // reference ids. A missing document yields null here, and no dialog is shown.
                    IList<IBrix> templateBrix = document?.GetBrixFromTemplates(prop.ReferenceBrixIds);
                    if (templateBrix != null)
                    {
                        dlg1 = new RefBrixVectorEditDlg(prop, templateBrix, data);
                        // Only OK commits. The dialog's edited list is returned in place of the
                        // original value, so the grid sees a new value.
                        if (dlg1.ShowDialog() == DialogResult.OK)
                            return dlg1.ReferenceBrix;
                    }
                }
                // The base UITypeEditor returns the passed value unchanged. The property therefore
                // keeps its old list when the property is not a reference vector, the host is not
                // a Brix document, no template list comes back, or the dialog is cancelled.
                return base.EditValue(context, provider, value);
            }
            finally
            {
                // The dialog is disposed on every path, including return from inside the try and
                // exceptions thrown by the dialog.
                if (dlg1 != null)
                    dlg1.Dispose();
                else if (dlg2 != null)
                    dlg2.Dispose();
            }
        }
    }
    #endregion
}
