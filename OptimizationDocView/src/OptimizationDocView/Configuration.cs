/*
 * Attaches custom property editors to four application templates at startup. Each step looks up
 * one template by its class's reference id through the application's template manager and does
 * nothing if that template is missing. It then fetches known properties by dotted "Group.Name"
 * strings and assigns a new editor instance only to each property that exists. In the three
 * variable templates every assigned editor is paired with making the property visible. The scoring
 * template only receives editors and keeps whatever visibility it already had.
 */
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

        /// <summary>
        /// Runs the three variable-template steps and then the scoring step; each step reads and
        /// writes only its own template's properties.
        /// </summary>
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
            // The scoring template gets a subscription binding editor on Bind, not the variable
            // binding editor used by the variable templates.
            IBrixTemplate template;


            template = application.BrixManager.GetBrixTemplate(ScoringTemplate.ReferenceTemplateId);
            if (template != null)
            {
                // Bind and Instance are checked separately, so a template with only one of them
                // still gets that editor.
                IMetaProperty bind, inst;

                // Property names are matched as plain strings; if the template names a property
                // differently, the lookup returns null and the editor is skipped without any
                // error.
                bind = template.GetProperty("Configuration.Bind");
                if (bind != null)
                    bind.CustomEditor = new SubscriptionBindingEditor();
                // No visibility is set for either scoring property, unlike every property handled
                // in the variable templates.
                inst =  template.GetProperty("Configuration.Instance");
                if (inst != null)
                    inst.CustomEditor = new InstancesEditor();
            }
        }

        private void ConfigurePSOVariableBRIXDefaults(IDranoNoApp application)
        {
            IBrixTemplate template;
            IMetaProperty metaProp;

            // The full variable template is configured with four editors: Bind, Instance, Var and
            // Notes.
            template = application.BrixManager.GetBrixTemplate(PSOVariableBrixTemplate.ReferenceTemplateId);
            if (template != null)
            {
                // The same local is reused for each property; each lookup replaces it, so each
                // null check applies only to the property just fetched.
                metaProp = template.GetProperty("Configuration.Bind");
                if (metaProp != null)
                {
                    metaProp.CustomEditor = new VariableBindingEditor();
                    // Visibility.Data is set together with each custom editor.
                    metaProp.Visibility = Visibility.Visible;
                }
                // Only this variable template gets an Instances editor; the other two set Bind,
                // Var and Notes only.
                metaProp = template.GetProperty("Configuration.Instance");
                if (metaProp != null)
                {
                    metaProp.CustomEditor = new InstancesEditor();
                    metaProp.Visibility = Visibility.Visible;
                }

                // Var gets the variable settings editor, which is shared by all three variable
                // templates.
                metaProp = template.GetProperty("Configuration.Var");
                if (metaProp != null)
                {
                    metaProp.CustomEditor = new VariableSettingsEditor();
                    metaProp.Visibility = Visibility.Visible;
                }
                // Notes is under the General group, not Configuration, and gets the notes editor
                // in all three variable templates.
                metaProp = template.GetProperty("General.Notes");
                if (metaProp != null)
                {
                    metaProp.CustomEditor = new NotesEditor();
                    metaProp.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Configures the same properties as the full variable template, minus the Instance step.
        /// </summary>
        private void ConfigurePSOTVariableBRIXDefaults(IDranoNoApp application)
        {
            IBrixTemplate template;
            IMetaProperty metaProp;

            // Looked up by this template's own reference id, so a missing template only skips this
            // step.
            template = application.BrixManager.GetBrixTemplate(PSOTVariableBrixTemplate.ReferenceTemplateId);
            if (template != null)
            {
                metaProp = template.GetProperty("Configuration.Bind");
                if (metaProp != null)
                {
                    metaProp.CustomEditor = new VariableBindingEditor();
                    metaProp.Visibility = Visibility.Visible;
                }
                metaProp = template.GetProperty("Configuration.Var");
                if (metaProp != null)
                {
                    metaProp.CustomEditor = new VariableSettingsEditor();
                    metaProp.Visibility = Visibility.Visible;
                }
                metaProp = template.GetProperty("General.Notes");
                if (metaProp != null)
                {
                    metaProp.CustomEditor = new NotesEditor();
                    metaProp.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Configures the same three properties as the other variable templates, but with a
        /// different editor on Bind.
        /// </summary>
        private void ConfigurePSOSimpleVariableBRIXDefaults(IDranoNoApp application)
        {
            IBrixTemplate template;
            IMetaProperty metaProp;

            // A missing simple-variable template leaves the other templates' editors in place,
            // because each step stands alone.
            template = application.BrixManager.GetBrixTemplate(PSOSimpleVariableBrixTemplate.ReferenceTemplateId);
            if (template != null)
            {
                metaProp = template.GetProperty("Configuration.Bind");
                if (metaProp != null)
                {
                    // The simple variable uses a type editor on Bind in place of the binding
                    // editor used by the other two templates.
                    metaProp.CustomEditor = new VariableTypeEditor();
                    metaProp.Visibility = Visibility.Visible;
                }
                metaProp = template.GetProperty("Configuration.Var");
                if (metaProp != null)
                {
                    metaProp.CustomEditor = new VariableSettingsEditor();
                    metaProp.Visibility = Visibility.Visible;
                }
                metaProp = template.GetProperty("General.Notes");
                if (metaProp != null)
                {
                    metaProp.CustomEditor = new NotesEditor();
                    metaProp.Visibility = Visibility.Visible;
                }
            }
        }
        #endregion
    }
}
