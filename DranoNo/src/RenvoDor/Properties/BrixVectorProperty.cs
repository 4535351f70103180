using System;
using DranoNo.Platform;
using RenvoDor.Platform.Serialization; // for GuidList
using RenvoDor.Properties.Value;


namespace RenvoDor.Properties
{
	/// <summary>
	/// BrixVectorProperty represents a meta-property and defines the default
	/// value for this element. It also defines the type of Brix to which this object can be attached.
	/// </summary>
	public class BrixVectorProperty : MetaProperty, IBrixVectorProperty
	{
		#region constructors
		/// <summary>
		///  Define a new BrixVector meta-property.
		/// </summary>
		/// <param name="name">The property's name.</param>
		/// <param name="category">The category where this property will go in a propery editor.</param>
		/// <param name="display">The name displayed for this property.</param>
		/// <param name="description">The description for this property.</param>
		/// <param name="editor">A special editor for a property, like the time duration editor.</param>
		/// <param name="readOnly">True if the property cannot be changed, false if it can.</param>
		/// <param name="visibility">The visibility of this property.</param>
		/// <param name="referenceBrixId">Id of the brix to which this Vector property will be attached. It can be inherited.</param>
		/// <param name="max">The maximum number of brix allowed in this vector property.</param>
		public BrixVectorProperty ( string name, string category, string display, string description, Platform.IClassInfo editor, bool readOnly, Visibility visibility, Guid referenceBrixId, int max ) :
			base(name, category, display, description, editor, readOnly, visibility)
		{
			Type = PropertyType.BrixVector;
			mReferenceBrixId = referenceBrixId;
			mMax = max;
			mDefault = new BrixDataCollection();
		}

		/// <summary>
		/// Copy another MetaProperty.
		/// </summary>
		/// <param name="rhs"></param>
		public BrixVectorProperty ( BrixVectorProperty rhs ) : base(rhs)
		{
			if ( rhs != null )
			{
				mReferenceBrixId = rhs.mReferenceBrixId;
				// The manager is shared, not copied, so the clone resolves templates through the
				// same manager.
				mMgr = rhs.mMgr;
				mMax = rhs.mMax;
				// The default collection is copied so that changes to the clone's default do not
				// reach the source.
				mDefault = new BrixDataCollection(rhs.mDefault as BrixDataCollection);
			}
		}

		/// <summary>
		/// Create a new BrixVectorProperty object from a serialized xml element.
		/// </summary>
		/// <param name="definition">XML property definition.</param>
		public BrixVectorProperty ( Platform.Serialization.BrixVectorProperty definition ) : base(definition)
		{
			Type = PropertyType.BrixVector;
			if ( definition != null )
			{
				// The Guid constructor throws if referenceBrix is null or not a valid Guid string.
				mReferenceBrixId = new Guid(definition.referenceBrix);

				try
				{
					// A missing or non-numeric max falls back to -1 instead of failing the load.
					mMax = Convert.ToInt32(definition.max);
				}
				catch
				{
					mMax = -1;
				}
			}
			// The default vector always starts empty; stored defaults in the definition are not
			// read here.
			mDefault = new BrixDataCollection();
		}

		public override object Clone()
		{
			return new BrixVectorProperty(this);
		}
		#endregion

		#region MetaProperty implementation
		public Guid ReferenceBrixId
		{
			get { return mReferenceBrixId; }
		}

		public override object Default
		{
			get { return mDefault; }
		}

		/// <summary>
		/// Gets the maximum number of entries allowed in this vector.
		/// </summary>
		public int MaxEntries
		{
			get { return mMax; }
		}

		public override object ValueToXml(object value)
		{
			BrixDataCollection			src = value as BrixDataCollection;
			GuidList								id = null;

			if (src != null)
			{
				id = new GuidList();
				id.id = new string[src.Count];
				int i = 0;				
				foreach (Model.IBrix b in src)
				{
					// Each brix is turned into a definition only to obtain its id; the XML keeps
					// just the ids, so order follows the collection.
					Platform.Serialization.Brix brix = Platform.BrixFactory.NewBrixDef(b, null, Platform.Serialization.TemplateType.userComponent, false);
					id.id[i++] = brix.id;
				}
			}

			return id;
		}

		public override object XmlToValue(object xml)
		{
			GuidList	src = xml as GuidList;
			BrixDataCollection	dest = null;

			if (src != null && src.id != null)
			{
				dest = new BrixDataCollection();
				foreach (string id in src.id)
				{
					Guid						brixId = new Guid(id);
					// mMgr must be set through BrixManager before loading, otherwise this throws
					// for any non-empty list.
					Model.IBrixTemplate	td = mMgr.GetBrixTemplate(brixId);
					// Ids with no matching template are skipped silently, so the loaded vector may
					// be shorter than the stored list.
					if (td != null)
					{
						// Each entry is a fresh brix made from the template at the origin, not the
						// saved instance itself.
						Model.IBrix				nb = td.CreateBrix(null, null, new System.Drawing.PointF(0,0));
						nb.ResetTemplates(mMgr);
						if (nb != null) dest.Add(nb);
					}
				}
			}

			return dest;
		}

		/// <summary>
		/// Gets a string representation of the Vector.
		/// </summary>
		public override string ToString()
		{
			return "Brix Vector";
		}

		public override bool IsValid(object val)
		{
			return base.IsValid(val);
		}

		/// <summary>
		/// The template manager where this property sits.
		/// </summary>
		public IBrixManager BrixManager
		{
			get { return mMgr; }
			set { mMgr = value; }
		}
		#endregion

		#region Variables
		private Guid				mReferenceBrixId;
		private IBrixManager mMgr;
		private BrixDataCollection mDefault;
		private int					mMax;
		#endregion
	}
}
