/*
 * Subscribes to published results and caches what arrives in a DataSet with two tables.
 * Subscriptions builds one request per bound instance, each wired to OnReceivePublication, which
 * finds or adds a Subscriptions row for the document, solution, instance and copy, tags it with an
 * integer key, then appends a Results row carrying that key, the simulation time, the calendar
 * time and the value. The Results table is created by ConfigureDataTable, which SetValue runs
 * whenever the bound property type changes and ClearData runs when the cache structure is
 * incomplete, so its Values column type follows the binding.
 */
namespace DranoNo.Analysis;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RenvoDor.Model;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;
using DranoNo.Analysis.Value;
using DranoNo.Platform;

/// <summary>
/// Metadata brix whose purpose is to subscribe to published results.
/// </summary>
[Serializable()]
public sealed class SubscriptionBrix : Brix, ISubscriptionBrix
{
    #region --CONST MEMBERS--
    /// <summary>
    /// These names are used both to build the tables and inside the Select filter in
    /// OnReceivePublication, so renaming one changes both the schema and the query.
    /// </summary>
    public const string TableSubscriptions = "Subscriptions";
    public const string TableResults = "Results";
    public const string ColDocId = "DocId";
    public const string ColSolutionId = "SolutionId";
    public const string ColInstanceId = "InstanceId";
    public const string ColCopyId = "CopyId";
    public const string ColOwnerName = "Owner";
    public const string ColKey = "Key";
    public const string ColTime = "Time";
    public const string ColDateTime = "DateTime";
    public const string ColValues = "Values";
    #endregion
    #region --MEMBERS--
    private DataSet mResultCache;
    /// <summary>
    /// Marked non-serialized, so it is zero after deserialization; NextKey raises it to the largest
    /// key already in the table before use, which keeps new keys distinct.
    /// </summary>
    [NonSerialized] private int mKey = 0;
    #endregion //Members

    #region --CTOR/DTOR--
    public SubscriptionBrix()
    {
        InitResultCache();
    }

    public SubscriptionBrix(IBrixOwner host, IBrix? parent, IBrixTemplate template)
        : base(host, parent, template)
    {
        InitResultCache();
    }
    #endregion //Ctor/Dtor

    #region --FUNCTIONS--
    private void InitResultCache()
    {
        mResultCache = new DataSet();
        mResultCache.Tables.Add(InitSubscriptionsTable());
    }
    /// <summary>
    /// Fails, logging an error when a logger is given, if there is no binding or the binding has no
    /// property type; both checks read the stored Configuration.Bind value.
    /// </summary>
    public override bool IsValid(ILogger? logger)
    {
        bool valid = true;
        var result = BoundResultInfo;
        if (result == null)
        {
            valid = false;
            logger?.LogError("No Subscription", "The subscription brix is not associated with any values.", this);
        }
        else
        {
            if (result.PropertyType == PropertyType.None)
            {
                valid = false;
                logger?.LogError("No Property", "The subscription is not associated with a property.", this);
            }
        }
        return valid;
    }

    public override void SetValue(String key, object value)
    {
        // Template locking applies only to changes of the binding on brix built from a
        // SubscriptionBrixTemplate; the previous template id is read before the base call
        // overwrites it.
        var sInstanceLocking = (key == "Configuration.Bind" && this.Template is SubscriptionBrixTemplate);
        Guid prevTemplateId = Guid.Empty;
        if (sInstanceLocking)
        {  
            prevTemplateId = (GetValue(key) as BoundResultInfo)?.TemplateId ?? Guid.Empty;
        }
        var prevType = this.BoundPropertyType;

        base.SetValue(key, value);

        if (sInstanceLocking)
        {
            var newBind = value as BoundResultInfo;
            // When the binding moves to a template with a different id, the previously chosen
            // instances belong to the old template, so the instance list is reset to empty. That
            // nested call uses a different key and leaves the bound type unchanged, so it neither
            // resets again nor rebuilds the table.
            if (newBind != null && newBind.TemplateId != prevTemplateId)
            {
                SetValue("Configuration.Instance", new ReferenceBrixDataCollection());
            }
        }
        // Rebuilding drops the existing Results table and all its rows; for example, switching
        // from an Int to a Double property replaces an Int32 Values column with a double one.
        var newType = this.BoundPropertyType;
        if (newType != prevType)
        {
            ConfigureDataTable();
        }
    }

