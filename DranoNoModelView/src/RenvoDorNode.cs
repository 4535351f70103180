/*
 * Builds diagram nodes whose ports stand for a model object's associations, decides which links
 * between ports are allowed, and writes links back to the model. The node constructor creates one
 * port per template association. Each port classifies itself as reference source, reference target
 * or publish/subscribe, and that mode drives its marker in ResetPort, its tooltip, and the checks
 * in CanLinkToType and CanReLinkToType. For reference sources, SetReference, RemoveReference and
 * RemapReference store linked objects' ids in the source object's property named by the
 * association, while ResetAssociativePorts restores the Meta those calls read and ShowPorts
 * filters visible ports by name and link mode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Northwoods.Go;
using System.Windows.Forms;
using System.Reflection;
using RenvoDor.Model;

namespace DranoNo.ModelView
{
	[Serializable]
    class RenvoDorNode : GoGeneralNode
    {
		/// <summary>
		/// Adds one port per template association, in template order, on the side its Location
		/// names; any Location other than Left goes to the right.
		/// </summary>
		internal RenvoDorNode(IBrixTemplate template)
		{		
            // constructs new associative ports		
			foreach(IAssociation association in template.Associations)
            {
                if (association.Type == AssociationType.Reference)
                {
                    // Reference associations are linked to their template property here, and that
                    // Meta is what makes RenvoDorPort a reference source.
                    association.Meta = template.GetProperty(association.Name) as RenvoDor.Properties.IReferenceBrixProperty;
					if (association.Location == PortLocation.Left)
					{
						AddLeftPort(new RenvoDorPort(association));
					}
					else
					{
                        AddRightPort(new RenvoDorPort(association));
					}
                }
				else
				{
					if (association.Location == PortLocation.Left)
					{
						AddLeftPort(new RenvoDorPort(association));
					}
					else
					{
						AddRightPort(new RenvoDorPort(association));
					}
				}
            }
		}

        /// <summary>
        /// brix must be non-null, since its template is read for each source port needing repair.
        /// The port name is the association name, so the lookup finds the template property of the
        /// same name.
        /// </summary>
        internal void ResetAssociativePorts(IBrix brix)
        {
            foreach (IGoPort port1 in Ports)
            {
                RenvoDorPort port = port1 as RenvoDorPort;
                if (port != null &&
                    port.Mode == Mode.ReferenceSource &&
                    port.Association != null &&
                    port.Association.Meta == null)
                {
                    // The serialization code doesn't like to reserialize the reference
                    // to the original property (Meta).  Since its not essential, we are
                    // removing this legacy information and reconnecting it to the property
                    // during ApplyTemplate.
                    
                    port.Association.Meta = brix.Template.GetProperty(port.Name) as RenvoDor.Properties.IReferenceBrixProperty;
                }
            }
        }
        /// <summary>
        /// Returns the first port whose association name equals name by ordinal comparison, or null
        /// when none matches.
        /// </summary>
        internal IRenvoDorPort GetPort(string name)
        {
            foreach (IGoPort port in Ports)
            {
                IRenvoDorPort spo = port as IRenvoDorPort;
                if (spo != null && spo.Association != null && spo.Association.Name == name)
                {
                    return spo;
                }
            }
            return null;
        }
        /// <summary>
        /// A port is shown only if portNames lists it (every port when the list is null) and its
        /// kind is enabled in linkmode. Publish/subscribe ports need the Connections flag, and both
        /// reference kinds need Associations, so with only Associations set a named
        /// publish/subscribe port stays hidden.
        /// </summary>
        internal void ShowPorts(ModelView.LinkModes linkmode, IList<string> portNames)
        {
            foreach (IGoPort port1 in Ports)
            {
                RenvoDorPort port = port1 as RenvoDorPort;
                if (port != null)
                {
                    port.Visible = (portNames != null) ? portNames.Contains(port.Name) : true;
                    if (port.Mode == Mode.PublishSubscribe)
                    {
                        port.Visible &= ((linkmode & ModelView.LinkModes.Connections) != 0);
                    }
                    else
                    {
                        port.Visible &= ((linkmode & ModelView.LinkModes.Associations) != 0);
                    }
                }
            }
        }
    }

	[Serializable]
	class RenvoDorPort : GoGeneralNodePort, IRenvoDorPort
	{
		/// <summary>
		/// Fixed at construction from the association and not changed afterwards.
		/// </summary>
		private Mode mMode;
		private IAssociation mAssociation;

		internal RenvoDorPort(IAssociation association)
		{
			mAssociation = association;
			// Meta takes precedence over constraints, so an association with both is a reference
			// source. A null association, or one with no Meta and no constraints, becomes a
			// reference target, the only mode ResetPort handles without reading the association.
			if (association != null && association.Meta != null)
			{
				mMode = Mode.ReferenceSource;
			}
			else if (association != null && association.Constraints.Count > 0)
			{
				mMode = Mode.PublishSubscribe;
			}
			else
			{
				mMode = Mode.ReferenceTarget;
			}
			Height = 8;
			Width = 8;
			ResetPort();
		}

		public override string GetToolTip(GoView view)
		{
            switch(mMode)
			{
				case Mode.ReferenceSource:
                case Mode.PublishSubscribe:
					return (mAssociation == null) ? base.GetToolTip(View) : mAssociation.ToString();
				case Mode.ReferenceTarget:
					return "Connecting to this port establishs a reference to this Brix.";
			}
			return base.GetToolTip(View);
		}

		public string Name
		{
			get { return (mAssociation == null) ? String.Empty : mAssociation.Name; }
		}
		public Mode Mode
		{
			get { return mMode; }
		}
        public IAssociation Association
        {
            get { return mAssociation; }
        }

		/// <summary>
		/// Picks shape and colours from LinksCount against the association's Minimum and Maximum at
		/// the time of the call, so it must run again after links change. For publish/subscribe
		/// with Minimum 1 and Maximum 3, 0 links draws a red-outlined ellipse, 1 or 2 a gray
		/// rectangle, and 3 or more a black plus that keeps the previous brush.
		/// </summary>
		public void ResetPort()
		{
			switch(mMode)
			{
				case Mode.PublishSubscribe:
					// With Minimum 0 the first test fails even at 0 links, so an optional port
					// starts in the middle state.
					if (this.LinksCount < mAssociation.Minimum && mAssociation.Minimum > 0)
					{
						Style = GoPortStyle.Ellipse;
						Brush = Brushes.White;
						Pen = Pens.Red;
					}
					else if(this.LinksCount >= mAssociation.Minimum && this.LinksCount < mAssociation.Maximum)
					{
						Style = GoPortStyle.Rectangle;
						Brush = Brushes.White;
						Pen = Pens.Gray;
					}
					else
					{
						Style = GoPortStyle.Plus;
                        Pen = Pens.Black;
                    }
					break;
				case Mode.ReferenceSource:
					if (this.LinksCount < mAssociation.Minimum && mAssociation.Minimum > 0)
					{
						Style = GoPortStyle.Triangle;
						Brush = Brushes.White;
						Pen = Pens.Gray;
					}
					else if(this.LinksCount >= mAssociation.Minimum && this.LinksCount < mAssociation.Maximum)
					{
						Style = GoPortStyle.Triangle;
						Brush = Brushes.Gray;
						Pen = Pens.Gray;
					}
					else
					{
						Style = GoPortStyle.Triangle;
						Brush = Brushes.Black;
						Pen = Pens.Black;
					}
                    break;
				// A reference target has no limits; its marker only shows whether any link is
				// attached.
				case Mode.ReferenceTarget:
					if (this.LinksCount == 0)
                    {
                        Style = GoPortStyle.TriangleRight;
                        Brush = Brushes.White;
                        Pen = Pens.Gray;
                    }
                    else
                    {
                        Style = GoPortStyle.TriangleRight;
                        Brush = Brushes.Black;
                        Pen = Pens.Black;
                    }
					break;
			}
        }

		/// <summary>
		/// Only source ports rewrite ids. A single reference is set to newId without checking that
		/// it held oldId. For a vector, the first entry equal to oldId is replaced in the
		/// collection returned by GetValue, so [A, B] with oldId B becomes [A, newId], and an
		/// absent oldId changes nothing.
		/// </summary>
		internal void RemapReference(Guid oldId, Guid newId)
		{
            // A connection can have multiple references but store
            // the referenceMap Source.  So storing the reference
            // for the source and its the targets that need to updated.
			if (mMode == Mode.ReferenceSource)
			{
				IBrix brixFrom = this.Node.UserObject as IBrix;
				if (brixFrom != null)
				{
					if (mAssociation.Meta.Type == RenvoDor.Properties.PropertyType.ReferenceBrix)
					{
                        brixFrom.SetValue(mAssociation.Name, newId);                    
					}
					else if (mAssociation.Meta.Type == RenvoDor.Properties.PropertyType.ReferenceBrixVector)
					{
						RenvoDor.Properties.Value.ReferenceBrixDataCollection list =
							brixFrom.GetValue(mAssociation.Name) as RenvoDor.Properties.Value.ReferenceBrixDataCollection;
						if(list != null)
						{
							int index = list.IndexOf(oldId);
							if(index != -1)
							{
								list[index] = newId;
							}
						}
					}
				}
			}			
		}

        /// <summary>
        /// A reference source may link to a reference target only if the target object's template
        /// ids include one of the property's allowed ids, no link from this port to it exists, and
        /// this port is below its Maximum. A publish/subscribe pair needs LinksTo to accept the
        /// other association and both ends to be below their Maximum. For example, with Maximum 1
        /// and one link already, the result is false.
        /// </summary>
        internal bool CanLinkToType(IRenvoDorPort toPort)
        {
            bool match = false;
            if (mMode == Mode.ReferenceSource)
            {
                if (toPort != null && toPort.Mode == Mode.ReferenceTarget)
                {
                    foreach (Guid referenceBrixId in mAssociation.Meta.ReferenceBrixIds)
                    {
                        if (((RenvoDorPort)toPort).LinksToType(referenceBrixId))
                        {
                            match = true;
                            break;
                        }
                    }
                    match &= NoLinkExists(toPort);
                    match &= LinksCount < mAssociation.Maximum;
                }
            }
            else if (mMode == Mode.PublishSubscribe)
            {
                if (toPort != null && toPort.Mode == Mode.PublishSubscribe)
                {
                    if (mAssociation != null)
                    {
                        match = mAssociation.LinksTo(toPort.Association);
                        match &= LinksCount < mAssociation.Maximum;
                        match &= NoLinkExists(toPort);
                        match &= toPort.LinksCount < toPort.Association.Maximum;
                    }
                }
            }
            return match;
        }

        /// <summary>
        /// Same rules as CanLinkToType, but delta raises each Maximum so a link being moved is not
        /// counted against it. A Maximum of int.MaxValue is tested first, because adding delta to
        /// it would overflow.
        /// </summary>
        internal bool CanReLinkToType(IRenvoDorPort toPort, int delta)
        {
            bool match = false;
            if (mMode == Mode.ReferenceSource)
            {
                if (toPort != null && toPort.Mode == Mode.ReferenceTarget)
                {
                    foreach (Guid referenceBrixId in mAssociation.Meta.ReferenceBrixIds)
                    {
                        if (((RenvoDorPort)toPort).LinksToType(referenceBrixId))
                        {
                            match = true;
                            break;
                        }
                    }
                    // With Maximum 1, delta 1 and the moved link still attached, LinksCount 1 < 2
                    // passes.
                    match &= ((mAssociation.Maximum == int.MaxValue) || (LinksCount < (mAssociation.Maximum + delta)));
                    match &= NoLinkExists(toPort);
                }
            }
            else if (mMode == Mode.PublishSubscribe)
            {
                if (toPort != null && toPort.Mode == Mode.PublishSubscribe)
                {
                    if (mAssociation != null)
                    {
                        match = mAssociation.LinksTo(toPort.Association);
                        match &= ((mAssociation.Maximum == int.MaxValue) || (LinksCount < (mAssociation.Maximum + delta)));
                        match &= ((toPort.Association.Maximum == int.MaxValue) || (toPort.LinksCount < (toPort.Association.Maximum + delta)));
                        match &= NoLinkExists(toPort);
                    }
                }
            }
            return match;
        }

        /// <summary>
        /// Writes the linked objects' ids into the source object. A single reference takes the
        /// target node's id, or Guid.Empty when port is null or its node holds no IBrix. A vector
        /// ignores port and is rebuilt from the to-nodes of all links at this port, in Links order,
        /// so it matches the links present at the call.
        /// </summary>
        public void SetReference(IRenvoDorPort port)
        {
            if (mMode == Mode.ReferenceSource)
            {
                IBrix brixTo = (port != null) ? port.Node.UserObject as IBrix : null;
                IBrix brixFrom = Node.UserObject as IBrix;
                if (brixFrom != null)
                {
                    if (mAssociation.Meta.Type == RenvoDor.Properties.PropertyType.ReferenceBrix)
                    {
						if(brixTo != null)
						{
							brixFrom.SetValue(mAssociation.Name, brixTo.Id);
						}
						else
						{
							brixFrom.SetValue(mAssociation.Name, System.Guid.Empty);
						}
                    }
					else if (mAssociation.Meta.Type == RenvoDor.Properties.PropertyType.ReferenceBrixVector)
					{
						RenvoDor.Properties.Value.ReferenceBrixDataCollection list = new RenvoDor.Properties.Value.ReferenceBrixDataCollection();
						foreach (IGoLink link in Links)
						{
							if (link.ToNode != null)
							{
								IBrix brix = link.ToNode.UserObject as IBrix;
								if (brix != null)
								{
									list.Add(brix.Id);
								}
							}
						}
						brixFrom.SetValue(mAssociation.Name, list);
					}
                }
            }
        }

        /// <summary>
        /// A single reference is cleared to Guid.Empty whatever brix is passed. A vector loses
        /// brix's id and is written back; a null brix, or a value that is not a
        /// ReferenceBrixDataCollection, leaves it unchanged.
        /// </summary>
        public void RemoveReference(IBrix brix)
        {
            if (mMode == Mode.ReferenceSource)
            {
                IBrix brixFrom = Node.UserObject as IBrix;
                if (brixFrom != null)
                {
                    if (mAssociation.Meta.Type == RenvoDor.Properties.PropertyType.ReferenceBrix)
                    {
                        brixFrom.SetValue(mAssociation.Name, System.Guid.Empty);
                    }
                    else if (mAssociation.Meta.Type == RenvoDor.Properties.PropertyType.ReferenceBrixVector)
                    {
                        RenvoDor.Properties.Value.ReferenceBrixDataCollection list =
                            brixFrom.GetValue(mAssociation.Name) as RenvoDor.Properties.Value.ReferenceBrixDataCollection;
                        if (list != null && brix != null)
                        {
                            list.Remove(brix.Id);
                            brixFrom.SetValue(mAssociation.Name, list);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True only for a reference target whose node holds an IBrix with a template that lists id
        /// among its TemplateIds.
        /// </summary>
        private bool LinksToType(Guid id)
        {
            if (mMode == Mode.ReferenceTarget)
            {
                IBrix brix = (Node != null) ? Node.UserObject as IBrix : null;
                if (brix != null && brix.Template != null)
                {
                    return brix.Template.TemplateIds.Contains(id);
                }
            }
            return false;
        }

        /// <summary>
        /// Looks only for a link from this port to toPort; a link in the reverse direction does not
        /// count as a duplicate.
        /// </summary>
        private bool NoLinkExists(IRenvoDorPort toPort)
        {
            foreach (IGoLink link in toPort.Links)
            {
                if (link.FromPort == this && link.ToPort == toPort)
                {
                    return false;
                }
            }
            return true;
        }
	}
}
