using System;
using System.Collections.Generic;
using System.Linq;

using DranoNo.Analysis;
using DranoNo.Analysis.Value;
using DranoNoDocView;
using RenvoDor.Platform;
using RenvoDor.Properties;

namespace AnalysisDocView.Editors
{
	/// <summary>
	/// Binds a variable to a property: a template of the reference model's brix and connections,
	/// then one of its properties of a type the analysis document supports.
	/// </summary>
	internal sealed class VariableBindEditDlg : ChoiceDlg
	{
		internal VariableBindEditDlg(IDranoNoAppUI app, DranoNoAnalysisDoc doc, BoundPropertyInfo current)
			: base("Variable Binding", ModelTemplates(doc).Cast<object>(),
				t => t == null ? new object[0] : ((ITemplate)t).Properties.Where(p => doc.SupportedVariableProperties.Contains(p.Type)).Cast<object>(),
				o => current != null && (o is ITemplate ? ((ITemplate)o).Id == current.TemplateId : ((IMetaProperty)o).Key == current.PropertyKey),
				false)
		{
		}

		/// <summary>The chosen binding; the template alone when no property is chosen.</summary>
		internal BoundPropertyInfo PropertyInfo
		{
			get
			{
				BoundPropertyInfo info = new BoundPropertyInfo();
				info.SetInfo(Group as ITemplate, Item as IMetaProperty);
				return info;
			}
		}
	}
}
