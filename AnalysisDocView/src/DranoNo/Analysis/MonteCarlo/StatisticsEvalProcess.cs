/*
 * For each subscription brix of the analysis document, builds a new data set of case rows and
 * per-time statistics and puts it in place of that brix's subscription data. GenerateStats groups
 * the original subscription rows into cases, first by InstanceId and then by CopyId, and writes
 * one Subscriptions row per case under a new integer key. It then gathers the Results rows whose
 * Key belongs to the case and, for each distinct Time, writes the min, max, mean and sample
 * standard deviation of their Values under that same key. CreateDataset supplies the two empty
 * tables, and Stats is a plain holder for the four figures.
 */
using DranoNo.Analysis;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Serialization;
using RenvoDor.Platform;
using RenvoDor.Properties;

namespace DranoNo.Analysis.MonteCarlo
{
    public class StatisticsEvalProcess : ModelProcess
    {
        public const string TableStatistics = "Statistics";
        public const string ColMin = "Min";
        public const string ColMax = "Max";
        public const string ColAvg = "Avg";
        public const string ColStdDev = "StdDev";

        /// <summary>
        /// Does nothing beyond logging when the configured document is not an IAnalysisDocument.
        /// </summary>
        public override void Run()
        {
            if (Logger != null)
            {
                Logger.LogInformation("Evaluating", "Generating statistics from the simulation runs.", null);
            }

            IAnalysisDocument doc = ConfigurationData.Document as IAnalysisDocument;
            if (doc != null)
            {
                foreach (ISubscriptionBrix sb in doc.SubscriptionBrix)
                {
                    GenerateStats(sb);
                }
            }
        }

        private void GenerateStats(ISubscriptionBrix sb)
        {
            DataSet results = CreateDataset();

            // j is incremented before each case row is written, so the first case gets key 2, the
            // next 3 and so on. The statistics rows for a case reuse that same value as their Key,
            // which links them to their case.
            int j = 1;
            IEnumerable<DataRow> subs = sb.SubscriptionData.Tables["Subscriptions"].AsEnumerable();
            IEnumerable<DataRow> rows = sb.SubscriptionData.Tables["Results"].AsEnumerable();
            int numrows = rows.Count();
            if ((subs != null) && (rows != null))
            {
                //group the subscription values into cases for statistics
                var groups =
                    from r in subs
                    group r by r.Field<Guid>("InstanceId") into grp1
                    from grp2 in (from r in grp1 group r by r.Field<int>("CopyId"))
                    group grp2 by grp1.Key;

                // Both arrays are reused across rows, which works because Rows.Add copies the
                // values into a new row. The positions in vals must match the column order of the
                // table from SubscriptionBrix.InitSubscriptionsTable.
                object[] vals = new object[6];
                object[] svals = new object[6];
                foreach (var group in groups)
                {
                    // The outer group key is the InstanceId, placed in column 2, while column 1 is
                    // always Guid.Empty.
                    vals[1] = Guid.Empty;
                    vals[2] = group.Key;
                    foreach (var g2 in group)
                    {
                        // Each inner group is keyed by CopyId and is never empty, so DocId and
                        // Owner can be taken from its first row.
                        vals[0] = g2.First().Field<Guid>("DocId");
                        vals[3] = g2.Key;
                        vals[4] = g2.First().Field<string>("Owner");
                        vals[5] = ++j;
                        results.Tables["Subscriptions"].Rows.Add(vals);

                        //generate stats for each case
                        List<int> datakeys = new List<int>();
                        // The Key values of the case's subscription rows select which Results rows
                        // feed its statistics. The Contains test scans this list once for every
                        // Results row, and that scan repeats for each case.
                        foreach (DataRow r in g2)
                        {
                            datakeys.Add(r.Field<int>("Key"));
                        }

                        //group the included values for each unique time value
                        var dataindex = from d in rows.Where((DataRow d) => datakeys.Contains(d.Field<int>("Key"))) group d by d.Field<double>("Time") into g select g;

                        // One Statistics row is written for each distinct Time among the selected
                        // Results rows.
                        foreach (var g in dataindex)
                        {
                            List<double> vlist = new List<double>();
                            double min = double.MaxValue;
                            double max = double.MinValue;
                            double avg = 0.0;
                            double std = 0.0;

                            foreach (DataRow d in g)
                            {
                                double val = d.Field<double>("Values");
                                min = Math.Min(min, val);
                                max = Math.Max(max, val);
                                avg += val;
                                vlist.Add(val);
                            }
                            // For values 2, 4 and 6 this gives min 2, max 6 and mean 4. The
                            // squared deviations then sum to 4 + 0 + 4 = 8, and the sample
                            // deviation is sqrt(8 / 2) = 2.
                            if (vlist.Count > 0) avg /= vlist.Count;
                            foreach (double val in vlist)
                            {
                                std += Math.Pow(val - avg, 2);
                            }
                            // Dividing by n - 1 gives the sample standard deviation. With a single
                            // value the sum of squares is 0, so std stays 0.
                            if (vlist.Count > 1) std = Math.Sqrt(std / (vlist.Count - 1));
                            svals[0] = j;
                            svals[1] = g.Key;
                            svals[2] = min;
                            svals[3] = max;
                            svals[4] = avg;
                            svals[5] = std;
                            results.Tables[TableStatistics].Rows.Add(svals);
                        }
                    }
                }
            }

            ((SubscriptionBrix)sb).SetSubscriptionData(results);
        }

        /// <summary>
        /// If building the schema throws, the error is logged and the data set is returned holding
        /// only the tables added before the exception.
        /// </summary>
        private DataSet CreateDataset()
        {
            DataSet results = new DataSet();

            //define the subscriptions table schema
            try
            {
                DataTable subsTable = SubscriptionBrix.InitSubscriptionsTable();
                results.Tables.Add(subsTable);

                // Key matches the integer key written to the Subscriptions rows, and Time holds
                // the Results time that each statistics row summarises.
                DataTable sTable = new DataTable(TableStatistics); ;
                DataColumn[] scols = new DataColumn[]
                {
                    new DataColumn("Key", typeof(int)),
                    new DataColumn("Time", typeof(double)),
                    new DataColumn(ColMin, typeof(double)),
                    new DataColumn(ColMax, typeof(double)),
                    new DataColumn(ColAvg, typeof(double)),
                    new DataColumn(ColStdDev, typeof(double))
                };
                sTable.Columns.AddRange(scols);
                results.Tables.Add(sTable);
            }
            catch (Exception ex)
            {
                if (Logger != null)
                {
                    Logger.LogError("Runtime Error", ex.Message, null);
                }
            }

            return results;
        }
    }

    [Serializable]
    public sealed class Stats
    {
        /// <summary>
        /// Min starts at double.MaxValue and Max at double.MinValue, so any real value taken as a
        /// running minimum or maximum replaces them.
        /// </summary>
        public Stats()
        {
            mMin = double.MaxValue;
            mMax = double.MinValue;
        }
        public Stats(double min, double max, double avg, double stddev)
        {
            mMin = min;
            mMax = max;
            mAvg = avg;
            mStdDev = stddev;
        }

        public double Min
        {
            get { return mMin; }
            internal set { mMin = value; }
        }

        public double Max
        {
            get { return mMax; }
            internal set { mMax = value; }
        }

        public double Average
        {
            get { return mAvg; }
            internal set { mAvg = value; }
        }

        public double StdDev
        {
            get { return mStdDev; }
            internal set { mStdDev = value; }
        }

        private double mMin;
        private double mMax;
        private double mAvg;
        private double mStdDev;
    }
}
