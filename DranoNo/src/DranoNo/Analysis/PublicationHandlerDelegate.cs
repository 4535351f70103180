using System;

namespace DranoNo.Analysis
{
    /// <summary>
    /// Provides a shorthand for defining a delegate to handle event publications
    /// </summary>
    public delegate void PublicationHandlerDelegate(PublicationDetails publication, double time, DateTime caltime, object value);
}
