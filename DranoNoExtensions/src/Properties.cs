/*
 * Shows the properties of the items selected in the active document view in a categorized property
 * grid, and writes edits back to those items. Initialize subscribes to view and document events.
 * Activation, a selection change or a save of the host document rebuilds the grid through
 * UpdateProperties and FillPropertyGrid, which show only the properties common to every selected
 * owner and then add component categories when all owners share one template. Each row carries an
 * OwnerInfo tag and an id recorded in mKeyToIdMap under owner id and key. OnPropertyChanged uses
 * the tag to route edits, through the view's undo manager when a view exists. OnBrixModified uses
 * the id to find the row to refresh, and right-clicking a row's image switches it between typed
 * input and an external binding.
 */
#region

#endregion

namespace DranoNo.Extensions
{
    #region

    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Drawing;
    using VisualHint.SmartPropertyGrid.SpgSfpeAdapter;
    using DranoNo.Platform.Events;
    using DranoNo.Platform;
    using DranoNo;
    using DranoNo.Documents;
    using DranoNo.Extensions.Editors;
    using DranoNoDocView;
    using RenvoDor.Model;
    using RenvoDor.Platform;
    using RenvoDor.Properties;
    using RenvoDor.Properties.Value;
    using VisualHint.SmartPropertyGrid;
    using VisualHint.SmartFieldPackEditor;
    using VisualHint.SmartFieldPackEditor.LatitudeLongitude;
    using System;
    using System.Linq;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Text;
    using Skybound.VisualTips;
    using Skybound.VisualTips.Rendering;

    #endregion

    /// <summary>
    ///    Summary description for Properties.
    /// </summary>
    /// <owned name="Resources" />
    public sealed class Properties : VisualHint.SmartPropertyGrid.PropertyGrid, IExtension
    {
        #region constants
        /// <summary>
        /// Shared tip provider for validation messages. The constructor sets its renderer and fade
        /// mode once, and OnValueValidation checks IsTipDisplayed on it so a new tip is not shown
        /// over one already visible.
        /// </summary>
        private VisualTipProvider vtp = new VisualTipProvider();

        /// <summary>
        /// A single tip object reused for every validation failure. Its text, font and title are
        /// overwritten before each display, so it always reflects the most recent failure.
        /// </summary>
        private VisualTip visualTip = new VisualTip();
        #endregion

        /// <summary>
        /// Sets up the parts that never change: the image list, empty bookkeeping collections,
        /// categorized display with comments and toolbar shown, the tip renderer, and handlers for
        /// up/down buttons, validation, hyperlink clicks and mouse clicks. Document and view events
        /// are not wired here; that happens in Initialize.
        /// </summary>
        public Properties() {
            this.Name = Resources.extProperties;
            // The two images go in a fixed order because their positions serve as row image
            // indices and menu tags. Index 0 marks a row in user-input mode and index 1 a row
            // bound externally, as set in DisplayProperty and OnSelectMode.
            this.ImageList = new ImageList();
            this.ImageList.ColorDepth = ColorDepth.Depth32Bit;
            this.ImageList.Images.Add(Resources.Edit);
            this.ImageList.Images.Add(Resources.Data);
            // These collections must exist before any event arrives, since OnViewClosed and both
            // UpdateProperties overloads clear them without null checks. mCategories, by contrast,
            // is created lazily in FillPropertyGrid.
            this.mKeyToIdMap = new Dictionary<string, int>();
            this.mRef = new List<IPropertyOwner>();
            this.mIgnoredProperties = new List<string>();
            this.DisplayMode = DisplayModes.Categorized;
            this.CommentsVisibility = true;
            this.ToolbarVisibility = true;
            // The tip looks the same for every message: automatic Office preset, solid background,
            // fading in over the client area at full opacity.
            VisualTipOfficeRenderer renderer = new VisualTipOfficeRenderer
            {
                Preset = VisualTipOfficePreset.AutoSelect,
                BackgroundEffect = VisualTipOfficeBackgroundEffect.Solid
            };
            vtp.Renderer = renderer;
            vtp.DisplayMode = VisualTipDisplayMode.FadeOnClient;
            vtp.Opacity = 1.0;

            this.PropertyUpDown += this.OnPropertyUpDown;
            this.ValueValidation += this.OnValueValidation;
            this.HyperLinkPropertyClicked += this.OnHyperlinkClicked;
            this.MouseClick += this.OnMouseClick;
        }

        /// <summary>
        ///    Required method for Designer support - do not modify
        ///    the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // Properties
            // 
            this.CommentsVisibility = true;
            this.TabKeyNavigationMode = VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes.Both;
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        #region IExtension Members

        /// <notowned />
        public override string ToString()
        {
            // Returns the control name taken from resources, so anything listing extensions
            // through ToString shows the same text as IExtension.Name.
            return this.Name;
        }

        /// <notowned />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        

        /// <notowned />
        public string GetUserSettings()
        {
            // Writes three settings as comma-separated text in the order display mode, comments
            // visibility, comments height, for example "Categorized,True,120". ApplyUserSettings
            // reads them back in exactly this order, so the two methods must change together.
            StringBuilder uses = new StringBuilder();
            uses.Append(this.DisplayMode.ToString());
            uses.Append(",");
            uses.Append(this.CommentsVisibility.ToString());
            uses.Append(",");
            uses.Append(this.CommentsHeight.ToString());
            return uses.ToString();
        }

        /// <notowned />
        public void ApplyUserSettings(string settings)
        {
            // Applies the settings only when there are exactly three comma parts, as
            // GetUserSettings produces. Any other count, such as an empty string giving one part,
            // leaves everything unchanged. An unknown mode name makes Enum.Parse throw, and a
            // non-boolean or non-integer part makes Convert throw, possibly after earlier parts
            // were already applied.
            string[] parts = settings.Split(',');
            if (parts.Length == 3)
            {
                this.DisplayMode = (DisplayModes)Enum.Parse(typeof(DisplayModes), parts[0]);
                this.CommentsVisibility = Convert.ToBoolean(parts[1]);
                this.CommentsHeight = Convert.ToInt32(parts[2]);
            }
        }

        /// <owned />
        public DockStyle DefaultPosition
        {
            get
            {
                // Asks the host to dock this extension on the right edge when it is first placed.
                return DockStyle.Right;
            }
        }
        /// <notowned />
        public Control ExtensionControl
        {
            get
            {
                // The grid itself is the hosted control, so the extension returns this object
                // rather than a wrapper.
                return this;
            }
        }

        /// <owned />
        public Image SmallImage
        {
            get
            {
                return Resources.Window;
            }
        }

        /// <summary>
        /// Exposes the application reference that Initialize stores. Setting it here subscribes to
        /// no events, unlike Initialize.
        /// </summary>
        internal IDranoNoApp ParentApp
        {
            get
            {
                return this.mParentApp;
            }
            set
            {
                this.mParentApp = value;
            }
        }

        /// <notowned />
        public void Initialize(IDranoNoApp parentApp)
        {
            // Stores the app and starts with an empty owner list. View activation, selection
            // change, view closing and document saves are subscribed only when the app's document
            // manager implements IDocViewManager. Otherwise the grid changes only through the
            // internal UpdateProperties overload.
            this.mParentApp = parentApp;
            this.mRef = new List<IPropertyOwner>();
            IDocViewManager dvm = this.mParentApp.DocManager as IDocViewManager;
            if (dvm != null)
            {
                dvm.ViewActivated += this.OnViewChanged;
                dvm.ViewSelectionChanged += this.OnViewSelectionChanged;
                dvm.ViewClosed += this.OnViewClosed;
                dvm.DocSaved += this.OnDocSaved;
            }

            // Subscribed in every case, so rows can follow changes made elsewhere; OnBrixModified
            // narrows the events down to the currently selected owners.
            this.mParentApp.BrixManager.BrixModified += this.OnBrixModified;
        }

        /// <notowned />
        public void Shutdown(IDranoNoApp parentApp)
        {
            // Unsubscribes from the app stored by Initialize, not from the argument, so Initialize
            // must have run first. The handlers removed match those added in Initialize one for
            // one.
            IDocViewManager dvm = this.mParentApp.DocManager as IDocViewManager;
            if (dvm != null)
            {
                dvm.ViewActivated -= this.OnViewChanged;
                dvm.ViewSelectionChanged -= this.OnViewSelectionChanged;
                dvm.ViewClosed -= this.OnViewClosed;
                dvm.DocSaved -= this.OnDocSaved;
            }
            
            this.mParentApp.BrixManager.BrixModified -= this.OnBrixModified;
        }
        #endregion

        private void OnDocSaved(object sender, DocEventArgs e)
        {
            // Rebuilds only when the saved document is the same object as the current host. Saves
            // of any other document leave the grid untouched.
            if (e.Document == this.mHost)
            {
                this.UpdateProperties();
            }
        }

        private void OnViewClosed(object sender, ViewEventArgs e)
        {
            // Empties the grid when any view closes, not only the one being shown. It also forgets
            // every row id, so later OnBrixModified lookups find nothing until the next rebuild.
            this.Clear();
            this.SelectedObject = null;

            this.mKeyToIdMap.Clear();
        }

        private void OnViewSelectionChanged(object sender, ViewEventArgs e)
        {
            IView view = e.View;
            // Only a different view resets the host to that view's document. A selection change
            // within the current view keeps the host and just rebuilds the rows from the new
            // selection.
            if (view != this.mView)
            {
                this.mView = view;
                this.mHost = this.mView.Document as IBrixOwner;
            }

            this.UpdateProperties();
        }

        private void OnViewChanged(object sender, ViewEventArgs e)
        {
            // The activated view is taken from the sender, not from the event arguments. If the
            // sender is not an IView, mView becomes null, the previous host stays, and
            // UpdateProperties only clears the grid.
            this.mView = sender as IView;
            if (this.mView != null)
            {
                this.mHost = this.mView.Document as IBrixOwner;
            }

            this.UpdateProperties();
        }

