using System;
using System.IO;
using System.Text;

using DranoNo.Platform;


namespace DranoNo.Analysis.Optimization
{
    /// <summary>
    /// This example applies a subscriber - StatsWriter - to periodically
    /// write statistics about the solution data to a file.
    /// </summary>
    public class StatsWriter : ISubscriber
    {
        public enum DelimiterFormat
        {
            Tab = 0,
            Comma,
            Semicolon,
            Space
        };

        /// <summary>
        /// Index 0 labels the generation column, 1 to 4 are repeated per constraint and 5 to 8 per
        /// objective, in the same order WriteStats emits values.
        /// </summary>
        private string[] HeaderLabels = new string[] {
            "Generation #",
                "Minimum Constraint Error ",
                "Average Constraint Error ",
                "Maximum Constraint Error ",
                "Constraint Error Standard Deviation ",
                "Minimum Fitness Score ",
                "Average Fitness Score ",
                "Maximum Fitness Score ",
                "Fitness Score Standard Deviation "
            };

        /// <summary>
        /// Reset on each process start so every run's file gets its own header.
        /// </summary>
        private bool mHeaderWritten = false;
        /// <summary>
        /// Stays false when the file could not be created; all writes are then skipped.
        /// </summary>
        private bool mValidFile = false;
        private string mDelimiter;
        private DelimiterFormat mFormat;

        public StatsWriter()
        {
            Filename = "stats.txt";
            mFormat = DelimiterFormat.Tab;
            mDelimiter = "\t";
        }

        public StatsWriter(string filename)
        {
            Filename = filename;
            mFormat = DelimiterFormat.Tab;
            mDelimiter = "\t";
        }

        /// <summary>
        /// The delimiter goes through the property setter so the format and the delimiter string
        /// stay in step.
        /// </summary>
        public StatsWriter(string filename, DelimiterFormat delimiter)
        {
            Filename = filename;
            Delimiter = delimiter;
        }

        public DelimiterFormat Delimiter
        {
            get
            {
                return mFormat;
            }
            set
            {
                mFormat = value;
                switch (value)
                {
                    case DelimiterFormat.Tab:
                        mDelimiter = "\t";
                        break;
                    case DelimiterFormat.Comma:
                        mDelimiter = ",";
                        break;
                    case DelimiterFormat.Semicolon:
                        mDelimiter = ";";
                        break;
                    case DelimiterFormat.Space:
                        mDelimiter = " ";
                        break;
                    // An undefined enum value keeps the previous delimiter string while the format
                    // changes.
                    default:
                        break;
                }
            }
        }

        #region "Publication Handler Delegates"
        //--------------------------------------------------------
        // Publication Handler Delegates
        //--------------------------------------------------------

        /// <summary>
        /// This subscriber does not need to be notified when the process completes.
        /// </summary>
        public ProcessCompletedDelegate ProcessCompletedHandler
        {
            // Returning null means no completion notification is requested.
            get { return null; }
        }

        /// <summary>
        /// This example is using a delegate that is activated by the ProcessStartedHandler.  This
        /// allows the subscriber to prepare to accept data only after knowing the process has
        /// been started.
        /// </summary>
        public ProcessStartedDelegate ProcessStartedHandler
        {
            get { return OnProcessStarted; }
        }

        /// <summary>
        /// Each subscriber is asked for its list of subscriptions.  The list is to be generated
        /// dynamically here because in principle, it may be a function of the configuration.  For
        /// this reason it is a function property.  The subscriptions in no way effect the process.
        /// They are solely used to acquire data.  The subscriptions should not be dependent on the
        /// process the way ProcessStartedHandler is.
        /// </summary>
        public System.Collections.Generic.ICollection<SubscriptionRequest> Subscriptions
        {
            get
            {
                System.Collections.Generic.List<SubscriptionRequest> subscriptionList =
                    new System.Collections.Generic.List<SubscriptionRequest>();

                // get the solver statistics
                subscriptionList.Add(
                    new SubscriptionRequest(
                        Guid.Empty,
                        SolverTemplate.ReferenceTemplateId,
                        Guid.Empty,
                        0, // every step
                        OnGetData));
                return subscriptionList;
            }
        }

        #endregion

        #region "Functions directly used by delegate(s)"
        //--------------------------------------------------------
        // Functions directly used by delegate(s)
        //--------------------------------------------------------

        /// <summary>
        /// When the process starts, the statistics file is created (or emptied) and the
        /// header is marked as not yet written.  If the file cannot be created, no
        /// statistics are written.
        /// </summary>
        /// <param name="documentId"></param>
        private void OnProcessStarted(Guid processId, Guid documentId)
        {
            try
            {
                // Opening with append false truncates any earlier file from a previous run.
                StreamWriter writer = new StreamWriter(Filename, false);
                mHeaderWritten = false;
                mValidFile = true;
                writer.Close();
            }
            catch
            {
                mValidFile = false;
                return;
            }
        }

