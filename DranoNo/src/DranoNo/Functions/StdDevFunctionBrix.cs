/*
 * Function brix that the Std. Dev. template instantiates, as named in its BrixInstance class info.
 */
using System;
using RenvoDor.Model;
using DranoNo.Platform;

namespace DranoNo.Functions
{	
	/// <summary>
	/// Needed here too; the Serializable attribute is not inherited from FunctionBrix.
	/// </summary>
	[Serializable]
	public class StdDevFunctionBrix : FunctionBrix
	{
        #region IFunctionBrix Members

        /// <summary>
        /// Does nothing when evaluated.
        /// </summary>
        public override void Evaluate()
        {
        }

        #endregion
    }
}