    /// <summary>
    /// Initialize the datatable.
    /// </summary>
    private void ConfigureDataTable()
    {
        if (mResultCache.Tables.Contains(TableResults))
            mResultCache.Tables.Remove(TableResults);

        DataTable results = new DataTable(TableResults);
        DataColumn[] cols = new DataColumn[]
        {
            new DataColumn(ColKey, typeof(Int32)),
            new DataColumn(ColTime, typeof(double)),
            new DataColumn(ColDateTime, typeof(System.DateTime)),
            null
        };

        Type values = null;
        // Int and Double get typed columns; every other property type stores values as object.
        switch (this.BoundPropertyType)
        {
            case PropertyType.Int:
                values = typeof(Int32);
                break;
            case PropertyType.Double:
                values = typeof(double);
                break;
            default:
                values = typeof(object);
                break;
        }
        cols[3] = new DataColumn(ColValues, values);
        results.Columns.AddRange(cols);
        mResultCache.Tables.Add(results);
    }

    /// <summary>
    /// Configure the initial subscriptions DataTable.
    /// </summary>
    /// <returns>The configured datatable.</returns>
    public static DataTable InitSubscriptionsTable()
    {
        DataTable subscriptions = null;
        try
        {
            subscriptions = new DataTable(TableSubscriptions);
            DataColumn[] cols = new DataColumn[]
            {
                    new DataColumn(ColDocId, typeof(Guid)),
                    new DataColumn(ColSolutionId, typeof(Guid)),
                    new DataColumn(ColInstanceId, typeof(Guid)),
                    new DataColumn(ColCopyId, typeof(Int32)),
                    new DataColumn(ColOwnerName, typeof(String)),
                    new DataColumn(ColKey, typeof(Int32))
            };
            subscriptions.Columns.AddRange(cols);
            // Key is the primary key, so each subscription row has a distinct key, and Results
            // rows refer back to it through their Key column.
            subscriptions.PrimaryKey = new DataColumn[] { cols[5] };
        }
        catch
        {
        }
        return subscriptions;
    }

    /// <summary>
    /// Handle the result of an event to which we are subscribed.
    /// </summary>
    /// <param name="publication">The details of the publication.</param>
    /// <param name="time">The simulation time of the value.</param>
    /// <param name="caltime">The calendar time of the value.</param>
    /// <param name="value">The published value.</param>
    private void OnReceivePublication(PublicationDetails publication, double time, System.DateTime caltime, object value)
    {
        // Publications without a solution id are ignored and record nothing.
        if (publication.SolutionId == Guid.Empty)
            return;

        int key = 0;

        // Check if a row with these solution/instance/copy ids already exist
        string filter =
            $"{ColInstanceId}='{publication.InstanceId.First}' AND " +
            $"{ColCopyId}={publication.InstanceId.Second} AND " +
            $"{ColSolutionId}='{publication.SolutionId}'";
        // The filter compares the instance and solution Guids as quoted strings and the copy id as
        // a number. Locking the Subscriptions table makes the lookup and the insert one step, so
        // two publications for the same new combination cannot both add a row.
        lock (mResultCache.Tables[TableSubscriptions])
        {
            var rows = mResultCache.Tables[TableSubscriptions].Select(filter);
            if (rows == null || rows.Length == 0)
            {
                // Values follow the column order DocId, SolutionId, InstanceId, CopyId, Owner,
                // Key; NextKey runs while this array is built and has already advanced mKey, which
                // is why key is read from mKey afterwards.
                object[] row = new object[]
                {
                    publication.DocumentId,
                    publication.SolutionId,
                    publication.InstanceId.First,
                    publication.InstanceId.Second,
                    publication.Name,
                    NextKey(mResultCache.Tables[TableSubscriptions])
                };

                key = mKey;
                // Tables[0] is the Subscriptions table when the cache was built by
                // InitResultCache, which adds it first.
                mResultCache.Tables[0].Rows.Add(row);
            }
            else
            {
                // Grab the key for the time
                key = (Int32)rows.First()[ColKey];
            }
        }

        // Record the time step
        object[] step = new object[]
        {
            key,
            time,
            caltime,
            value
        };
        // The step row follows the Key, Time, DateTime, Values column order; its value has to fit
        // the Values column type chosen by ConfigureDataTable.
        lock (mResultCache.Tables[TableResults])
        {
            mResultCache.Tables[TableResults].Rows.Add(step);
        }
    }

    /// <summary>
    /// Clear the cached subscription data.
    /// </summary>
    public void ClearData()
    {
        // Resetting the counter holds up because NextKey rescans the table; after Clear below the
        // table is empty, so the next key handed out is 1.
        mKey = 0;
        // Reinitialize the structures
        if (InitData())
        {
            InitResultCache();
            ConfigureDataTable();
        }

        // Clear removes the rows of every table but keeps their columns, so the cache stays ready
        // for new publications.
        mResultCache.Clear();
    }

    /// <summary>
    /// Returns the next subscription key, kept above any key already in the table.
    /// </summary>
    private int NextKey(DataTable subscriptions)
    {
        // Deleted rows are skipped because reading their values throws. For example, with mKey at
        // 2 and rows keyed 3 and 7, mKey becomes 7 and 8 is returned.
        foreach (DataRow r in subscriptions.Rows)
        {
            if (r.RowState != DataRowState.Deleted && r[ColKey] is int k && k > mKey)
                mKey = k;
        }
        return ++mKey;
    }

