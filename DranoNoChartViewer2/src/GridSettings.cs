/*
 * Holds the per-page state of a time-series chart document: grid formatting, the plotted variables
 * with their styles and collected data points, and the axis and display options. A Page belongs to
 * a TSDoc and marks it dirty when its name, scale, mode, axis style or date format changes. The
 * document reference is not serialized, so the owner must set it again after loading, before any
 * of those setters run. Each PlotVar pairs a subscription request with a backslash-separated
 * source path and a list of ResultData points. That list grows as publications arrive and is
 * cleared before a new run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using DranoNo.Analysis;
using RenvoDor.Properties;

namespace DranoNo.ChartViewer2
{
    /// <summary>
    /// Grid display options for a page; ColWidth is the only reference-typed member, so the copy
    /// constructor gives it its own list.
    /// </summary>
    [Serializable]
    public class GridSettings
    {
        public GridSettings()
        {
            FontName = "Arial";
            FontSize = 9;
            Decimals = 2;
            ColWidth = new List<int>();
        }

        /// <summary>
        /// Copies rh into a new instance with a separate ColWidth list, so later edits to one list
        /// do not affect the other. When rh is null nothing is assigned: FontName and ColWidth stay
        /// null and the numbers stay zero, unlike the defaults of the parameterless constructor.
        /// </summary>
        public GridSettings(GridSettings rh)
        {
            if (rh != null)
            {
                FontName = rh.FontName;
                FontSize = rh.FontSize;
                Decimals = rh.Decimals;

                List<int> sizes = new List<int>();
                sizes.AddRange(rh.ColWidth);
                ColWidth = sizes;
            }
        }

        internal string FontName { get; set; }
        internal float FontSize { get; set; }
        internal int Decimals { get; set; }
        internal List<int> ColWidth { get; set; }
    }

    [Serializable]
    public class Page
    {
        /// <summary>
        /// Excluded from serialization, so after deserialization this is null until TSDoc.ReadFile
        /// assigns it again; every dirty-marking setter below dereferences it.
        /// </summary>
        [NonSerialized]
        private TSDoc mDoc = null;
        private string mName;
        private TimeScales mDisplayScale;
        private List<PlotVar> mVariables;
        private Guid mThemeId;
        private Dictionary<string, AxisSettings> mAxisSettings;
        private ViewMode mMode = ViewMode.DisplayChart;

        /// <summary>
        /// A new page shows minutes, has no variables or axes, is not a template and uses default
        /// chart and grid settings. The name is set through the field, so constructing a page does
        /// not mark the document dirty.
        /// </summary>
        internal Page(TSDoc doc)
        {
            mDoc = doc;
            mName = "New Page";
            mDisplayScale = TimeScales.Minutes;
            IsTemplate = false;
            mAxisSettings = new Dictionary<string, AxisSettings>();
            mVariables = new List<PlotVar>();
            mThemeId = Guid.Empty;
            ChartSettings = new ChartSettings();
            GridSettings = new GridSettings();
        }

        #region ToString Override
        public override string ToString()
        {
            return Name;
        }
        #endregion

        internal bool IsTemplate { get; set; }

        internal TSDoc TSDoc
        {
            get { return mDoc; }
            set { mDoc = value; }
        }

        internal ChartSettings ChartSettings { get; set; }
        internal GridSettings GridSettings { get; set; }

        /// <summary>
        /// Assigning always marks the owning document dirty, even when the value is unchanged;
        /// AxisStyle and DateTimeFormat only do so on a real change.
        /// </summary>
        internal string Name
        {
            get { return mName; }
            set
            {
                mName = value;
                mDoc.IsDirty = true;
            }
        }

        internal TimeScales DisplayScale
        {
            get
            {
                return mDisplayScale;
            }
            set
            {
                mDisplayScale = value;
                mDoc.IsDirty = true;
            }
        }

        internal IList<PlotVar> Variables
        {
            get { return mVariables; }
        }

        /// <summary>
        /// Rebuilds the variable list in the order of the given list. A variable whose subscription
        /// equals one already on the page keeps the existing object, with its data and source ids,
        /// and takes only the new color, width and dash style. New ones are added as given, and
        /// variables missing from the list are dropped.
        /// </summary>
        internal void ResetVariables(IList<PlotVar> variables,
                                     PublicationHandlerDelegate phd)
        {
            List<PlotVar> newVars = new List<PlotVar>();

            foreach (PlotVar var in variables)
            {
                // Every incoming subscription gets the handler, including those whose existing
                // counterpart is kept instead.
                var.Subscription.PublicationHandler = phd;
                PlotVar existVar =
                    mVariables.Find(pv => pv.Subscription.Equals(var.Subscription));

                if (existVar != null)
                {
                    existVar.Color = var.Color;
                    existVar.LineWidth = var.LineWidth;
                    existVar.DashStyle = var.DashStyle;
                    newVars.Add(existVar);
                }
                else
                {
                    newVars.Add(var);
                }
            }

            // The list is cleared and refilled rather than replaced, so any reference already
            // handed out through Variables stays valid.
            mVariables.Clear();
            mVariables.AddRange(newVars);
        }

        /// <summary>
        /// Matches by reference, not by the overridden Equals, because List.Remove would also match
        /// any other variable with an equal subscription. Only the first occurrence is removed, and
        /// an unknown variable changes nothing.
        /// </summary>
        internal void DeleteVariable(PlotVar var)
        {
            int pos = -1;
            for (int i = 0; i < mVariables.Count; i++)
            {
                if (ReferenceEquals(mVariables[i], var))
                {
                    pos = i;
                    break;
                }
            }

            if (pos >= 0 && pos < mVariables.Count)
            {
                mVariables.RemoveAt(pos);
            }
        }

        internal IDictionary<string, AxisSettings> Axes
        {
            get { return mAxisSettings; }
        }

        internal bool HasDocumentVars(Guid documentId)
        {
            foreach (PlotVar var in mVariables)
            {
                if (var.Subscription.DocumentId == documentId)
                {
                    return true;
                }
            }

            return false;
        }

        internal ViewMode ViewMode
        {
            get { return mMode; }
            set
            {
                mMode = value;
                mDoc.IsDirty = true;
            }
        }

        /// <summary>
        /// Gives every variable the chance to rename the path segment tied to id. The |= operator
        /// keeps the loop going after the first change and reports whether any label changed.
        /// </summary>
        internal virtual bool ResetLabels(Guid id, string name)
        {
            bool labelChanged = false;

            if (mVariables != null)
            {
                foreach (PlotVar var in mVariables)
                {
                    labelChanged |= var.ResetLabel(id, name);
                }
            }

            return labelChanged;
        }

        /// <summary>
        /// Starts at the enum's zero value; like DateTimeFormat, it dirties the document only when
        /// the value actually differs.
        /// </summary>
        Axis mAxisStyle = 0;
        internal Axis AxisStyle
        {
            get { return mAxisStyle; }
            set { if (mAxisStyle != value) { mAxisStyle = value; mDoc.IsDirty = true; } }
        }

        RenvoDor.Properties.DateTimeFormat mDateTimeFormat;
        internal RenvoDor.Properties.DateTimeFormat DateTimeFormat
        {
            get { return mDateTimeFormat; }
            set { if (mDateTimeFormat != value) { mDateTimeFormat = value; mDoc.IsDirty = true; } }
        }

        /// <summary>
        /// True only when the page has at least one variable and each variable's first data point
        /// carries a real calendar time. An empty page returns false.
        /// </summary>
        internal bool AllowsCalendar
        {
            get
            {
                bool allowsCalendar = mVariables.Count > 0;
                foreach (PlotVar var in mVariables)
                {
                    allowsCalendar &= var.HasCalendarData;
                    if (!allowsCalendar)
                    {
                        break;
                    }
                }
                return allowsCalendar;
            }
        }
    }

    /// <summary>
    /// One plotted series: a subscription, a source path with one segment per entry in the source
    /// ids, display style, and its collected data points.
    /// </summary>
    [Serializable]
    class PlotVar
    {
        DranoNo.Analysis.SubscriptionRequest mSubscription;
        List<Guid> mSrcIds;
        List<ResultData> mData;

        internal PlotVar()
        {
            ColWidth = 80;
            mSrcIds = new List<Guid>();
            mData = new List<ResultData>();
            Color = System.Drawing.Color.Blue;
            LineWidth = 2.0f;
            DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
        }

        internal PlotVar(DranoNo.Analysis.SubscriptionRequest subscription, string sourcePath, string varName, string varUnits)
        {
            mSubscription = subscription;
            mSrcIds = new List<Guid>();
            mData = new List<ResultData>();
            SourcePath = sourcePath;
            VariableName = varName;
            VariableUnits = varUnits;
            ColWidth = 80;
            Color = System.Drawing.Color.Blue;
            LineWidth = 2.0f;
            DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
        }

        internal bool ReferencesId(Guid id)
        {
            return mSrcIds.Contains(id);
        }

        /// <summary>
        /// Returns the index of the first matching source id, or -1. ResetLabel uses this index as
        /// the position of the path segment to rename.
        /// </summary>
        internal int IdPos(Guid id)
        {
            for (int ii = 0; ii < mSrcIds.Count; ii++)
            {
                if (mSrcIds[ii] == id)
                {
                    return ii;
                }
            }
            return -1;
        }

        internal DranoNo.Analysis.SubscriptionRequest Subscription
        {
            get { return mSubscription; }
            set { mSubscription = value; }
        }

        internal string SourcePath { get; set; }

        /// <summary>
        /// Returns the first backslash-separated segment of SourcePath; for example
        /// "DocA\\Pump\\Inlet" gives "DocA".
        /// </summary>
        internal string DocumentName
        {
            get
            {
                string[] parts = SourcePath.Split('\\');
                if (parts.Length == 0)
                {
                    return string.Empty;
                }
                return parts[0];
            }
        }

        /// <summary>
        /// Joins all segments after the first with backslashes; "DocA\\Pump\\Inlet" gives
        /// "Pump\\Inlet", and a path with no backslash gives an empty string.
        /// </summary>
        internal string SourceName
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                string[] parts = SourcePath.Split('\\');
                if (parts.Length > 1)
                {
                    for (int ii = 1; ii < parts.Length; ii++)
                    {
                        sb.Append(parts[ii]);
                        if (ii < parts.Length - 1)
                        {
                            sb.Append("\\");
                        }
                    }
                }
                return sb.ToString();
            }
        }

        internal string VariableName { get; set; }

        internal string FullName
        {
            get { return SourcePath + "\\" + VariableName; }
        }

        internal string VariableUnits { get; set; }

        internal int ColWidth { get; set; }

        internal IList<Guid> SourceIds
        {
            get { return mSrcIds; }
        }

        /// <summary>
        /// Replaces the whole id list rather than appending to it.
        /// </summary>
        internal void AddSourceIds(IList<Guid> ids)
        {
            mSrcIds.Clear();
            mSrcIds.AddRange(ids);
        }

        internal bool HasCalendarData
        {
            get
            {
                return (mData.Count > 0 && mData[0].DateTime != DateTime.MinValue);
            }
        }

        /// <summary>
        /// Returns a read-only wrapper over the live list, so callers see later additions but
        /// cannot modify it through this property.
        /// </summary>
        internal IList<ResultData> Data
        {
            get
            {
                return mData.AsReadOnly();
            }
        }

        internal void ResetData()
        {
            mData.Clear();
        }

        /// <summary>
        /// Appends a point. When the time equals the last point's time, only that point's value is
        /// overwritten and its original calendar time is kept. For example, adding (5, t, 3) after
        /// (5, t0, 2) leaves one point (5, t0, 3).
        /// </summary>
        internal void AddData(double time, DateTime datetime, object value)
        {
            if (mData.Count > 0 && mData[mData.Count - 1].Time == time)
            {
                // ResultData is a struct, so the list indexer returns a copy; the modified copy
                // has to be written back for the change to stick.
                ResultData last = mData[mData.Count - 1];
                last.SetValue(Convert.ToDouble(value));
                mData[mData.Count - 1] = last;
                return;
            }
            mData.Add(new ResultData(time, datetime, Convert.ToDouble(value)));
        }

        /// <summary>
        /// Renames the path segment at the position of id within the source ids. With ids [docId,
        /// pumpId] and path "DocA\\Pump", renaming pumpId to "Pump2" gives "DocA\\Pump2". The
        /// method returns false when id is unknown or the path has too few segments.
        /// </summary>
        internal bool ResetLabel(Guid id, string name)
        {
            bool changed = false;
            int pos = IdPos(id);
            if (pos >= 0)
            {
                string[] sourceLabels = SourcePath.Split('\\');
                if (sourceLabels.Length > pos)
                {
                    sourceLabels[pos] = name;
                    StringBuilder sb = new StringBuilder();
                    for (int ii = 0; ii < sourceLabels.Length; ii++)
                    {
                        sb.Append(sourceLabels[ii]);
                        if (ii < sourceLabels.Length - 1)
                        {
                            sb.Append("\\");
                        }
                    }
                    SourcePath = sb.ToString();
                    changed = true;
                }
            }
            return changed;
        }

        #region Equals and GetHashCode Overrides
        /// <summary>
        /// Two variables are equal when their subscriptions are equal or both subscriptions are
        /// null; the other fields are ignored. ResetVariables and TSDoc rely on this
        /// subscription-based identity.
        /// </summary>
        public override bool Equals(object obj)
        {
            PlotVar pv = obj as PlotVar;
            bool bEquals = false;
            if (pv != null)
            {
                if (mSubscription != null && pv.mSubscription != null)
                {
                    bEquals = mSubscription.Equals(pv.mSubscription);
                }
                else if (mSubscription == null && pv.mSubscription == null)
                {
                    bEquals = true;
                }
            }
            return bEquals;
        }

        public override int GetHashCode()
        {
            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(VariableName))
            {
                sb.Append(VariableName);
            }
            if (!string.IsNullOrEmpty(VariableUnits))
            {
                sb.Append("." + VariableUnits);
            }
            if (!string.IsNullOrEmpty(SourcePath))
            {
                sb.Append("." + SourcePath);
            }
            return sb.ToString().GetHashCode();
        }
        #endregion

        public Color Color { get; set; }

        public float LineWidth { get; set; }

        public System.Drawing.Drawing2D.DashStyle DashStyle { get; set; }
    }

    /// <summary>
    /// A single data point: simulation time, calendar time, which is DateTime.MinValue when there
    /// is none, and value.
    /// </summary>
    [Serializable]
    public struct ResultData
    {
        public double Time;
        public DateTime DateTime;
        public double Value;

        public ResultData(double time, DateTime datetime, double value)
        {
            Time = time;
            DateTime = datetime;
            Value = value;
        }

        public void SetValue(double value)
        {
            Value = value;
        }
    }
}
