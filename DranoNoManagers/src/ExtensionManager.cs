/*
 * Loads extensions from the parent app's add-ins and drives their life cycle. Initialize stores
 * the app, discovers and instantiates the extensions, then initializes each in discovery order,
 * and Shutdown passes the same app to each. Log calls become LogMessage objects raised through
 * MessageRaised. Initialize must run before Extensions or Shutdown is used, since the list is
 * created there.
 */
using System;
using System.Collections.Generic;
using DranoNoDocView;
using DranoNo.Platform;
using System.Collections.ObjectModel;
using RenvoDor.Platform;

namespace DranoNo.Managers {
	#region ExtensionManager Class
	public class ExtensionManager : IExtensionManager {
		// Members
		private IDranoNoApp mParentApp;
		private List<IExtension> mExtensions;

		// Properties
		public IDranoNoApp ParentApp { get { return this.mParentApp; } }
		/// <summary>
		/// Builds a new read-only wrapper over the live list on each access. Before Initialize the
		/// list is null and the wrapper constructor throws.
		/// </summary>
		public ReadOnlyCollection<IExtension> Extensions { get { return new ReadOnlyCollection<IExtension>(this.mExtensions); } }

		#region Events
		public event LogMessageDelegate MessageRaised;
		#endregion Events

		#region Methods
		#region LogMessages
		public void LogError(string title, string description, object owner) {
			this.LogMessage(MessageTypes.Error, title, description, owner);
		}
		public void LogWarning(string title, string description, object owner) {
			this.LogMessage(MessageTypes.Warning, title, description, owner);
		}
		public void LogInformation(string title, string description, object owner) {
			this.LogMessage(MessageTypes.Information, title, description, owner);
		}
		public void LogDebug(string title, string description, object owner) {
			this.LogMessage(MessageTypes.Debug, title, description, owner);
		}
		protected void LogMessage(MessageTypes type, string title, string description, object owner) {
			// Messages are dropped when no handler is attached.
			if (this.MessageRaised != null) {
				this.MessageRaised(this, new LogMessage(type, title, description, owner));
			}
		}
		#endregion LogMessages

		public void Initialize(DranoNo.Platform.IDranoNoApp app) {
			// Set before discovery, which reads the add-ins from this app.
			this.mParentApp = app;
			DiscoverAndLoadExtensions();
			foreach (IExtension ext in this.mExtensions) {
				ext.Initialize(app);
			}
		}
		public void Shutdown() {
			foreach (IExtension ext in this.mExtensions) {
				ext.Shutdown(this.mParentApp);
			}
		}
		#endregion Methods

		#region Helpers
		/// <summary>
		/// Rebuilds the list from scratch, so calling Initialize again reloads the extensions. A
		/// null parent app leaves the list empty. Templates without ClassSource are skipped, any
		/// exception while creating an instance is ignored, and objects that are not IExtension are
		/// dropped.
		/// </summary>
		private void DiscoverAndLoadExtensions() {
			if (this.mExtensions == null) {
				this.mExtensions = new List<IExtension>();
			}
			else {
				this.mExtensions.Clear();
			}
			if (this.mParentApp != null) {
				foreach (IAddinInfo addin in this.mParentApp.Addins) {
					if (addin.Extensions != null) {
						foreach (ITemplateInfo template in addin.Extensions) {
							if (template.ClassSource != null) {
								try {
                                    IExtension ext = PluginManager.CreateInstance(template.ClassSource) as IExtension;
									if (ext != null && this.ExtensionLoaded(ext) == false) {
										this.mExtensions.Add(ext);
									}
								}
								catch {
								}
							}
						}
					}
				}
			}
        }
     
        /// <summary>
        /// An extension counts as loaded when one with the same Name and exact runtime type is
        /// already listed. For example, two add-ins naming the same class with the same Name yield
        /// one instance.
        /// </summary>
        private bool ExtensionLoaded(IExtension ext) {
			foreach (IExtension ex in this.mExtensions) {
				if (ex.Name == ext.Name && ex.GetType().Equals(ext.GetType())) {
					return true;
				}
			}
			return false;
        }
		#endregion Helpers
    }

    #endregion ExtensionManager Class

}