    /// <summary>
    /// Returns true when the cache needs rebuilding: no DataSet, a table count other than two, or
    /// either named table missing, since the name indexer yields null for an absent table.
    /// </summary>
    private bool InitData()
    {
        if (mResultCache == null)
            return true;
        if (mResultCache.Tables.Count != 2)
            return true;
        DataTable subscriptions = mResultCache.Tables[TableSubscriptions];
        DataTable results = mResultCache.Tables[TableResults];
        if (subscriptions == null || results == null)
            return true;

        return false;
    }
    #endregion //Functions

    #region --PROPERTIES--
    /// <summary>
    /// Get the handler for published data.
    /// </summary>
    public PublicationHandlerDelegate SubscriptionDataHandler
    {
        get { return new PublicationHandlerDelegate(OnReceivePublication); }
    }

    /// <summary>
    /// Get the analysis document to which this brix is associated, if there is one.
    /// </summary>
    public IAnalysisDocument AnalysisDocument
    {
        get
        {
            return this.Host as IAnalysisDocument;
        }
    }
    /// <summary>
    /// Get the current binding publication id.
    /// </summary>
    public int BoundPublication
    {
        get
        {
            var rInfo = BoundResultInfo;
            return rInfo?.BoundPublicationId ?? -1;
        }
    }

    /// <summary>
    /// If the brix is bound to a property on another brix, get the template id
    /// for the brix with that property.
    /// </summary>
    public Guid BoundTemplateId
    {
        get
        {
            var rInfo = BoundResultInfo;
            return (rInfo?.TemplateId ?? Guid.Empty);
        }
    }

    /// <summary>
    /// If the brix is bound to a property on another brix, get the property type
    /// of that property.
    /// </summary>
    public PropertyType BoundPropertyType
    {
        get
        {
            var rInfo = BoundResultInfo;
            // Falls back to the enum's zero value when nothing is bound; SetValue compares this
            // before and after each change to decide whether to rebuild Results.
            return rInfo?.PropertyType ?? 0;
        }
    }

    /// <summary>
    /// If the brix is a reference to a brix of a certain type, get the ID of
    /// the bound instance.
    /// </summary>
    public ReferenceBrixDataCollection BoundInstanceIds
    {
        get
        {
            ReferenceBrixDataCollection retVal = null;
            // Brix from a SubscriptionBrixTemplate use the stored instance list, or an empty one
            // when none is stored; any other brix gets a single Guid.Empty entry.
            if (this.Template is SubscriptionBrixTemplate)
            {
                retVal = GetValue("Configuration.Instance") as ReferenceBrixDataCollection;
                if (retVal == null)
                    retVal = new ReferenceBrixDataCollection();
            }
            else
            {
                retVal = new ReferenceBrixDataCollection();
                retVal.Add(Guid.Empty);
            }
            return retVal;
        }
    }

    public DataSet SubscriptionData => mResultCache;

    public void SetSubscriptionData(DataSet data)
    {
        // Replaces the whole cache without checking its tables and marks the brix dirty; mKey is
        // left as is, and NextKey catches up from the rows of the new Subscriptions table.
        mResultCache = data;
        this.IsDirty = true;

    }

    #endregion //Properties

    #region --PRIVATE PROPERTIES--
    private BoundResultInfo? BoundResultInfo
    {
        get
        {
            return GetValue("Configuration.Bind") as BoundResultInfo;
        }
    }
    #endregion //Private Properties

    #region --ISubscriber--
    public ICollection<SubscriptionRequest> Subscriptions
    {
        get
        {
            var retVal = new List<SubscriptionRequest>();
            var bind = this.BoundResultInfo;
            var instId = this.BoundInstanceIds;
            var analysis = this.Host as IAnalysisDocument;
            // The document id comes from the hosting analysis document's reference document, or
            // Guid.Empty when the host is not one.
            Guid docId = analysis?.ReferenceDocumentId ?? Guid.Empty;
            if (bind != null)
            {
                // Copy id is -1 when the only instance is Guid.Empty, as for brix without a
                // SubscriptionBrixTemplate, and 0 otherwise. A SubscriptionBrixTemplate brix with
                // no chosen instances yields no requests.
                int copyId = (instId.Count == 1 && instId[0] == Guid.Empty) ? -1 : 0;
                foreach (var instance in instId)
                {
                    retVal.Add(new SubscriptionRequest(docId, bind.TemplateId, instance, copyId, bind.BoundPublicationId, new PublicationHandlerDelegate(OnReceivePublication)));
                }
            }
            return retVal.AsReadOnly();
        }
    }

    public ProcessCompletedDelegate ProcessCompletedHandler => null;
    public ProcessStartedDelegate ProcessStartedHandler => null;

    #endregion //ISubscriber
}
