/*
 * Orders block templates by name using the current culture's string comparison.
 */
using System.Collections.Generic;
using RenvoDor.Platform;
using RenvoDor.Model;

namespace DranoNo.ChartViewer2
{
    class SortBrixByName : IComparer<IBrixTemplate>
    {
        public int Compare(IBrixTemplate x, IBrixTemplate y)
        {
            return string.Compare(x.Name, y.Name);
        }
    }
}
