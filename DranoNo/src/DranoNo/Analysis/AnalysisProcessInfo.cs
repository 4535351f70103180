using RenvoDor.Platform;
using RenvoDor.Platform.Serialization;
using ClassInfo = RenvoDor.Platform.ClassInfo;

namespace DranoNo.Analysis
{
    /// <summary>
    /// Wraps the ClassInfo that ProcessFactory uses to create a process instance.
    /// </summary>
    public class AnalysisProcessInfo
    {
        private ClassInfo mAnalysisClass;

        public AnalysisProcessInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AnalysisProcessInfo"/> class.
        /// </summary>
        /// <param name="classInfo">ClassInfo.</param>
        public AnalysisProcessInfo(ClassInfo classInfo)
        {
            mAnalysisClass = classInfo;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AnalysisProcessInfo"/> class.
        /// </summary>
        /// <param name="processInfo">ProcessInfo.</param>
        public AnalysisProcessInfo(ProcessInfo processInfo)
        {
            // When the process info or its class entry is null, Process stays null.
            if (processInfo != null && processInfo.@class != null)
            {
                mAnalysisClass = new ClassInfo(processInfo.@class.path, processInfo.@class.assembly,
                                               processInfo.@class.@namespace, processInfo.@class.@class);
            }
        }

        /// <summary>
        /// Gets the process.
        /// </summary>
        /// <value>The process.</value>
        public ClassInfo Process
        {
            get { return mAnalysisClass; }
            protected set { mAnalysisClass = value; }
        }
    }
}