        /// <summary>
        /// Shows one owner chosen by the caller instead of the view selection, hiding every
        /// property whose key is in ignoredProperties. The keys are copied into mIgnoredProperties
        /// and stay in force until the next selection-driven rebuild clears them. The view's
        /// template, if there is one, still filters the properties.
        /// </summary>
        internal void UpdateProperties(IBrixOwner host, IPropertyOwner owner, IList<string> ignoredProperties)
        {
            this.Clear();
            this.SelectedObject = null;

            this.mKeyToIdMap.Clear();
            this.mIgnoredProperties.Clear();
            this.mIgnoredProperties.AddRange(ignoredProperties);
            this.mHost = host;
            this.mRef.Clear();
            this.mRef.Add(owner);
            this.FillPropertyGrid();
        }

        /// <summary>
        /// Rebuilds from the current view's selection. Ignored keys are cleared here, so properties
        /// hidden through the internal overload reappear on the next selection-driven refresh.
        /// </summary>
        private void UpdateProperties()
        {
            // Clear out previous contents.
            this.Clear();
            this.SelectedObject = null;
            this.mKeyToIdMap.Clear();
            this.mIgnoredProperties.Clear();

            if (this.mView != null)
            {
                // Determine what has changed.
                IList<object> curItems = this.mView.SelectedItems;

                int sameCount = 0;
                foreach (object obj in curItems)
                {
                    IPropertyOwner owner = obj as IPropertyOwner;
                    if (owner != null && this.mRef.Contains(owner))
                    {
                        ++sameCount;
                    }
                }

                // Store the newly selected items
                this.mRef.Clear();
                // Keeps only the selected items that implement IPropertyOwner, in selection order.
                // The first of them decides which properties FillPropertyGrid considers and in
                // what order.
                foreach (object obj in this.mView.SelectedItems)
                {
                    IPropertyOwner owner = obj as IPropertyOwner;
                    if (owner != null)
                    {
                        this.mRef.Add(owner);
                    }
                }

                // When no property owner is selected, the raw selection list is handed to the
                // grid's own SelectedObject instead of building managed rows. With no view at all,
                // the grid stays empty.
                if (this.mRef.Count > 0)
                {
                    this.FillPropertyGrid();
                }
                else
                {
                    this.SelectedObject = this.mView.SelectedItems;
                }
            }
        }

        /// <summary>
        /// Builds the rows for mRef. Each property of the first owner, filtered through the view
        /// template when one exists, starts a list under its meta key. Every other owner adds its
        /// property only when the key and the meta property both match. A property is shown only if
        /// its list ends with one entry per owner: with three owners where only two have "Speed",
        /// that list holds two entries and Speed is hidden.
        /// </summary>
        private void FillPropertyGrid()
        {
            // Rows are built in categorized mode because DisplayProperty appends category nodes.
            // The caller's mode is saved here and restored once the rows exist.
            DisplayModes oldDisplayMode = this.DisplayMode;

            this.SuspendLayout();
            if (this.DisplayMode != DisplayModes.Categorized)
            {
                this.DisplayMode = DisplayModes.Categorized;
            }

            // Category nodes, the current category and root, and the id counter all reset on each
            // fill. Ids restart at 1, matching the mKeyToIdMap that every caller clears
            // beforehand.
            if (this.mCategories == null)
            {
                this.mCategories = new Dictionary<string, PropertyEnumerator>();
            }
            else
            {
                this.mCategories.Clear();
            }

            this.mCurrentCat = null;
            this.mCurrentRoot = null;
            this.mNdx = 1;

            if (this.mRef.Count == 0)
            {
                return;
            }

            // Add throws if the first owner lists two properties with the same key, since each key
            // may start only one list.
            Dictionary<string, List<IPropertyInfo>> properties = new Dictionary<string, List<IPropertyInfo>>();
            ReadOnlyCollection<IPropertyInfo> curValues = null;
            if(this.mView != null && this.mView.Template != null)
            {
                 curValues = this.mView.Template.GetFilteredProperties(this.mRef[0].Properties);
            }
            else
            {
                 curValues = this.mRef[0].Properties;
            }

            // Setup our data structures for the property list.
            foreach (IPropertyInfo info in curValues)
            {
                List<IPropertyInfo> infos = new List<IPropertyInfo>();
                infos.Add(info);
                properties.Add(info.MetaProperty.Key, infos);
            }

            // Compare the visible properties to each other
            for (int o = 1; o < this.mRef.Count; o++)
            {
                IPropertyOwner owner = this.mRef[o];
                ReadOnlyCollection<IPropertyInfo> pi = null;
                if(this.mView != null && this.mView.Template != null)
                {
                    pi = this.mView.Template.GetFilteredProperties(owner.Properties);
                }
                else
                {
                    pi = owner.Properties;
                }

                foreach(IPropertyInfo info in pi)
                {
                    List<IPropertyInfo> curInfos = null;

                    // A property from a later owner joins only when the first owner has an entry
                    // with that key and the meta properties are equal. Properties the first owner
                    // lacks are dropped here.
                    if (properties.TryGetValue(info.MetaProperty.Key, out curInfos) && curInfos[0].MetaProperty.Equals(info.MetaProperty))
                    {
                        curInfos.Add(info);
                    }
                }
            }

            // Build the PropertyGrid control.
            foreach (KeyValuePair<string, List<IPropertyInfo>> value in properties)
            {
                // The count check keeps only properties present on every owner. Top-level
                // properties pass an empty parent category, so their category keys are just the
                // category names.
                if (value.Value.Count == this.mRef.Count)
                {
                    this.DisplayProperty(value.Value, this.mRef, string.Empty);
                }
            }

            // Components are shown only when all owners share one template; a single owner always
            // qualifies.
            if (this.TemplatesMatch)
            {
                this.DisplayComponents(this.mRef, string.Empty);
            }

            if (this.DisplayMode != oldDisplayMode)
            {
                this.DisplayMode = oldDisplayMode;
            }

            this.ResumeLayout();
        }

        /// <summary>
        /// True for zero or one owner. Otherwise each owner's template is compared with the first
        /// using ==, which on interface-typed values is reference equality, so distinct template
        /// objects count as different even if they look alike.
        /// </summary>
        private bool TemplatesMatch
        {
            get
            {
                if (this.mRef.Count <= 1)
                {
                    return true;
                }

                bool match = true;
                ITemplate template = this.mRef[0].Template;
                for (int i = 1; i < this.mRef.Count; ++i)
                {
                    ITemplate curTemplate = this.mRef[i].Template;
                    match &= curTemplate == template;
                }

                return match;
            }
        }

