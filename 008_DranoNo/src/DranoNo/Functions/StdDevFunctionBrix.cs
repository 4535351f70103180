using System;
using RenvoDor.Model;
using DranoNo.Images;
using DranoNo.Platform;
using RenvoDor.Common;

namespace DranoNo.Functions
{	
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
