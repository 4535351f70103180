/*
 * Attaches custom property editors to the brix templates for variables, time variables, simple
 * variables, subscriptions and time subscriptions when the application is configured. Each step
 * looks up its template by reference id through the brix manager and quietly skips any template or
 * property that is not found, so one missing piece does not stop the rest. Each matched property
 * gets a new editor instance. On the three variable templates the property is also made visible,
 * while on the subscription templates only the editor changes.
 */
namespace DranoNo.AnalysisDocView
{
	public sealed class Configuration : DranoNo.Platform.IAppConfig
	{
		public Configuration()
		{
		}

		/// <summary>
		/// The five steps do not depend on one another, so their order only decides which template
		/// is touched first.
		/// </summary>
		public void Configure(DranoNo.Platform.IDranoNoApp application)
		{
			ConfigureVariableBRIXDefaults(application);
			ConfigureTVariableBRIXDefaults(application);
			ConfigureSimpleVariableBRIXDefaults(application);
			ConfigureSubscriptionBRIXDefaults(application);
			ConfigureTSubscriptionBRIXDefaults(application);
		}

		/// <summary>
		/// The variable template gets the binding, instance, variable-settings and notes editors on
		/// Configuration.Bind, Configuration.Instance, Configuration.Var and General.Notes.
		/// </summary>
		private void ConfigureVariableBRIXDefaults(DranoNo.Platform.IDranoNoApp application)
		{
			var template = application.BrixManager.GetBrixTemplate(Analysis.VariableBrixTemplate.ReferenceTemplateId);
			if (template == null)
			{
				return;
			}

			var metaProp = template.GetProperty("Configuration.Bind");
			if (metaProp != null)
			{
				metaProp.CustomEditor = new global::AnalysisDocView.Editors.VariableBindingEditor();
				metaProp.Visibility = RenvoDor.Properties.Visibility.Visible;
			}

			metaProp = template.GetProperty("Configuration.Instance");
			if (metaProp != null)
			{
				metaProp.CustomEditor = new global::AnalysisDocView.Editors.InstancesEditor();
				metaProp.Visibility = RenvoDor.Properties.Visibility.Visible;
			}

			metaProp = template.GetProperty("Configuration.Var");
			if (metaProp != null)
			{
				metaProp.CustomEditor = new global::AnalysisDocView.Editors.VariableSettingsEditor();
				metaProp.Visibility = RenvoDor.Properties.Visibility.Visible;
			}

			metaProp = template.GetProperty("General.Notes");
			if (metaProp != null)
			{
				metaProp.CustomEditor = new global::AnalysisDocView.Editors.NotesEditor();
				metaProp.Visibility = RenvoDor.Properties.Visibility.Visible;
			}
		}

		/// <summary>
		/// Same as the variable template, except that Configuration.Instance is left alone.
		/// </summary>
		private void ConfigureTVariableBRIXDefaults(DranoNo.Platform.IDranoNoApp application)
		{
			var template = application.BrixManager.GetBrixTemplate(Analysis.TVariableBrixTemplate.ReferenceTemplateId);
			if (template == null)
			{
				return;
			}

			var metaProp = template.GetProperty("Configuration.Bind");
			if (metaProp != null)
			{
				metaProp.CustomEditor = new global::AnalysisDocView.Editors.VariableBindingEditor();
				metaProp.Visibility = RenvoDor.Properties.Visibility.Visible;
			}

			metaProp = template.GetProperty("Configuration.Var");
			if (metaProp != null)
			{
				metaProp.CustomEditor = new global::AnalysisDocView.Editors.VariableSettingsEditor();
				metaProp.Visibility = RenvoDor.Properties.Visibility.Visible;
			}

			metaProp = template.GetProperty("General.Notes");
			if (metaProp != null)
			{
				metaProp.CustomEditor = new global::AnalysisDocView.Editors.NotesEditor();
				metaProp.Visibility = RenvoDor.Properties.Visibility.Visible;
			}
		}

		private void ConfigureSimpleVariableBRIXDefaults(DranoNo.Platform.IDranoNoApp application)
		{
			var template = application.BrixManager.GetBrixTemplate(Analysis.SimpleVariableBrixTemplate.ReferenceTemplateId);
			if (template != null)
			{
				var metaProp = template.GetProperty("Configuration.Bind");
				if (metaProp != null)
				{
					// Configuration.Bind gets a VariableTypeEditor here instead of the binding
					// editor the other two variable templates use, and this template has no
					// instance editor.
					metaProp.CustomEditor = new global::AnalysisDocView.Editors.VariableTypeEditor();
					metaProp.Visibility = RenvoDor.Properties.Visibility.Visible;
				}

				metaProp = template.GetProperty("Configuration.Var");
				if (metaProp != null)
				{
					metaProp.CustomEditor = new global::AnalysisDocView.Editors.VariableSettingsEditor();
					metaProp.Visibility = RenvoDor.Properties.Visibility.Visible;
				}

				metaProp = template.GetProperty("General.Notes");
				if (metaProp != null)
				{
					metaProp.CustomEditor = new global::AnalysisDocView.Editors.NotesEditor();
					metaProp.Visibility = RenvoDor.Properties.Visibility.Visible;
				}
			}
		}

		private void ConfigureSubscriptionBRIXDefaults(DranoNo.Platform.IDranoNoApp application)
		{
			// Subscription templates are fetched with GetTemplate rather than GetBrixTemplate, and
			// their properties keep whatever visibility they already have.
			var template = application.BrixManager.GetTemplate(Analysis.SubscriptionBrixTemplate.ReferenceTemplateId);
			if (template != null)
			{
				var metaProp = template.GetProperty("Configuration.Bind");
				if (metaProp != null)
				{
					metaProp.CustomEditor = new global::AnalysisDocView.Editors.SubscriptionBindingEditor();
				}

				metaProp = template.GetProperty("Configuration.Instance");
				if (metaProp != null)
				{
					metaProp.CustomEditor = new global::AnalysisDocView.Editors.InstancesEditor();
				}
			}
		}

		private void ConfigureTSubscriptionBRIXDefaults(DranoNo.Platform.IDranoNoApp application)
		{
			// Only the binding property is configured for this template, which is looked up
			// through RefTemplateId.
			var template = application.BrixManager.GetTemplate(Analysis.TSubscriptionBrixTemplate.RefTemplateId);
			if (template != null)
			{
				var metaProp = template.GetProperty("Configuration.Bind");
				if (metaProp != null)
				{
					metaProp.CustomEditor = new global::AnalysisDocView.Editors.SubscriptionBindingEditor();
				}
			}
		}
	}
}
