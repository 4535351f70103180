using RenvoDor;
using RenvoDor.Model;
using RenvoDor.Properties;
using DranoNo.Platform;
using AnalysisDocView.Editors;
using DranoNo.Analysis.Optimization;
using DranoNo.Analysis.Optimization.PSO;

namespace OptimizationDocView
{
    /// <summary>
    /// Attaches custom property editors to the optimisation templates at startup.
    /// </summary>
    public sealed class Configuration : IAppConfig
    {
        #region IAppConfig Members

        public void Configure(IDranoNoApp application)
        {
            //configure the Analysis templates
            ConfigurePSOVariableBRIXDefaults(application);
            ConfigurePSOTVariableBRIXDefaults(application);
            ConfigurePSOSimpleVariableBRIXDefaults(application);
            ConfigureScorerDefaults(application);
        }

        /// <summary>
        /// A template or property that is not registered is skipped, so configuration never fails
        /// on a missing one.
        /// </summary>
        private void ConfigureScorerDefaults(IDranoNoApp application)
        {
            IBrixTemplate template;


            template = application.BrixManager.GetBrixTemplate(ScoringTemplate.ReferenceTemplateId);
            if (template != null)
            {
                IMetaProperty bind, inst;

                bind = template.GetProperty("Configuration.Bind");
                if (bind != null)
                    bind.CustomEditor = new SubscriptionBindingEditor();
                inst =  template.GetProperty("Configuration.Instance");
                if (inst != null)
                    inst.CustomEditor = new InstancesEditor();
            }
        }

        private void ConfigurePSOVariableBRIXDefaults(IDranoNoApp application)
        {
            IBrixTemplate template;
            IMetaProperty temp;

            template = application.BrixManager.GetBrixTemplate(PSOVariableBrixTemplate.ReferenceTemplateId);
            if (template != null)
            {
                temp = template.GetProperty("Configuration.Bind");
                if (temp != null)
                {
                    temp.CustomEditor = new VariableBindingEditor();
                    // Visibility.Data is set together with each custom editor.
                    temp.Visibility = Visibility.Visible;
                }
                // Only this variable template gets an Instances editor; the other two set Bind,
                // Var and Notes only.
                temp = template.GetProperty("Configuration.Instance");
                if (temp != null)
                {
                    temp.CustomEditor = new InstancesEditor();
                    temp.Visibility = Visibility.Visible;
                }

                temp = template.GetProperty("Configuration.Var");
                if (temp != null)
                {
                    temp.CustomEditor = new VariableSettingsEditor();
                    temp.Visibility = Visibility.Visible;
                }
                temp = template.GetProperty("General.Notes");
                if (temp != null)
                {
                    temp.CustomEditor = new NotesEditor();
                    temp.Visibility = Visibility.Visible;
                }
            }
        }

        private void ConfigurePSOTVariableBRIXDefaults(IDranoNoApp application)
        {
            IBrixTemplate template;
            IMetaProperty temp;

            template = application.BrixManager.GetBrixTemplate(PSOTVariableBrixTemplate.ReferenceTemplateId);
            if (template != null)
            {
                temp = template.GetProperty("Configuration.Bind");
                if (temp != null)
                {
                    temp.CustomEditor = new VariableBindingEditor();
                    temp.Visibility = Visibility.Visible;
                }
                temp = template.GetProperty("Configuration.Var");
                if (temp != null)
                {
                    temp.CustomEditor = new VariableSettingsEditor();
                    temp.Visibility = Visibility.Visible;
                }
                temp = template.GetProperty("General.Notes");
                if (temp != null)
                {
                    temp.CustomEditor = new NotesEditor();
                    temp.Visibility = Visibility.Visible;
                }
            }
        }

        private void ConfigurePSOSimpleVariableBRIXDefaults(IDranoNoApp application)
        {
            IBrixTemplate template;
            IMetaProperty temp;

            template = application.BrixManager.GetBrixTemplate(PSOSimpleVariableBrixTemplate.ReferenceTemplateId);
            if (template != null)
            {
                temp = template.GetProperty("Configuration.Bind");
                if (temp != null)
                {
                    // The simple variable uses a type editor on Bind in place of the binding
                    // editor used by the other two templates.
                    temp.CustomEditor = new VariableTypeEditor();
                    temp.Visibility = Visibility.Visible;
                }
                temp = template.GetProperty("Configuration.Var");
                if (temp != null)
                {
                    temp.CustomEditor = new VariableSettingsEditor();
                    temp.Visibility = Visibility.Visible;
                }
                temp = template.GetProperty("General.Notes");
                if (temp != null)
                {
                    temp.CustomEditor = new NotesEditor();
                    temp.Visibility = Visibility.Visible;
                }
            }
        }
        #endregion
    }
}
