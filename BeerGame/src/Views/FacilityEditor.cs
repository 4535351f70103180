/*
 * Lets the user tick, in a modal dialog, brix of the reference model whose templates the edited
 * property names, and returns their ids as a new collection. GetEditStyle offers the dialog only
 * when the grid has an instance. EditValue builds a checked list, pre-ticked from the current
 * value, in which a Facility wrapper carries each brix and shows its name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

using DranoNo.Analysis;
using DranoNo.Documents;
using DranoNo.Extensions;
using RenvoDor.Model;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;

namespace BeerGame.Views
{
    /// <summary>
    /// Picks the facilities of the optimised model that the BeerGame evaluator scores: the brix of the
    /// property's templates (warehouses and customers) in the analysis document's reference model.
    /// </summary>
    public class FacilityEditor : DranoNoEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return context != null && context.Instance != null ? UITypeEditorEditStyle.Modal : base.GetEditStyle(context);
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IReferenceBrixVectorProperty prop = GetProperty(context) as IReferenceBrixVectorProperty;
            IAnalysisDocument doc = GetHost(context) as IAnalysisDocument;
            IBrixDocument model = doc != null ? doc.ReferenceDocument as IBrixDocument : null;
            // Without a reference-brix vector property or an open reference model there is nothing
            // to list, so the base editor handles the value.
            if (prop == null || model == null)
                return base.EditValue(context, provider, value);
            ReferenceBrixDataCollection current = value as ReferenceBrixDataCollection;
            using (Form dlg = new Form())
            {
                CheckedListBox list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
                // A brix starts ticked only when the current collection holds its id; a null or
                // other-typed value leaves every box unticked.
                foreach (IBrix brix in model.GetBrixFromTemplates(prop.ReferenceBrixIds))
                    list.Items.Add(new Facility(brix), current != null && current.Contains(brix.Id));
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                dlg.Text = prop.DisplayName;
                dlg.Controls.Add(list);
                dlg.Controls.Add(ok);
                dlg.AcceptButton = ok;
                // Closing the dialog any way but OK keeps the old value unchanged.
                if (dlg.ShowDialog() != DialogResult.OK)
                    return value;
                // A fresh collection holds exactly the ticked brix in list order; ticking none
                // gives an empty collection rather than the old value.
                ReferenceBrixDataCollection ids = new ReferenceBrixDataCollection();
                foreach (Facility f in list.CheckedItems)
                    ids.Add(f.Brix.Id);
                return ids;
            }
        }

        /// <summary>A facility in the list, shown by its name.</summary>
        private sealed class Facility
        {
            public readonly IBrix Brix;
            public Facility(IBrix brix) { Brix = brix; }
            public override string ToString() { return Brix.Name; }
        }
    }
}
