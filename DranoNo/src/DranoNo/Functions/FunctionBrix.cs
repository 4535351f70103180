/*
 * Serves as the serializable base for function brix. Subclasses supply Evaluate, and Depth gives
 * each function's position in the data-flow chain so callers can evaluate inputs before the
 * functions that consume them.
 */
using System;
using System.Collections.Generic;
using RenvoDor.Model;
using RenvoDor.Properties;
using DranoNo.Platform;
using System.Linq;

namespace DranoNo.Functions
{	
	[Serializable]
	public abstract class FunctionBrix : Brix, IFunctionBrix
	{
        #region IFunctionBrix Members

        public abstract void Evaluate();

        public override void Initialize(RenvoDor.Model.IBrixOwner host, RenvoDor.Model.IBrix parent, RenvoDor.Model.IBrixTemplate template)
        {
            base.Initialize(host, parent, template);
        }

        /// <summary>
        /// Recursive: with a FunctionBrixTemplate it is 1 plus the highest Depth among function
        /// brix connected into the template's first association, otherwise 0. Non-function sources
        /// add nothing, so A fed only by subscriptions is 1 and B fed by A is 2. First throws when
        /// the template has no associations.
        /// </summary>
        public int Depth
        {
            get
            {
                int depth = 0;
                FunctionBrixTemplate template = BrixTemplate as FunctionBrixTemplate;
                if (template != null)
                {
                    IList<IConnection> incoming = GetConnectionsToMyAssociation(template.Associations.First<IAssociation>());
                    if (incoming != null && incoming.Count > 0)
                    {
                        foreach (IConnection connection in incoming)
                        {
                            IFunctionBrix source = connection.From as IFunctionBrix;
                            if (source != null)
                                depth = Math.Max(depth, source.Depth);
                        }
                    }
                    depth++;
                    return depth;
                }
                return depth;
            }
        }

        #endregion
	}
}
