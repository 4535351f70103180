/*
 * Function brix that the Average template instantiates, as named in its BrixInstance class info.
 */
using System;
using RenvoDor.Model;
using RenvoDor.Properties;
using DranoNo.Platform;

namespace DranoNo.Functions
{	
	/// <summary>
	/// Repeated here because the Serializable attribute is not inherited from FunctionBrix.
	/// </summary>
	[Serializable]
	public class AvgFunctionBrix : FunctionBrix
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
