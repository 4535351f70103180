/*
 * Holds a Guid together with an IView; the constructor sets both, and either can be changed
 * afterward.
 */
using System;

namespace DranoNo.Managers
{
    internal class ViewInfo
    {
        internal Guid BrixId { get; set; }
        internal DranoNoDocView.IView View { get; set; }

        /// <summary>
        /// Stores both arguments as given, with no null check.
        /// </summary>
        internal ViewInfo( Guid id, DranoNoDocView.IView vw )
        {
            this.BrixId = id;
            this.View   = vw;
        }
    }
}