        /// <summary>
        /// This functions handles incoming data.  It acquires the statistics
        /// and, the first time data arrives, it also writes the data header.
        /// </summary>
        /// <param name="publication"></param>
        /// <param name="time"></param>
        /// <param name="caltime"></param>
        /// <param name="value"></param>
        private void OnGetData(PublicationDetails publication, double time,
            System.DateTime caltime, object value)
        {
            // Locking on a string literal uses the interned instance, so all StatsWriter objects
            // share this lock and never write concurrently.
            lock ("dataWriter")
            {
                // Publications of any other type are ignored.
                GroupMetricStatsData data = value as GroupMetricStatsData;
                if (data != null)
                {
                    // The header is sized from the first data received, so its column count
                    // assumes later data keeps the same constraint and objective counts.
                    if (!mHeaderWritten)
                        WriteHeader(data);
                    WriteStats(data);
                }
            }
        }

        private void WriteHeader(GroupMetricStatsData data)
        {
            if (!mValidFile)
                return;
            // The file is reopened in append mode for every write and closed right after, so it is
            // never held open between steps.
            StreamWriter writer = new StreamWriter(Filename, true);
            StringBuilder sb = new StringBuilder();
            sb.Append(HeaderLabel(0));
            // With two constraints this yields eight columns, each label ending in its index, such
            // as "Minimum Constraint Error 0".
            for (int i = 0; i < data.NumConstraints; i++)
            {
                sb.Append(mDelimiter + HeaderLabel(1) + i); // Minimum Constraint Error
                sb.Append(mDelimiter + HeaderLabel(2) + i); // Average Constraint Error 
                sb.Append(mDelimiter + HeaderLabel(3) + i); // Maximum Constraint Error 
                sb.Append(mDelimiter + HeaderLabel(4) + i); // Constraint Error Standard Deviation
            }
            for (int i = 0; i < data.NumObjectives; i++)
            {
                sb.Append(mDelimiter + HeaderLabel(5) + i); // Minimum Fitness Score 
                sb.Append(mDelimiter + HeaderLabel(6) + i); // Average Fitness Score 
                sb.Append(mDelimiter + HeaderLabel(7) + i); // Maximum Fitness Score 
                sb.Append(mDelimiter + HeaderLabel(8) + i); // Fitness Score Standard Deviation
            }
            // WriteLine adds another line break, so each header is followed by an empty line.
            sb.Append(Environment.NewLine);
            writer.WriteLine(sb.ToString());
            mHeaderWritten = true;
            writer.Close();
        }

        private string HeaderLabel(int ndx)
        {
            // With space as the delimiter, the spaces inside labels become underscores so each
            // label stays one field.
            if (mFormat == DelimiterFormat.Space)
                return HeaderLabels[ndx].Replace(' ','_');
            else
                return HeaderLabels[ndx];
        }

        private void WriteStats(GroupMetricStatsData data)
        {
            if (!mValidFile)
                return;
            StreamWriter writer = new StreamWriter(Filename, true);
            StringBuilder sb = new StringBuilder();
            sb.Append(data.Generation); // Generation #
            for (int i = 0; i < data.NumConstraints; i++)
            {
                // Each value is converted with the current culture, so with comma or semicolon
                // delimiters a decimal comma can clash with the separator.
                sb.Append(mDelimiter + data.MinConstraintError[i]); // Minimum Constraint Error
                sb.Append(mDelimiter + data.AvgConstraintError[i]); // Average Constraint Error 
                sb.Append(mDelimiter + data.MaxConstraintError[i]); // Maximum Constraint Error 
                sb.Append(mDelimiter + data.ConstraintErrorStdDev[i]); // Constraint Error Standard Deviation
            }
            for (int i = 0; i < data.NumObjectives; i++)
            {
                sb.Append(mDelimiter + data.MinFitness[i]); // Minimum Fitness Score 
                sb.Append(mDelimiter + data.AvgFitness[i]); // Average Fitness Score 
                sb.Append(mDelimiter + data.MaxFitness[i]); // Maximum Fitness Score 
                sb.Append(mDelimiter + data.FitnessStdDev[i]); // Fitness Score Standard Deviation
            }
            // As with the header, this plus WriteLine leaves an empty line after each row.
            sb.Append(Environment.NewLine);
            writer.WriteLine(sb.ToString());
            writer.Close();
        }

        //--------------------------------------------------------
        // Utility functions
        //--------------------------------------------------------

        /// <summary>
        /// The name of the file the statistics are written to.
        /// </summary>
        private string mFilename = "";
        public string Filename
        {
            get
            {
                return mFilename;
            }
            set
            {
                mFilename = value;
            }
        }

        #endregion
    }
}
