using DranoNo.Platform;
using RenvoDor.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenvoDor.Model
{
    /// <summary>
    /// A BRIX data source is a BRIX component that is composed of a collection of compatible
    /// data bindings.  Examples of BRIX data sources include TEXT, CSV, XLS, and SQL sources.
    /// </summary>
    [Serializable]
    public abstract class DataSource : Brix, IDataSource
    {
        #region Declarations

        public static Guid PaletteId = new Guid("639F83D1-9416-4e2b-9450-10222D8F132E");

        #endregion


        #region Constructor


        /// <summary>
        /// Initializes an instance of <c>DataSource</c>.
        /// </summary>
        public DataSource()
            :base()
        {
            ValueCache = new Dictionary<Guid, object>();
        }


        /// <summary>
        /// Initializes an instance of <c>DataSource</c>.
        /// </summary>
        /// <param name="host">A reference to the BICS environment host.</param>
        /// <param name="parent">An optional parent BRIX reference.</param>
        /// <param name="template">A brix template instance containing essential behavior information.</param>
        public DataSource(IBrixOwner host, IBrix parent, IBrixTemplate template)
            : base(host, parent, template)
        {
            ValueCache = new Dictionary<Guid, object>();
        }

        #endregion




        #region Properties

        /// <summary>
        /// Maps a binding id to its last fetched value; null is a valid cached result.
        /// </summary>
        protected Dictionary<Guid, object> ValueCache { get; set; }
        #endregion


        #region IDataSource Members

        public string Description
        {
            get { return GetValue(DranoNo.Resources.propertyDescription).ToString(); }
            set { SetValue(DranoNo.Resources.propertyDescription, value); }
        }

        #endregion


        #region IDataBindingConnector Members

        /// <summary>
        /// A read-only attribute that returns true if at least one of the 
        /// child binding is bound.
        /// </summary>
        public bool IsBound
        {
            get
            {
                foreach (IBrix binding in ChildBrix)
                {
                    IDataBinding dataBinding = binding as IDataBinding;
                    if (dataBinding != null && dataBinding.IsBound)
                        return true;
                }

                return false;
            }
        }

        public IList<IDataBinding> DataBindings
        {
            get
            {
                List<IDataBinding> bindings = new List<IDataBinding>();
                foreach (IBrix binding in ChildBrix)
                {
                    IDataBinding dataBinding = binding as IDataBinding;
                    if (dataBinding != null)
                        bindings.Add(dataBinding);
                }
                return bindings.AsReadOnly();
            }

        }

        public IList<IDataBinding> GetBindingsForType(PropertyType type)
        {
            List<IDataBinding> typedBindings = new List<IDataBinding>();
            foreach (IBrix binding in ChildBrix)
            {
                IDataBinding dataBinding = binding  as IDataBinding;
                // Assumes every child is an IDataBinding; any other child makes this throw.
                if (dataBinding.SupportedTypes.Contains(type))
                    typedBindings.Add(dataBinding);
            }
            return typedBindings;
        }

        public bool HasBindingsForType(PropertyType type)
        {
            foreach (IBrix binding in ChildBrix)
            {
                IDataBinding dataBinding = binding as IDataBinding;
                if (dataBinding.SupportedTypes.Contains(type))
                    return true;
            }
            return false;
        }

        #endregion

        #region IDataSource Members



        public virtual void GetAllValues(ILogger logger)
        {
            // Always get a fresh copy.
            ValueCache.Clear();
            // The cache has already been cleared, so a failed connect leaves it empty.
            if (!Connect(logger))
                return;
            
            foreach (IBrix binding in ChildBrix)
            {
                object value = null;
                try
                {
                    IDataBinding dataBinding = binding as IDataBinding;
                    if (dataBinding.IsBound)
                        value = dataBinding.GetValue(this, logger);
                }
                catch(Exception ex)
                {
                    if(logger != null)
                        logger.LogError("Error", ex.Message + "\r\n" + ex.StackTrace, null);
                }
                finally
                {
                    // Added in finally, so a failed binding caches null instead of being retried;
                    // a duplicate child id throws here.
                    ValueCache.Add(binding.Id, value);
                }
            }
            Close();
        }


        protected abstract bool Connect(ILogger logger);

        protected abstract void Close();

        public void Clear()
        {
            ValueCache.Clear();
        }

        public void Clear(Guid bindingId)
        {
            ValueCache.Remove(bindingId);
        }

        /// <summary>
        /// Retrieve's a particular bindings value.  By default binding values are cached.
        /// </summary>
        /// <param name="bindingId">ID of the desired binding.</param>
        /// <param name="meta">Meta property that identifies value type and other metadata.</param>
        /// <param name="logger">Optional reference to a ILogger that is used to report errors.</param>
        /// <param name="cache">Optionally cache the value.</param>
        /// <returns></returns>
        public virtual object GetValue(Guid bindingId, IMetaProperty meta, DranoNo.Platform.ILogger logger, bool cache)
        {
            object value = null;
            IDataBinding dataBinding = GetDataBinding(bindingId);
            if (dataBinding != null)
            {
                // Get cached value.
                if (ValueCache.ContainsKey(bindingId))
                {
                    ValueCache.TryGetValue(bindingId, out value);
                }
                else
                {
                    // If no value is cached, make a live connection.
                    if (Connect(logger))
                    {
                        value = dataBinding.GetValue(this, logger);
                        Close();
                    }
                }

                // Ensure that we are caching the binding value.
                if(cache)
                    ValueCache[bindingId] = value;

                // Shapevalue applies the active transformation on the value; e.g.,
                // multiply by 25.  If no transformation is specified, then no
                // action is taken.
                if (meta != null)
                    value = dataBinding.ShapeValue(value, meta, logger);
            }
            return value;
        }


        public IDataBinding GetDataBinding(Guid id)
        {
            return ChildBrix.ToList().Find(b => b.Id == id) as IDataBinding;
        }
        #endregion
    }
}
