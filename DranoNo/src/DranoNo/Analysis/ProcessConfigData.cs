/*
 * Carries the inputs for configuring an analysis process: the process itself and, depending on the
 * constructor used, a document manager with either a document or a file path, or a set of brix and
 * connections. Value sets, variable brix, the previous process, process info and the
 * subscription-manager flag travel alongside and can be filled in after construction.
 * RegisterSubscriptionManagers starts true in every constructor except the copy constructor, which
 * takes it from the source.
 */
namespace DranoNo.Analysis;

using System.Collections.Generic;
using DranoNo.Documents;
using DranoNo.Platform;
using RenvoDor.Model;

public class ProcessConfigData
{
    private IAnalysisProcess mProcess;
    private IAnalysisProcess mPrevProcess;
    private IDocument mDocument;
    private IDocManager mDocMgr;
    private string mFilepath;
    private ICollection<IBrix> mBrix;
    private ICollection<IConnection> mConnections;
    private AnalysisProcessInfo mProcessInfo;
    private List<IValueSet> mValueSets;
    private List<IVariableBrix> mVariableBrix;

    public ProcessConfigData(IAnalysisProcess process)
    {
        mProcess = process;
        mValueSets = new List<IValueSet>();
        mVariableBrix = new List<IVariableBrix>();
        this.RegisterSubscriptionManagers = true;
    }

    public ProcessConfigData(IAnalysisProcess process, IDocManager docMgr, IDocument document)
    {
        mProcess = process;
        mDocMgr = docMgr;
        mDocument = document;
        mValueSets = new List<IValueSet>();
        mVariableBrix = new List<IVariableBrix>();
        this.RegisterSubscriptionManagers = true;
    }

    /// <summary>
    /// Leaves the value-set, variable-brix, brix and connection fields null, so ValueSets,
    /// VariableBrix, Brix and Connections return null for objects built this way.
    /// </summary>
    public ProcessConfigData(IAnalysisProcess process, IDocManager docMgr, string filepath)
    {
        mProcess = process;
        mDocMgr = docMgr;
        mFilepath = filepath;
        this.RegisterSubscriptionManagers = true;
    }

    /// <summary>
    /// Stores the given collections by reference, so later changes to them are seen through Brix
    /// and Connections; the value-set and variable-brix lists stay null.
    /// </summary>
    public ProcessConfigData(IAnalysisProcess process, ICollection<IBrix> brix, ICollection<IConnection> connections)
    {
        mProcess = process;
        mBrix = brix;
        mConnections = connections;
        this.RegisterSubscriptionManagers = true;
    }
    /// <summary>
    /// Copies references to the process, document, manager and process info, but builds new lists
    /// for brix, connections, value sets and variable brix, so adding or removing items on the copy
    /// leaves the source untouched while the items themselves are shared. A null source leaves
    /// every field at its default, so RegisterSubscriptionManagers is false and all lists are null.
    /// </summary>
    public ProcessConfigData(ProcessConfigData rhs)
    {
        if (rhs != null)
        {
            mProcess = rhs.mProcess;
            mPrevProcess = rhs.mPrevProcess;
            mDocument = rhs.mDocument;
            mDocMgr = rhs.mDocMgr;
            mDocument = rhs.mDocument;
            mFilepath = rhs.mFilepath;
            this.RegisterSubscriptionManagers = rhs.RegisterSubscriptionManagers;
            // A null list in a non-null source becomes an empty list in the copy, so such a copy
            // never exposes null Brix, Connections, ValueSets or VariableBrix.
            if (rhs.mBrix != null)
            {
                mBrix = new List<IBrix>(rhs.mBrix);
            }
            else
                mBrix = new List<IBrix>();

            if (rhs.mConnections != null)
            {
                mConnections = new List<IConnection>(rhs.mConnections);
            }
            else
                mConnections = new List<IConnection>();

            mProcessInfo = rhs.mProcessInfo;

            if (rhs.mValueSets != null)
            {
                mValueSets = new List<IValueSet>(rhs.mValueSets);
            }
            else
                mValueSets = new List<IValueSet>();

            if (rhs.mVariableBrix != null)
            {
                mVariableBrix = new List<IVariableBrix>(rhs.mVariableBrix);
            }
            else
            {
                mVariableBrix = new List<IVariableBrix>();
            }
        }
    }

    public IAnalysisProcess Process
    {
        get
        {
            return mProcess;
        }
    }

    public IDocManager DocManager
    {
        get
        {
            return mDocMgr;
        }
        set
        {
            mDocMgr = value;
        }
    }

    public IDocument Document
    {
        get
        {
            return mDocument;
        }
        set
        {
            mDocument = value;
        }
    }

    public bool RegisterSubscriptionManagers
    {
        get;
        set;
    }
    /// <summary>
    /// Returns the live list rather than a copy, so callers add value sets directly through it.
    /// </summary>
    public IList<IValueSet> ValueSets
    {
        get
        {
            return mValueSets;
        }
    }

    public IList<IVariableBrix> VariableBrix
    {
        get
        {
            return mVariableBrix;
        }
    }

    public string Filepath
    {
        get
        {
            return mFilepath;
        }
    }

    public ICollection<IBrix> Brix
    {
        get
        {
            return mBrix;
        }
    }

    public ICollection<IConnection> Connections
    {
        get
        {
            return mConnections;
        }
    }

    public IAnalysisProcess PreviousProcess
    {
        get
        {
            return mPrevProcess;
        }
        set
        {
            mPrevProcess = value;
        }
    }

    public AnalysisProcessInfo ProcessInfo
    {
        get
        {
            return mProcessInfo;
        }
        set
        {
            mProcessInfo = value;
        }
    }
}