        /// <summary>
        /// Adds one row built from pi, taking the meta data from the first entry, and tags it with
        /// every owner in owners so that an edit reaches each of them. Hidden properties and
        /// ignored keys add nothing. The category key joins parentCategory and the category name,
        /// so one category under two components stays separate: "General" at top level, but
        /// "EngineGeneral" under a component named "Engine".
        /// </summary>
        private void DisplayProperty(List<IPropertyInfo> pi, IList<IPropertyOwner> owners, string parentCategory)
        {
            if (pi[0].MetaProperty.Visibility == Visibility.Hidden || this.mIgnoredProperties.Contains(pi[0].MetaProperty.Key))
            {
                return;
            }

            string key = parentCategory + pi[0].MetaProperty.Category;
            // A new category becomes a root node while no component root is active, and otherwise
            // a subcategory under mCurrentRoot labelled with the bare category name. Each new
            // category consumes one id from mNdx.
            if (this.mCategories == null || !this.mCategories.ContainsKey(key))
            {
                if (this.mCurrentRoot == null)
                {
                    this.mCurrentCat = this.AppendRootCategory(this.mNdx++, key);
                }
                else
                {
                    this.mCurrentCat = this.AppendSubCategory(this.mCurrentRoot, this.mNdx++, pi[0].MetaProperty.Category);
                }

                if (this.mCategories != null)
                {
                    this.mCategories.Add(key, this.mCurrentCat);
                }
            }
            else
            {
                this.mCategories.TryGetValue(key, out this.mCurrentCat);
            }

            if (this.mCurrentCat != null)
            {
                PropertyEnumerator pe = null;

                // GetType maps the property kind to the row's value type. A null type adds no row,
                // although the category node may already have been created.
                Type type = this.GetType(pi[0]);
                if (type != null)
                {
                    // Determine whether this property has been bound to something else.
                    object rawValue = this.GetValue(pi);
                    Attribute[] attributes;
                    // A bound value overrides the normal type and attributes. The row is typed as
                    // DataBindingValue and can be edited only through the binding editor.
                    if (rawValue is DataBindingValue)
                    {
                        attributes = new Attribute[1] { new EditorAttribute(typeof(ExternalBindingEditor), typeof(UITypeEditor)) };
                        type = typeof(DataBindingValue);
                    }
                    else
                    {
                        attributes = this.GetAttributes(pi[0].MetaProperty);
                    }

                    // Falls back to the internal name when the display name is empty. The row
                    // receives the current mNdx as its id without advancing it. The same number is
                    // recorded in mKeyToIdMap below and only then advanced, so the map points at
                    // this row.
                    string propName = string.IsNullOrEmpty(pi[0].MetaProperty.DisplayName) ? pi[0].MetaProperty.Name : pi[0].MetaProperty.DisplayName;
                    pe = this.AppendManagedProperty(this.mCurrentCat, this.mNdx, propName, type, rawValue, pi[0].MetaProperty.Description, attributes);
                    if (pe != null)
                    {
                        // While we need the owner id to know where we got our property, we
                        // don't really care which one we get.
                        pe.Property.Tag = new OwnerInfo(owners, pi[0], this.mParentApp, this.mHost);
                        // Bindings are looked up on the host when it is a document, and otherwise
                        // on the view's document. With neither, no mode image is set.
                        IDocument activeDoc = this.mHost as IDocument;
                        if (activeDoc == null && this.mView != null)
                        {
                            activeDoc = this.mView.Document;
                        }

                        bool hasBindings = activeDoc != null ? activeDoc.HasExternalBindings(pi[0].MetaProperty.Type) : false;
                        // The image marks rows that can switch mode. Writable properties whose
                        // type has external bindings get image 0, and any bound value gets image 1
                        // whether read-only or not. OnMouseClick offers the switch menu only for
                        // rows that have an image.
                        if ((!pi[0].MetaProperty.ReadOnly && hasBindings) || rawValue is DataBindingValue)
                        {
                            pe.Property.ImageIndex = rawValue is DataBindingValue ? 1 : 0;
                        }

                        // The map key is the first owner's id and the meta key joined by "&": an
                        // owner whose id prints as A with key Rate gives "A&Rate". OnBrixModified
                        // builds the same text to find the row. Dictionary.Add throws if two rows
                        // in one fill produce the same text.
                        string keyName = owners[0] != null ? owners[0].Id.ToString() + "&" + pi[0].MetaProperty.Key : pi[0].MetaProperty.Key;
                        this.mKeyToIdMap.Add(keyName, this.mNdx++);

                        this.SetLookAndFeel(pe, owners[0], pi[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Maps property kinds to row value types. Int and Double keep their CLR types. The kinds
        /// shown as text (Enum, Pair, Triplet, Position, RandGenerator) become string. Reference,
        /// enum-vector and connector-vector kinds become object, and BrixVector uses
        /// BrixDataCollection. Any other kind is object when it has bindings, else the info's own
        /// Type. The string cases must agree with GetValue and OnSelectMode, which turn those kinds
        /// into text.
        /// </summary>
        private Type GetType(IPropertyInfo pi)
        {
            switch (pi.MetaProperty.Type)
            {
                case PropertyType.Int:
                    return typeof(int);

                case PropertyType.Double:
                    return typeof(double);

                case PropertyType.ReferenceBrix:
                    return typeof(object);

                case PropertyType.BrixVector:
                    return typeof(BrixDataCollection);

                case PropertyType.EnumVector:
                    return typeof(object);

                case PropertyType.Enum:
                case PropertyType.Pair:
                case PropertyType.Triplet:
                case PropertyType.Position:
                case PropertyType.RandGenerator:
                    return typeof(string);

                case PropertyType.ConnectorVector:
                    return typeof(object);

                default:
                    if (pi.MetaProperty.Bindings > 0)
                    {
                        return typeof(object);
                    }

                    return pi.Type;
            }
        }

        /// <summary>
        /// Returns the value shared by all entries, or null when the first is null or any entry
        /// differs. Int values 5 and 5 give 5; 5 and 7 give null, and the row shows empty. For the
        /// listed collection and date kinds, a null result falls back to the meta property's
        /// default, so those editors get the default instead of null.
        /// </summary>
        private object GetValue(List<IPropertyInfo> pi)
        {
            object rawValue = this.GetValue(pi[0]);
            if (rawValue != null)
            {
                for (int i = 1; i < pi.Count; ++i)
                {
                    object curValue = this.GetValue(pi[i]);
                    // The comparison uses values already converted by GetValue(IPropertyInfo),
                    // which drops units from NumberUnit values. So 5 in one unit and 5 in another
                    // compare as equal here.
                    if (rawValue != null && !rawValue.Equals(curValue))
                    {
                        rawValue = null;
                        break;
                    }
                }
            }

            if (rawValue == null && this.mRef.Count > 0)
            {
                switch (pi[0].MetaProperty.Type)
                {
                    case PropertyType.DateTime:
                    case PropertyType.DoubleMatrix:
                    case PropertyType.DoubleVector:
                    case PropertyType.IntMatrix:
                    case PropertyType.IntVector:
                    case PropertyType.TimeSeries:
                    case PropertyType.IntDoubleMatrix:
                    case PropertyType.CalendarSeries:
                    case PropertyType.DateTimeVector:
                    case PropertyType.TableFunction:
                    case PropertyType.StringVector:
                    case PropertyType.FileList:
                    case PropertyType.EnumVector:
                    case PropertyType.PositionVector:
                    case PropertyType.ReferenceBrixVector:
                    case PropertyType.RefBrixDoubleMatrix:
                    case PropertyType.ConnectorVector:
                        rawValue = pi[0].MetaProperty.Default;
                        break;
                }
            }

            return rawValue;
        }

        /// <summary>
        /// Converts one stored value into what a grid row holds. A data binding passes through
        /// untouched. NumberUnit values give just their number, and SetNumericControls adds the
        /// unit back as a separate value. Other numbers go through Convert, so null becomes 0. Text
        /// kinds use ToString, with null becoming an empty string.
        /// </summary>
        private object GetValue(IPropertyInfo pi) 
        {
            object value = null;

            if(pi.Value is DataBindingValue)
            {
                return pi.Value;
            }

            IBrixDocument host = this.HostDocument;
            switch (pi.MetaProperty.Type)
            {
                case PropertyType.Int:
                     if(pi.Value is NumberUnit<int>)
                     {
                         value = ((NumberUnit<int>)pi.Value).Value;
                         break;
                     }
                     value = Convert.ToInt32(pi.Value);
                     break;
                case PropertyType.Double:
                     if(pi.Value is NumberUnit<double>)
                     {
                         value = ((NumberUnit<double>)pi.Value).Value;
                         break;
                     }
                     value = Convert.ToDouble(pi.Value);
                     break;
                case PropertyType.Enum:
                case PropertyType.Pair:
                case PropertyType.Triplet:
                case PropertyType.Position:
                case PropertyType.RandGenerator:
                     value = pi.Value != null ? pi.Value.ToString() : string.Empty;
                     break;
                case PropertyType.ReferenceBrix:
                     // A ReferenceBrix value must be a boxed Guid; it resolves to the brix object
                     // through the host document, and stays null when the host is not a brix
                     // document.
                     if (host != null)
                     {
                         value = host.GetBrixFromId((Guid)pi.Value);
                     }
                     break;
                default:
                    value = pi.Value;
                 break;
            }

            return value;
        }

        /// <summary>
        /// Groups the components of all parents under a Pair of component template and component
        /// name. Each group gets a root category titled with the component name and rows for the
        /// visible properties of its first member. Each row is tagged with the whole group, so an
        /// edit reaches every member. It then recurses into the group's own components with the
        /// joined key, for example "Engine" and then "EngineFilter".
        /// </summary>
        private void DisplayComponents(IList<IPropertyOwner> parents, string keyRoot)
        {
            Dictionary<Pair<ITemplate, string>, List<IPropertyOwner>> components = new Dictionary<Pair<ITemplate, string>, List<IPropertyOwner>>();
            foreach (IPropertyOwner owner in parents)
            {
                if (owner.HasComponents)
                {
                    foreach (KeyValuePair<string, IPropertyOwner> comp in owner.Components)
                    {
                        Pair<ITemplate, string> pair = new Pair<ITemplate, string>(comp.Value.Template, comp.Key);
                        if (!components.ContainsKey(pair))
                        {
                            components.Add(pair, new List<IPropertyOwner>());
                        }

                        components[pair].Add(comp.Value);
                    }
                }
            }

            if (components.Count > 0)
            {
                foreach (KeyValuePair<Pair<ITemplate, string>, List<IPropertyOwner>> value in components)
                {
                    if (value.Value.Count == 0)
                    {
                        continue;
                    }

                    string fullKey = keyRoot + value.Key.Second;
                    // Nested components also get root categories rather than subcategories, titled
                    // with their own name only. mCurrentRoot is replaced and stays set, so later
                    // DisplayProperty calls build subcategories under the last root created.
                    this.mCurrentRoot = this.AppendRootCategory(this.mNdx++, value.Key.Second);
                    ReadOnlyCollection<IPropertyInfo> curValues = null;
                    if(this.mView != null && this.mView.Template != null)
                    {
                        curValues = this.mView.Template.GetFilteredProperties(value.Value[0].Properties);
                    }
                    else
                    {
                        curValues = value.Value[0].Properties;
                    }

                    foreach (IPropertyInfo pi in curValues)
                    {
                        // Only Visible and VisibleIfEmbedded properties pass here, and
                        // DisplayProperty still drops ignored keys. Values come from the first
                        // group member only, since each call passes a one-entry list.
                        if (pi.MetaProperty.Visibility == Visibility.Visible || pi.MetaProperty.Visibility == Visibility.VisibleIfEmbedded)
                        {
                            this.DisplayProperty(new List<IPropertyInfo>() {pi }, value.Value, fullKey);
                        }
                    }

                    //Display the subcomponents
                    DisplayComponents(value.Value, fullKey);
                }
            }
        }

        /// <summary>
        /// Adds an untagged child row under propEnum for one part of a composite value, typed by
        /// the runtime type of the converted value. A null value adds nothing. Child rows get no
        /// OwnerInfo and no map entry, so OnPropertyChanged climbs to the parent's tag to write
        /// edits back.
        /// </summary>
        private void DisplaySubProperty(PropertyEnumerator propEnum, IPropertyOwner owner, IMetaProperty parent, string name, IPropertyInfo pi)
        {
            Attribute[] attributes = this.GetAttributes(pi.MetaProperty);
            object rawValue = this.GetValue(pi);

            Type type = rawValue != null ? rawValue.GetType() : null;
            if (type != null)
            {
                PropertyEnumerator pe = this.AppendManagedProperty(propEnum, this.mNdx++, name, type, rawValue, string.Empty, attributes);
                this.SetLookAndFeel(pe, owner, pi);
            }
        }

        /// <summary>
        /// Counts the attributes first and then fills an array of exactly that size, so the two
        /// passes must agree. Read-only adds ReadOnly, a custom editor adds the custom editor, and
        /// each listed kind adds its own editor or display attribute only when there is no custom
        /// editor. A read-only DoubleVector without a custom editor gives ReadOnly plus the vector
        /// editor, and a plain writable Int gives null. Adding a kind to only one of the two
        /// switches leaves a null slot or runs past the array.
        /// </summary>
        private Attribute[] GetAttributes(IMetaProperty meta)
        {
            Attribute[] attributes = null;
            int numAttributes = 0;
            if (meta.ReadOnly)
            {
                ++numAttributes;
            }

            if (meta.UsesCustomEditor)
            {
                ++numAttributes;
            }

            switch (meta.Type)
            {
                case PropertyType.File:
                case PropertyType.Enum:
                case PropertyType.Space:
                case PropertyType.Distribution:
                case PropertyType.RandGenerator:
                case PropertyType.ReferenceBrix:
                case PropertyType.DoubleMatrix:
                case PropertyType.DoubleVector:
                case PropertyType.IntMatrix:
                case PropertyType.IntVector:
                case PropertyType.TimeSeries:
                case PropertyType.IntDoubleMatrix:
                case PropertyType.CalendarSeries:
                case PropertyType.DateTimeVector:
                case PropertyType.TableFunction:
                case PropertyType.StringVector:
                case PropertyType.FileList:
                case PropertyType.EnumVector:
                case PropertyType.BrixVector:
                case PropertyType.PositionVector:
                case PropertyType.ReferenceBrixVector:
                case PropertyType.RefBrixDoubleMatrix:
                    if (!meta.UsesCustomEditor)
                    {
                        ++numAttributes;
                    }

                    break;
            }

            if (numAttributes > 0)
            {
                int index = 0;
                attributes = new Attribute[numAttributes];
                if (meta.ReadOnly)
                {
                    attributes[index++] = new ReadOnlyAttribute(true);
                }

                if (meta.UsesCustomEditor)
                {
                    attributes[index++] = new EditorAttribute(typeof(DranoNoTypeEditor), typeof(UITypeEditor));
                }
                else
                {
                    // RandGenerator takes its value list from the meta property when it implements
                    // IRandGeneratorProperty, and null otherwise. The values for Enum rows are
                    // supplied later by OnDisplayedValuesNeeded.
                    switch (meta.Type)
                    {
                        case PropertyType.Enum:
                            attributes[index++] = new PropertyValueDisplayedAsAttribute(true);
                            break;

                        case PropertyType.RandGenerator:
                            attributes[index++] = new PropertyValueDisplayedAsAttribute(false, (meta as IRandGeneratorProperty) != null ? ((IRandGeneratorProperty)meta).GetValues() : null);
                            break;

                        case PropertyType.ReferenceBrix:
                            attributes[index++] = new EditorAttribute(typeof(RefBrixEditor), typeof(UITypeEditor));
                            break;

                        case PropertyType.Distribution:
                            attributes[index++] = new EditorAttribute(typeof(Editors.DistributionEditor), typeof(UITypeEditor));
                            break;

                        case PropertyType.File:
                            attributes[index++] = new EditorAttribute(typeof(FileEditor), typeof(UITypeEditor));
                            break;
                        case PropertyType.FileList:
                            attributes[index++] = new EditorAttribute(typeof(FileListEditor), typeof(UITypeEditor));
                            break;
                        case PropertyType.Space:
                            attributes[index++] = new EditorAttribute(typeof(SpaceEditor), typeof(UITypeEditor));
                            break;
                        case PropertyType.DoubleMatrix:
                        case PropertyType.DoubleVector:
                        case PropertyType.IntMatrix:
                        case PropertyType.IntVector:
                        case PropertyType.TimeSeries:
                        case PropertyType.IntDoubleMatrix:
                        case PropertyType.CalendarSeries:
                        case PropertyType.DateTimeVector:
                            attributes[index++] = new EditorAttribute(typeof(VectorMatrixEditor), typeof(UITypeEditor));
                            break;
                        case PropertyType.ReferenceBrixVector:
                            attributes[index++] = new EditorAttribute(typeof(ReferenceBrixVectorEditor), typeof(UITypeEditor));
                            break;
                        case PropertyType.RefBrixDoubleMatrix:
                            attributes[index++] = new EditorAttribute(typeof(RefBrixDoubleMatrixEditor), typeof(UITypeEditor));
                            break;
                        case PropertyType.TableFunction:
                            attributes[index++] = new EditorAttribute(typeof(TableFunctionEditor), typeof(UITypeEditor));
                            break;
                        case PropertyType.StringVector:
                            attributes[index++] = new EditorAttribute(typeof(StringVectorEditor), typeof(UITypeEditor));
                            break;
                        case PropertyType.EnumVector:
                            attributes[index++] = new EditorAttribute(typeof(EnumVectorEditor), typeof(UITypeEditor));
                            break;
                        case PropertyType.BrixVector:
                            attributes[index++] = new EditorAttribute(typeof(BrixVectorEditor), typeof(UITypeEditor));
                            break;
                        case PropertyType.PositionVector:
                            attributes[index++] = new EditorAttribute(typeof(PositionVectorEditor), typeof(UITypeEditor));
                            break;
                    }
                }
            }

            return attributes;
        }

        /// <summary>
        /// Chooses the editing control for each kind after the row exists. Rows with a custom
        /// editor or a bound value keep the editor from their attributes and get nothing here.
        /// Pair, Triplet and Position add one child row per component.
        /// </summary>
        private void SetLookAndFeel(PropertyEnumerator propEnum, IPropertyOwner owner, IPropertyInfo pi)
        {
            IMetaProperty meta = pi.MetaProperty;

            // Setup the look and feel of the propertygrid
            if (meta.UsesCustomEditor || pi.Value is DataBindingValue)
            {
                return;
            }

            switch (meta.Type)
            {
                case PropertyType.Int:
                case PropertyType.Double:
                    this.SetNumericControls(propEnum, pi);
                    break;

                case PropertyType.Enum:
                case PropertyType.RandGenerator:
                    propEnum.Property.Feel = this.GetRegisteredFeel("list");
                    break;

                case PropertyType.Color:
                    propEnum.Property.Look = new PropertyColorLook();
                    break;

                case PropertyType.DateTime:
                    IDateTimeProperty dtProp = meta as IDateTimeProperty;
                    if (dtProp != null)
                    {
                        // DateTime with both parts uses the "g" standard pattern, short date with
                        // short time, through the adapter's look and feel. Date-only and time-only
                        // use the grid's own picker in short-date and time formats. Any other
                        // format gets no special control.
                        if (dtProp.Format == DateTimeFormat.DateTime)
                        {
                            VisualHint.SmartPropertyGrid.SpgSfpeAdapter.PropertyDateTimeLook pdtl = new VisualHint.SmartPropertyGrid.SpgSfpeAdapter.PropertyDateTimeLook();
                            pdtl.CustomFormat = "g";
                            propEnum.Property.Look = pdtl;
                            propEnum.Property.Feel = new VisualHint.SmartPropertyGrid.SpgSfpeAdapter.PropertyDateTimeFeel(this);
                        }
                        else if (dtProp.Format == DateTimeFormat.Date)
                        {
                            propEnum.Property.Look = new VisualHint.SmartPropertyGrid.PropertyDateTimeLook(System.Windows.Forms.DateTimePickerFormat.Short);
                            propEnum.Property.Feel = this.GetRegisteredFeel("datetime");
                        }
                        else if(dtProp.Format == DateTimeFormat.Time)
                        {
                            propEnum.Property.Look = new VisualHint.SmartPropertyGrid.PropertyDateTimeLook(System.Windows.Forms.DateTimePickerFormat.Time);
                            propEnum.Property.Feel = this.GetRegisteredFeel("datetime");
                        }
                    }

                    break;

                case PropertyType.Hyperlink:
                    IHyperlinkProperty href = meta as IHyperlinkProperty;
                    if (href != null)
                    {
                        // Web and email links get different format strings for the clicked link;
                        // other link types keep the grid's default.
                        if (href.LinkType == LinkType.Web)
                        {
                            propEnum.Property.HyperLinkFormat = "href={0}";
                        }
                        else if (href.LinkType == LinkType.Email)
                        {
                            propEnum.Property.HyperLinkFormat = @"mailto:{0}";
                        }
                    }

                    break;

                case PropertyType.Pair:
                    IPairProperty mprp = meta as IPairProperty;
                    IPair vpair = pi.Value as IPair;
                    // Child rows need both the meta property and a value implementing the matching
                    // interface. Otherwise no children are added, and the row shows only the text
                    // form that GetValue produced.
                    if (mprp != null && vpair != null)
                    {
                        this.DisplaySubProperty(propEnum, owner, meta, mprp.Alpha.DisplayName, new PropertyInfo(mprp.Alpha, vpair.Alpha));
                        this.DisplaySubProperty(propEnum, owner, meta, mprp.Beta.DisplayName, new PropertyInfo(mprp.Beta, vpair.Beta));
                    }

                    break;

                case PropertyType.Triplet:
                    ITripletProperty mptp = meta as ITripletProperty;
                    ITriplet triplet = pi.Value as ITriplet;
                    if (mptp != null && triplet != null)
                    {
                        this.DisplaySubProperty(propEnum, owner, meta, mptp.Alpha.DisplayName, new PropertyInfo(mptp.Alpha, triplet.Alpha));
                        this.DisplaySubProperty(propEnum, owner, meta, mptp.Beta.DisplayName, new PropertyInfo(mptp.Beta, triplet.Beta));
                        this.DisplaySubProperty(propEnum, owner, meta, mptp.Gamma.DisplayName, new PropertyInfo(mptp.Gamma, triplet.Gamma));
                    }

                    break;
                case PropertyType.Position:
                    IPositionProperty posp = meta as IPositionProperty;
                    Position position = pi.Value as Position;
                    if (posp != null && position != null)
                    {
                        // Before the rows are built, the position is brought into line with its
                        // space. A three-axis space gets a z coordinate at the space's lower z
                        // bound when it has none, and a space with other axes loses its z. These
                        // assignments change the Position object held in pi.Value.
                        if (position.Format == PositionFormat.Space && position.Space != null)
                        {
                            // Populate the z-value
                            if (position.Space.Axes == SpaceAxes.Three && position.CoordZ == null)
                            {
                                position.CoordZ = new Coordinate(position.Space.LowerBoundZ);
                            }
                            else if (position.Space.Axes != SpaceAxes.Three && position.CoordZ != null)
                            {
                                //Clear it out.
                                position.CoordZ = null;
                            }
                        }

                        this.SetCoordinateEntry(propEnum, posp, position.CoordX, position.Format, 'x');
                        this.SetCoordinateEntry(propEnum, posp, position.CoordY, position.Format, 'y');

                        // The z row depends on the adjustment above: a z added for a three-axis
                        // space gets a row, and a z removed gets none.
                        if (position.CoordZ != null)
                        {
                            this.SetCoordinateEntry(propEnum, posp, position.CoordZ, position.Format, 'z');
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// A plain int uses a trackbar when its range is at most 200 wide, and an up/down edit
        /// otherwise: bounds 0..200 give a trackbar, 0..201 an up/down edit. A NumberUnit value
        /// adds a managed "unit" value listing the allowed unit names with the current unit
        /// selected, plus a unit look and feel. GetGridValue reads this "unit" value back. Either
        /// way, a min/max validator enforces the meta bounds.
        /// </summary>
        private void SetNumericControls(PropertyEnumerator propEnum, IPropertyInfo pi) 
        {
            Attribute[] attributes = null;

            IMetaProperty meta = pi.MetaProperty;
            if (meta is IIntProperty)
            {
                // If this is an integer, we may want to just use a basic edit control.
                IIntProperty iMeta = meta as IIntProperty;
                NumberUnit<int> iValue = pi.Value as NumberUnit<int>;
                if (iValue == null)
                {
                    // The trackbar only suits small ranges, so check the
                    // dimensions of the property and select a feel
                    // appropriately.
                    if(iMeta.UpperBound - iMeta.LowerBound <= 200)
                    {
                        propEnum.Property.Feel = this.GetRegisteredFeel("trackbaredit");
                    }
                    else
                    {
                        propEnum.Property.Feel = this.GetRegisteredFeel("editupdown");
                    }
                }
                else
                {
                    attributes = new Attribute[1];
                    string[] vals = new string[iMeta.Units.Count];
                    iMeta.Units.CopyTo(vals, 0);
                    attributes[0] = new PropertyValueDisplayedAsAttribute(vals);
                    propEnum.Property.AddManagedValue("unit", typeof(string), iValue.Units, attributes);
                    propEnum.Property.Look = new PropertyUnitLook();
                    propEnum.Property.Feel = this.GetRegisteredFeel("editunit");
                }

                propEnum.Property.Value.Validator = new PropertyValidatorMinMax(iMeta.LowerBound, iMeta.UpperBound);
                return;
            }

            if (meta is IDoubleProperty)
            {
                IDoubleProperty dMeta = meta as IDoubleProperty;
                NumberUnit<double> dValue = pi.Value as NumberUnit<double>;
                if (dValue == null)
                {
                    // Plain doubles always use the up/down edit, whatever their range.
                    propEnum.Property.Feel = this.GetRegisteredFeel("editupdown");
                }
                else
                {
                    attributes = new Attribute[1];
                    string[] vals = new string[dMeta.Units.Count];
                    dMeta.Units.CopyTo(vals, 0);
                    attributes[0] = new PropertyValueDisplayedAsAttribute(vals);
                    propEnum.Property.AddManagedValue("unit", typeof(string), dValue.Units, attributes);
                    propEnum.Property.Look = new PropertyUnitLook();
                    propEnum.Property.Feel = this.GetRegisteredFeel("editunit");
                }

                propEnum.Property.Value.Validator = new PropertyValidatorMinMax(dMeta.LowerBound, dMeta.UpperBound);
            }
        }

        /// <summary>
        /// Reads the host's "Model.Space" value. The result is null when the host is not a property
        /// owner or the value is not a Space. Coordinate labels, units and bounds all depend on it.
        /// </summary>
        private Space GetHostSpace()
        {
            Space space = null;
            IPropertyOwner owner = this.mHost as IPropertyOwner;
            if (owner != null)
            {
                space = owner.GetValue("Model.Space") as Space;
            }

            return space;
        }

        /// <summary>
        /// Adds one child row for an axis. X and Y become Latitude and Longitude when the format is
        /// lat-long, or is Space with a host space in LLA coordinates; those rows use the lat-long
        /// editor. Otherwise they become X or Y Coordinate, with units where available. Labels
        /// follow the format argument, while units and bounds follow meta.Format.
        /// </summary>
        private void SetCoordinateEntry(PropertyEnumerator propEnum, IPositionProperty meta, Coordinate coordinate, PositionFormat format, char axis)
        {
            PropertyEnumerator pe = null;

            List<string> units = new List<string>();
            double lower = double.MinValue;
            double upper = double.MaxValue;
            Space space = this.GetHostSpace();
            if (axis == 'x')
            {
                if (format == PositionFormat.LatLong || format == PositionFormat.LatLongAltitude ||
                   (space != null && space.CoordinateSystem == SpaceCoordinates.LLA && format == PositionFormat.Space)) 
                {
                    pe = this.AppendManagedProperty(propEnum, this.mNdx++, "Latitude", typeof(double), coordinate.Position, string.Empty, null);
                    pe.Property.Feel = new PropertyLatLongFeel(this);
                    pe.Property.Look = new PropertyLatLongLook(LatLongContent.Latitude, 0, 0, string.Empty, string.Empty, LatLongEditor.VisibleFieldsMode.All);
                }
                else
                {
                    pe = this.AppendManagedProperty(propEnum, this.mNdx++, "X Coordinate", typeof(double), coordinate.Position, string.Empty, null);
                    // In Space format the only unit offered is the unit of the space's lower
                    // bound, and the coordinate's own unit is overwritten to match it. Otherwise
                    // every DistanceUnits value sharing a bit with the meta lower bound's unit is
                    // offered, treating the unit as flags; a value with no bits set never matches.
                    if (meta.Format == PositionFormat.Space && space != null)
                    {
                        units.Add(space.LowerBoundX.Units.ToString());
                        coordinate.Units = space.LowerBoundX.Units;
                    }
                    else if (coordinate.Units != DistanceUnits.None && meta.LowerBound.CoordX.Units != DistanceUnits.None)
                    {
                        foreach (DistanceUnits units1 in Enum.GetValues(typeof(DistanceUnits)))
                        {
                            if ((units1 & meta.LowerBound.CoordX.Units) > 0)
                            {
                                units.Add(units1.ToString());
                            }
                        }
                    }

                    // With no units gathered, the row stays a plain double with no unit value.
                    if (units.Count > 0)
                    {
                        Attribute[] attributes = new Attribute[1] { new PropertyValueDisplayedAsAttribute(units) };
                        pe.Property.AddManagedValue("unit", typeof(string), coordinate.Units.ToString(), attributes);
                        pe.Property.Look = new PropertyUnitLook();
                        pe.Property.Feel = this.GetRegisteredFeel("editunit");
                    }
                }

                // The validator range starts unbounded, takes the meta bounds, and is replaced by
                // the host space bounds in Space format. Meta bounds 0..100 on x with a host space
                // spanning -50..50 give a validator of -50..50.
                lower = meta.LowerBound.CoordX.Position;
                upper = meta.UpperBound.CoordX.Position;
                if (meta.Format == PositionFormat.Space && space != null)
                {
                    // If we have a space then those ranges are used.
                    lower = space.LowerBoundX.Position;
                    upper = space.UpperBoundX.Position;
                }

                pe.Property.Value.Validator = new PropertyValidatorMinMax(lower, upper);
            }
            else if (axis == 'y')
            {
                // Mirrors the x branch, using Longitude and the Y bounds and units.
                if (format == PositionFormat.LatLong || format == PositionFormat.LatLongAltitude ||
                   (space != null && space.CoordinateSystem == SpaceCoordinates.LLA && format == PositionFormat.Space))
                {
                    pe = this.AppendManagedProperty(propEnum, this.mNdx++, "Longitude", typeof(double), coordinate.Position, string.Empty, null);
                    pe.Property.Feel = new PropertyLatLongFeel(this);
                    pe.Property.Look = new PropertyLatLongLook(LatLongContent.Longitude, 0, 0, string.Empty, string.Empty, LatLongEditor.VisibleFieldsMode.All);
                }
                else
                {
                    pe = this.AppendManagedProperty(propEnum, this.mNdx++, "Y Coordinate", typeof(double), coordinate.Position, string.Empty, null);
                    if (meta.Format == PositionFormat.Space && space != null)
                    {
                        units.Add(space.LowerBoundY.Units.ToString());
                        coordinate.Units = space.LowerBoundY.Units;
                    }
                    else if (coordinate.Units != DistanceUnits.None && meta.LowerBound.CoordY.Units != DistanceUnits.None)
                    {
                        foreach (DistanceUnits units1 in Enum.GetValues(typeof(DistanceUnits)))
                        {
                            if ((units1 & meta.LowerBound.CoordY.Units) > 0)
                            {
                                units.Add(units1.ToString());
                            }
                        }
                    }

                    if (units.Count > 0)
                    {
                        Attribute[] attributes = new Attribute[1] { new PropertyValueDisplayedAsAttribute(units) };
                        pe.Property.AddManagedValue("unit", typeof(string), coordinate.Units.ToString(), attributes);
                        pe.Property.Look = new PropertyUnitLook();
                        pe.Property.Feel = this.GetRegisteredFeel("editunit");
                    }
                }

                lower = meta.LowerBound.CoordY.Position;
                upper = meta.UpperBound.CoordY.Position;
                if (meta.Format == PositionFormat.Space && space != null)
                {
                    // If we have a space then those ranges are used.
                    lower = space.LowerBoundY.Position;
                    upper = space.UpperBoundY.Position;
                }

                pe.Property.Value.Validator = new PropertyValidatorMinMax(lower, upper);
            }
            else if (axis == 'z')
            {
                // Altitude is used for LatLongAltitude or an LLA space, and every other case gets
                // the Z Coordinate label. Unlike x and y, the z row can carry units even as
                // Altitude. The meta bounds fall back to the full double range when the meta
                // property has no z bound.
                if (format == PositionFormat.LatLongAltitude || (space != null && format == PositionFormat.Space && space.CoordinateSystem == SpaceCoordinates.LLA))
                {
                    pe = this.AppendManagedProperty(propEnum, this.mNdx++, "Altitude", typeof(double), coordinate.Position, string.Empty, null);
                }
                else if (format == PositionFormat.Cartesian3D || (space != null && format == PositionFormat.Space && space.CoordinateSystem == SpaceCoordinates.Cartesian && space.Axes == SpaceAxes.Three))
                {
                    pe = this.AppendManagedProperty(propEnum, this.mNdx++, "Z Coordinate", typeof(double), coordinate.Position, string.Empty, null);
                }
                else
                {
                    pe = this.AppendManagedProperty(propEnum, this.mNdx++, "Z Coordinate", typeof(double), coordinate.Position, string.Empty, null);
                }

                if (meta.Format == PositionFormat.Space && space != null)
                {
                    units.Add(space.LowerBoundZ.Units.ToString());
                    coordinate.Units = space.LowerBoundZ.Units;
                }
                else if (meta.LowerBound.CoordZ != null)
                {
                    foreach (DistanceUnits units1 in Enum.GetValues(typeof(DistanceUnits)))
                    {
                        if ((units1 & meta.LowerBound.CoordZ.Units) > 0)
                        {
                            units.Add(units1.ToString());
                        }
                    }
                }

                if (units.Count > 0)
                {
                    Attribute[] attributes = new Attribute[1] { new PropertyValueDisplayedAsAttribute(units) };
                    pe.Property.AddManagedValue("unit", typeof(string), coordinate.Units.ToString(), attributes);
                    pe.Property.Look = new PropertyUnitLook();
                    pe.Property.Feel = this.GetRegisteredFeel("editunit");
                }

                lower = meta.LowerBound.CoordZ == null ? double.MinValue : meta.LowerBound.CoordZ.Position;
                upper = meta.UpperBound.CoordZ == null ? double.MaxValue : meta.UpperBound.CoordZ.Position;
                if (meta.Format == PositionFormat.Space && space != null)
                {
                    // If we have a space then those ranges are used.
                    lower = space.LowerBoundZ.Position;
                    upper = space.UpperBoundZ.Position;
                }

                pe.Property.Value.Validator = new PropertyValidatorMinMax(lower, upper);
            }
        }

        /// <summary>
        /// Replaces the grid's default step for tagged Int and Double rows with the meta property's
        /// Step, parsing and reformatting the text. "10" with Step 5 gives "15" on up and "5" on
        /// down. Untagged rows, such as coordinate and pair children, keep the default stepping.
        /// </summary>
        private void OnPropertyUpDown(object sender, PropertyUpDownEventArgs e)
        {
            if (e.PropertyEnum.Property.Tag is OwnerInfo)
            {
                IMetaProperty meta = (e.PropertyEnum.Property.Tag as OwnerInfo).Property;
                switch (meta.Type)
                {
                    case PropertyType.Int:
                        IIntProperty iMeta = meta as IIntProperty;
                        if (iMeta != null)
                        {
                            e.Value = (Int32.Parse(e.Value) + ((e.ButtonPressed == PropertyUpDownEventArgs.UpDownButtons.UpButton) ? iMeta.Step : -iMeta.Step)).ToString();
                        }

                        break;
                    case PropertyType.Double:
                        IDoubleProperty dMeta = meta as IDoubleProperty;
                        if (dMeta != null)
                        {
                            e.Value = (Double.Parse(e.Value) + ((e.ButtonPressed == PropertyUpDownEventArgs.UpDownButtons.UpButton) ? dMeta.Step : -dMeta.Step)).ToString();
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Set only while OnPropertyChanged writes values back to owners, so OnBrixModified can
        /// tell this grid's own writes from outside changes.
        /// </summary>
        protected bool InternalEdit { get; set; }
        /// <summary>
        /// Writes an edit back to every owner tagged on the row. Child rows carry no tag, so the
        /// loop climbs to the nearest tagged ancestor and the value is rebuilt from that ancestor.
        /// Editing a Pair's beta child, for example, reads both children and forms a new pair. With
        /// a view, each owner gets its own undoable SetPropertyAction; without one, the value is
        /// set directly. The base handler runs last, after the owners are updated.
        /// </summary>
        protected override void OnPropertyChanged(VisualHint.SmartPropertyGrid.PropertyChangedEventArgs e)
        {
            OwnerInfo oi = e.PropertyEnum.Property.Tag as OwnerInfo;
            PropertyEnumerator propEnum = e.PropertyEnum;
            while (oi == null && propEnum.Parent != null)
            {
                propEnum = propEnum.Parent;
                if (propEnum != null && propEnum.Property != null && propEnum.Property.Tag is OwnerInfo)
                {
                    oi = (OwnerInfo)propEnum.Property.Tag;
                }
            }

            if (oi != null && oi.Owners.Count > 0)
            {
                this.InternalEdit = true;
                IMetaProperty meta = oi.Property;
                object newValue = this.GetGridValue(meta, meta.Type, propEnum);
                foreach (IPropertyOwner owner in oi.Owners)
                {
                    if (this.mView != null)
                    {
                        SetPropertyAction action = new SetPropertyAction(owner, meta.Key, newValue);
                        this.mView.UndoManager.RecordAction(action);
                    }
                    else
                    {
                        owner.SetValue(meta.Key, newValue);
                    }
                }

                this.InternalEdit = false;
            }

            base.OnPropertyChanged(e);
        }

        /// <summary>
        /// Turns a row back into a model value, the reverse of GetValue. Int and Double rows with a
        /// unit look become NumberUnit with the selected unit text, and otherwise yield the raw
        /// value. Composite kinds read their child rows recursively as doubles, build the
        /// composite, and write its ToString into the parent row so the summary text matches.
        /// </summary>
        private object GetGridValue(IMetaProperty meta, PropertyType type, PropertyEnumerator propEnum)
        {
            object value = null;
            object units = null;
            switch (type)
            {
                case PropertyType.Int:
                    if (propEnum.Property.Look != null && propEnum.Property.Look is PropertyUnitLook)
                    {
                        units = propEnum.Property.GetValue("unit").GetValue();
                    }

                    if (units != null)
                    {
                        value = new NumberUnit<int>((int)propEnum.Property.Value.GetValue(), units.ToString());
                    }
                    else
                    {
                        value = propEnum.Property.Value.GetValue();
                    }

                    break;

                case PropertyType.Double:
                    if (propEnum.Property.Look != null && propEnum.Property.Look is PropertyUnitLook)
                    {
                        units = propEnum.Property.GetValue("unit").GetValue();
                    }

                    if (units != null)
                    {
                        value = new NumberUnit<double>((double)propEnum.Property.Value.GetValue(), units.ToString());
                    }
                    else
                    {
                        value = propEnum.Property.Value.GetValue();
                    }

                    break;

                case PropertyType.Pair:
                    if (propEnum.Children != null && propEnum.Children.Count == 2)
                    {
                        object alpha = this.GetGridValue(meta, PropertyType.Double, propEnum.Children.MoveFirst());
                        object beta = this.GetGridValue(meta, PropertyType.Double, propEnum.Children.MoveNext());
                        NumberUnit<double> nu_alpha = alpha as NumberUnit<double>;
                        NumberUnit<double> nu_beta = beta as NumberUnit<double>;
                        // The pair type depends on which children carry units: neither gives
                        // DoublePair, alpha only DoubleUnitXPair, beta only DoubleUnitYPair, and
                        // both DoubleUnitXYPair. A child without units must hold a double, or the
                        // cast throws.
                        if (nu_alpha == null && nu_beta == null)
                        {
                            value = new DoublePair((double)alpha, (double)beta);
                        }
                        else if (nu_alpha != null && nu_beta == null)
                        {
                            value = new DoubleUnitXPair(nu_alpha, (double)beta);
                        }
                        else if (nu_alpha == null && nu_beta != null)
                        {
                            value = new DoubleUnitYPair((double)alpha, nu_beta);
                        }
                        else if (nu_alpha != null && nu_beta != null)
                        {
                            value = new DoubleUnitXYPair(nu_alpha, nu_beta);
                        }

                        propEnum.Property.Value.SetValue(value.ToString());
                    }

                    break;

                case PropertyType.Position:
                    if (propEnum.Children != null)
                    {
                        IPositionProperty posProp = meta as IPositionProperty;
                        if (posProp != null)
                        {
                            // Children are read in order x, y, and then z only when there are
                            // three; with two children, z is passed as null. Positions in Space
                            // format get the current host space attached.
                            PropertyEnumerator cenum = propEnum.Children.MoveFirst();
                            PropertyEnumerator cenum2 = propEnum.Children.MoveNext();
                            PropertyEnumerator cenum3 = null;
                            if (propEnum.Children.Count == 3)
                            {
                                cenum3 = propEnum.Children.MoveLast();
                            }

                            // Obtain the values from the child controls to make up our position.
                            Coordinate x = this.GetCoordinate(posProp.Format, cenum, 'x');
                            Coordinate y = this.GetCoordinate(posProp.Format, cenum2, 'y');
                            Coordinate z = this.GetCoordinate(posProp.Format, cenum3, 'z');
                            Position position = new Position(x, y, z, posProp.Format);
                            if (posProp.Format == PositionFormat.Space)
                            {
                                position.Space = this.GetHostSpace();
                            }

                            value = position;
                            propEnum.Property.Value.SetValue(value.ToString());
                        }
                    }

                    break;

                case PropertyType.Triplet:
                    if (propEnum.Children != null && propEnum.Children.Count == 3)
                    {
                        object alpha = this.GetGridValue(meta, PropertyType.Double, propEnum.Children.MoveFirst());
                        object beta = this.GetGridValue(meta, PropertyType.Double, propEnum.Children.MoveNext());
                        object gamma = this.GetGridValue(meta, PropertyType.Double, propEnum.Children.MoveLast());
                        NumberUnit<double> nu_alpha = alpha as NumberUnit<double>;
                        NumberUnit<double> nu_beta = beta as NumberUnit<double>;
                        NumberUnit<double> nu_gamma = gamma as NumberUnit<double>;

                        // Triplets cover all eight combinations of plain and unit components, so
                        // the generic type records which of alpha, beta and gamma carry units.
                        if (nu_alpha == null && nu_beta == null && nu_gamma == null)
                        {
                            value = new Triplet<double, double, double>((double)alpha, (double)beta, (double)gamma);
                        }
                        else if (nu_alpha != null && nu_beta == null && nu_gamma == null)
                        {
                            value = new Triplet<NumberUnit<double>, double, double>(nu_alpha, (double)beta, (double)gamma);
                        }
                        else if (nu_alpha == null && nu_beta != null && nu_gamma == null)
                        {
                            value = new Triplet<double, NumberUnit<double>, double>((double)alpha, nu_beta, (double)gamma);
                        }
                        else if (nu_alpha == null && nu_beta == null && nu_gamma != null)
                        {
                            value = new Triplet<double, double, NumberUnit<double>>((double)alpha, (double)beta, nu_gamma);
                        }
                        else if (nu_alpha != null && nu_beta != null && nu_gamma == null)
                        {
                            value = new Triplet<NumberUnit<double>, NumberUnit<double>, double>(nu_alpha, nu_beta, (double)gamma);
                        }
                        else if (nu_alpha != null && nu_beta == null && nu_gamma != null)
                        {
                            value = new Triplet<NumberUnit<double>, double, NumberUnit<double>>(nu_alpha, (double)beta, nu_gamma);
                        }
                        else if (nu_alpha == null && nu_beta != null && nu_gamma != null)
                        {
                            value = new Triplet<double, NumberUnit<double>, NumberUnit<double>>((double)alpha, nu_beta, nu_gamma);
                        }
                        else if (nu_alpha != null && nu_beta != null && nu_gamma != null)
                        {
                            value = new Triplet<NumberUnit<double>, NumberUnit<double>, NumberUnit<double>>(nu_alpha, nu_beta, nu_gamma);
                        }

                        propEnum.Property.Value.SetValue(value.ToString());
                    }

                    break;

                case PropertyType.RandGenerator:
                    // The row text is parsed into GeneratorType ignoring case; an unknown name
                    // throws.
                    value = Enum.Parse(typeof(GeneratorType), propEnum.Property.Value.GetValue().ToString(), true);
                    break;

                case PropertyType.ReferenceBrix:
                    IBrix brixValue = propEnum.Property.Value.GetValue() as IBrix;
                    // Stores the referenced brix's id, or Guid.Empty when the row holds no brix.
                    // GetValue resolves the Guid back to a brix on the next build.
                    if (brixValue == null)
                    {
                        value = Guid.Empty;
                    }
                    else
                    {
                        value = brixValue.Id;
                    }

                    break;

                default:
                    value = propEnum.Property.Value.GetValue();
                    break;
            }

            return value;
        }

        /// <summary>
        /// A null row, such as the missing third child of a two-axis position, gives null. X and Y
        /// in the lat-long formats are plain numbers. Every other axis reads its "unit" value,
        /// parsed case-insensitively into DistanceUnits, and defaults to None when the row has no
        /// unit look. Space-format rows shown as latitude and longitude have no unit look, so they
        /// also get None. The row value must be a boxed double.
        /// </summary>
        private Coordinate GetCoordinate(PositionFormat format, PropertyEnumerator propEnum, char axis)
        {
            Coordinate coordinate = null;
            if (propEnum != null)
            {
                if ((axis == 'x' || axis == 'y') && (format == PositionFormat.LatLong || format == PositionFormat.LatLongAltitude))
                {
                    coordinate = new Coordinate((double)propEnum.Property.Value.GetValue());
                }
                else
                {
                    object units = null;
                    DistanceUnits unitType = DistanceUnits.None;
                    if (propEnum.Property.Look != null && propEnum.Property.Look is PropertyUnitLook)
                    {
                        units = propEnum.Property.GetValue("unit").GetValue();
                    }

                    if (units != null)
                    {
                        unitType = (DistanceUnits)Enum.Parse(typeof(DistanceUnits), units.ToString(), true);
                    }

                    coordinate = new Coordinate((double)propEnum.Property.Value.GetValue(), unitType);
                }
            }

            return coordinate;
        }

        /// <summary>
        /// Supplies the choices for Enum rows, asking the tagged OwnerInfo's Owner for the values
        /// of the property key before the base handler runs.
        /// </summary>
        protected override void OnDisplayedValuesNeeded(DisplayedValuesNeededEventArgs e)
        {
            if (e.PropertyEnum.Property.Tag is OwnerInfo)
            {
                OwnerInfo oi = e.PropertyEnum.Property.Tag as OwnerInfo;
                IMetaProperty meta = oi.Property;
                if (meta.Type == PropertyType.Enum)
                {
                    e.DisplayedValues = oi.Owner.GetEnumPropertyValues(meta.Key);
                }
            }

            base.OnDisplayedValuesNeeded(e);
        }

        /// <summary>
        /// Shows a tip only for type, list or range failures, and only when the grid is set to
        /// report invalid values with a visual tip.
        /// </summary>
        private void OnValueValidation(object sender, ValueValidationEventArgs e)
        {
            if ((e.ValueValidationResult & (ValueValidationResult.InvalidType | ValueValidationResult.InvalidList | ValueValidationResult.InvalidRange)) != 0 && this.ValueNotValidBehaviorMode == ValueNotValidBehaviorModes.ShowVisualTip)
            {
                // Don't show a message if it's already being displayed.
                if (vtp.IsTipDisplayed)
                {
                    return;
                }

                // We can only display the error message if the editor is textbox based.
                Control c = (this.InPlaceControl as IInPlaceControl).TextBox;
                // The text box comes from the in-place control's TextBox, falling back to the
                // in-place control itself when that is a text box.
                if (c == null)
                {
                    c = this.InPlaceControl as TextBoxBase;
                }

                if (c != null)
                {
                    // The tip shows the validation message, titled with the row's display name. It
                    // is anchored to the in-place control's rectangle in screen coordinates and
                    // shown on mouse-up or focus.
                    this.visualTip.Text = e.Message;
                    this.visualTip.Font = new Font(this.visualTip.Font, FontStyle.Regular);
                    this.visualTip.Title = e.PropertyEnum.Property.DisplayName;

                    vtp.SetVisualTip(e.PropertyEnum, this.visualTip);

                    Rectangle clientRect = c.RectangleToScreen(this.InPlaceControl.ClientRectangle);

                    vtp.ShowTip(this.visualTip, clientRect, c, VisualTipDisplayOptions.ShowOnMouseUp | VisualTipDisplayOptions.ShowOnFocus);
                }
            }
        }

        private void OnHyperlinkClicked(object sender, PropertyHyperLinkClickedEventArgs e)
        {
        }

        /// <summary>
        /// Refreshes the row for a property changed on a selected owner. The lookup key is built as
        /// in DisplayProperty, owner id and key joined by "&amp;", so a change to a property that
        /// has no row is ignored.
        /// </summary>
        private void OnBrixModified(object sender, BrixEventArgs e) 
        {
            if (this.mRef.Contains(e.Brix))
            {
                int propId;
                string keyName = e.Brix != null ? e.Brix.Id.ToString() + "&" + e.Property.Key : e.Property.Key;
                if (this.mKeyToIdMap.TryGetValue(keyName, out propId))
                {
                    PropertyEnumerator pe = this.FindProperty(propId);
                    // References are kept as Guids, so the row is set to the brix object that the
                    // changed brix's host document returns for that id. This branch runs without
                    // the selection, depth and InternalEdit checks below.
                    if (e.Property.Type == PropertyType.ReferenceBrix)
                    {
                        // We want the actual external brix. We need to get the brix from the
                        // host itself, not the one contained in e.AffectBrixs.
                        IBrixOwner brixOwner = e.Brix.Host as IBrixDocument;
                        IBrix ebrix = brixOwner.GetBrixFromId((Guid)e.Value);
                        pe.Property.Value.SetValue(ebrix);
                    }
                    else if (pe.Property != null)
                    {
                        // Every row below the top level follows the change, the selected one too,
                        // so an undo of the grid's own edit shows in its row.
                        if ((this.SelectedPropertyEnumerator.Property.Id != pe.Property.Id) || (this.SelectedPropertyEnumerator.HasParent && this.SelectedPropertyEnumerator.Parent.Property.Id != pe.Property.Id))
                        {
                            // Returns for top-level rows, and for any change raised while
                            // InternalEdit is set, which is how this grid's own write from
                            // OnPropertyChanged is kept out. An undo or an outside change arrives
                            // with InternalEdit false and updates the row.
                            if (pe.Depth == 0 || this.InternalEdit)
                            {
                                return;
                            }

                            // Updates are batched between BeginUpdate and EndUpdate. Composite and
                            // text kinds set the row text with ToString, matching the string-typed
                            // rows that GetType produces. Position then pushes each coordinate
                            // into the child rows.
                            this.BeginUpdate();
                            switch (e.Property.Type)
                            {
                                case PropertyType.Position:
                                    pe.Property.Value.SetValue(e.Value.ToString());
                                    this.UpdatePositionValues(e.Property as IPositionProperty, pe, e.Value as Position);
                                    break;

                                case PropertyType.Pair:
                                    pe.Property.Value.SetValue(e.Value.ToString());
                                    this.UpdatePairValue(e.Property as IPairProperty, pe, e.Value as IPair);
                                    break;

                                case PropertyType.Triplet:
                                    pe.Property.Value.SetValue(e.Value.ToString());
                                    this.UpdateTripletValue(e.Property as ITripletProperty, pe, e.Value as ITriplet);
                                    break;
                                case PropertyType.Enum:
                                case PropertyType.RandGenerator:
                                    pe.Property.Value.SetValue(e.Value.ToString());
                                    break;

                                default:
                                    pe.Property.Value.SetValue(e.Value);
                                    break;
                            }

                            this.EndUpdate();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies coordinates into the child rows in x then y order, touching a row only when its
        /// current value differs. The third child is updated only for the LatLongAltitude and
        /// Cartesian3D meta formats.
        /// </summary>
        private void UpdatePositionValues(IPositionProperty meta, PropertyEnumerator pe, Position pos)
        {
            PropertyEnumerator cenum = pe.Children.MoveFirst();
            if (cenum != null && cenum.Property != null && !cenum.Property.Value.GetValue().Equals(pos.CoordX))
            {
                cenum.Property.Value.SetValue(pos.CoordX.Position);
            }

            cenum = pe.Children.MoveNext();
            if (cenum != null && cenum.Property != null && !cenum.Property.Value.GetValue().Equals(pos.CoordY))
            {
                cenum.Property.Value.SetValue(pos.CoordY.Position);
            }

            if (meta.Format == PositionFormat.LatLongAltitude || meta.Format == PositionFormat.Cartesian3D)
            {
                cenum = pe.Children.MoveNext();
                if (cenum != null && cenum.Property != null && !cenum.Property.Value.GetValue().Equals(pos.CoordZ))
                {
                    cenum.Property.Value.SetValue(pos.CoordZ.Position);
                }
            }
        }

        private void UpdatePairValue(IPairProperty meta, PropertyEnumerator pe, IPair value)
        {
        }

        private void UpdateTripletValue(ITripletProperty meta, PropertyEnumerator pe, ITriplet value) 
        {
        }

        /// <summary>
        /// A right click opens the mode menu for the selected row, which may not be the row under
        /// the pointer, and only when that row has a mode image. Only clicks with X strictly
        /// between 24 and 40 open it: X 30 does, 40 does not. The two items carry tags 0 and 1,
        /// which OnSelectMode reads as the new mode; they match image list entries 0 and 1.
        /// </summary>
        private void OnMouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                PropertyEnumerator pe = this.SelectedPropertyEnumerator;
                if (pe != null && pe.Property.ImageIndex != -1)
                {
                    Rectangle textRect = new Rectangle();
                    textRect = pe.Property.GetLabelTextRect(textRect, pe);
                    if (e.X > 24 && e.X < 40)
                    {
                        ContextMenuStrip dropdown = new ContextMenuStrip();
                        ToolStripMenuItem menuItem = new ToolStripMenuItem("User Input", this.ImageList.Images[0], new EventHandler(this.OnSelectMode));
                        menuItem.Tag = 0;
                        dropdown.Items.Add(menuItem);
                        menuItem = new ToolStripMenuItem("External Binding", this.ImageList.Images[1], new EventHandler(this.OnSelectMode));
                        menuItem.Tag = 1;
                        dropdown.Items.Add(menuItem);
                        dropdown.Show(this, new System.Drawing.Point(e.X, e.Y));
                    }
                }
            }
        }

        /// <summary>
        /// Switches the selected row between user input (mode 0) and external binding (mode 1).
        /// Top-level rows, and a choice equal to the row's current image index, are ignored.
        /// </summary>
        private void OnSelectMode(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
            if (tsmi == null)
            {
                return;
            }

            int mode = Convert.ToInt32(tsmi.Tag);

            // We don't allow editing of the top level nodes
            PropertyEnumerator pe = this.SelectedPropertyEnumerator;
            if (pe.Depth == 0 || pe.Property.ImageIndex == mode)
            {
                return;
            }

            // A row cannot change type in place, so it is deleted and recreated with the same id
            // and position. It is inserted before the next visible sibling, or appended to the
            // parent when it was last. Reusing the id keeps the mKeyToIdMap entries valid for
            // OnBrixModified.
            this.BeginUpdate();
            OwnerInfo oi = pe.Property.Tag as OwnerInfo;
            object value = pe.Property.Value.GetValue();
            int kdx = pe.Property.Id;

            PropertyEnumerator parent = pe.Parent;
            PropertyEnumerator next = pe.GetVisibleSiblingEnumerator().MoveNext();
            this.DeleteProperty(pe);

            string name = string.IsNullOrEmpty(oi.Property.DisplayName) ? oi.Property.Name : oi.Property.DisplayName;
            Attribute[] attributes = null;
            switch (mode)
            {
                case 0:
                    Type type = this.GetType(oi.PropertyInfo);
                    // Returning to user input discards the previous value and restarts from the
                    // meta default, converted as GetValue does: a NumberUnit default gives its
                    // bare number, and text kinds give their string.
                    oi.PropertyInfo.Value = oi.Property.Default;
                    object vkind = oi.PropertyInfo.Value;
                    switch (oi.Property.Type)
                    {
                        case PropertyType.Int:
                            NumberUnit<int> iu = vkind as NumberUnit<int>;
                            if (iu != null)
                            {
                                vkind = iu.Value;
                            }

                            break;
                        case PropertyType.Double:
                            NumberUnit<double> du = vkind as NumberUnit<double>;
                            if (du != null)
                            {
                                vkind = du.Value;
                            }

                            break;
                        case PropertyType.Enum:
                        case PropertyType.Pair:
                        case PropertyType.Triplet:
                        case PropertyType.Position:
                        case PropertyType.RandGenerator:
                            vkind = vkind != null ? vkind.ToString() : string.Empty;
                            break;
                    }

                    attributes = this.GetAttributes(oi.Property);
                    if (next != null)
                    {
                        pe = this.InsertManagedProperty(next, kdx, name, type, vkind, oi.Property.Description, attributes);
                    }
                    else
                    {
                        pe = this.AppendManagedProperty(parent, kdx, name, type, vkind, oi.Property.Description, attributes);
                    }

                    this.SetLookAndFeel(pe, oi.Owner, oi.PropertyInfo);
                    break;
                case 1:
                    // Binding mode stores a fresh DataBindingValue on the property info and shows
                    // the row with the binding editor. SetLookAndFeel is not applied, matching how
                    // DisplayProperty treats bound rows.
                    attributes = new Attribute[1] { new EditorAttribute(typeof(ExternalBindingEditor), typeof(UITypeEditor)) };
                    oi.PropertyInfo.Value = new DataBindingValue();
                    if (next != null)
                    {
                        pe = this.InsertManagedProperty(next, kdx, name, typeof(DataBindingValue), new DataBindingValue(), oi.Property.Description, attributes);
                    }
                    else
                    {
                        pe = this.AppendManagedProperty(parent, kdx, name, typeof(DataBindingValue), new DataBindingValue(), oi.Property.Description, attributes);
                    }

                    break;
            }

            // The tag and image must be put back on the new row. Without them, later edits, enum
            // lists and mode switches would not find the OwnerInfo.
            pe.Property.ImageIndex = mode;
            pe.Property.Tag = oi;

            // The new value goes to all owners: one undoable action over the whole list when there
            // is a view, or a direct set on each owner when there is none.
            if (this.mView != null)
            {
                SetPropertyAction action = new SetPropertyAction(oi.Owners, oi.Property.Key, oi.PropertyInfo.Value);
                this.mView.UndoManager.RecordAction(action);
            }
            else
            {
                foreach (IPropertyOwner owner in oi.Owners)
                {
                    owner.SetValue(oi.Property.Key, oi.PropertyInfo.Value);
                }
            }

            this.SelectProperty(pe);
            this.EndUpdate();
        }

        /// <summary>
        /// After the base handler, attaches the type converter for the committed value's runtime
        /// type; a double, for example, gets DoubleConverter. Strings not marked as text are left
        /// alone, and a null value attaches nothing.
        /// </summary>
        protected override void OnBeginCommitChanges(CommitChangesEventArgs e)
        {
            base.OnBeginCommitChanges(e);
            if (e != null && e.Value != null)
            {
                if (e.Value.GetType().Equals(typeof(string)) && !e.ValueIsText)
                {
                    return;
                }

                TypeConverterAttribute tca = new TypeConverterAttribute(TypeDescriptor.GetConverter(e.Value).GetType());
                e.PropertyEnum.Property.Value.SetAttribute(tca);
            }
        }

        #region Variables

        /// <notowned />
        private IDranoNoApp mParentApp;

        /// <notowned />
        private IBrixOwner mHost;

        /// <notowned />
        private Dictionary<string, PropertyEnumerator> mCategories;

        /// <notowned />
        private Dictionary<string, int> mKeyToIdMap;

        /// <notowned />
        private IView mView;

        /// <notowned />
        private List<IPropertyOwner> mRef;

        /// <notowned />
        private PropertyEnumerator mCurrentCat;

        /// <notowned />
        private PropertyEnumerator mCurrentRoot;

        /// <notowned />
        private int mNdx;

        /// <notowned />
        private List<string> mIgnoredProperties;
        #endregion

        /// <summary>
        /// The host viewed as a brix document, or null when it is not one. In that case
        /// ReferenceBrix values resolve to null in GetValue.
        /// </summary>
        private IBrixDocument HostDocument
        {
            get
            {
                return this.mHost as IBrixDocument;
            }
        }

        #region IExtension Members

        /// <summary>
        /// The explicit IExtension name returns the control Name, the same text that ToString
        /// gives.
        /// </summary>
        string IExtension.Name
        {
            get { return this.Name; }
        }

        #endregion
    }
}
