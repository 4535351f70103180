/*
 * Links a property to an external value by two ids: the data source and the binding within it.
 * InitDataSource must resolve the source from a list of documents before GetValue can return
 * anything. The ids persist as text in the form "sourceId;bindingId".
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using RenvoDor.Model;
using DranoNo.Documents;

namespace RenvoDor.Properties.Value
{
	[Serializable, TypeConverter(typeof(RenvoDorTypeConverter))]
	public class DataBindingValue : ICustomValue
	{
		#region Constructors

		public DataBindingValue()
		{
		}

		public DataBindingValue(Guid srcId, Guid bindingId)
		{
			DataSourceId = srcId;
			DataBindingId = bindingId;
		}
		#endregion

		#region Properties

		public Guid DataSourceId { get; set; }
		public Guid DataBindingId { get; set; }
		public IDataSource DataSource
		{
			get { return mDataSource; }
			// Stores the concrete DataSource type, so assigning an IDataSource of any other class
			// throws InvalidCastException.
			set { mDataSource = (DataSource)value; }
		}
		#endregion

		/// <summary>
		/// The first document that returns a source for DataSourceId wins, and later documents are
		/// not asked. When none match, the current source is kept unchanged.
		/// </summary>
		public void InitDataSource(IList<IDataSrcDocument> sources)
		{
			foreach (IDataSrcDocument doc in sources)
			{
				IDataSource src = doc.GetDataSource(DataSourceId);
				if (src != null)
				{
					DataSource = src;
					break;
				}
			}
		}

		#region Object Overrides

		public override string ToString()
		{
            return "External Value";
		}
		#endregion

		/// <summary>
		/// Returns null until a source has been resolved, for example right after deserialization.
		/// </summary>
		public object GetValue(IMetaProperty meta)
		{
			if (DataSource != null)
				return DataSource.GetValue(DataBindingId, meta, null, false);

            return null;
		}

		#region ICustomValue Members

		/// <summary>
		/// For example, two ids give "&lt;source guid&gt;;&lt;binding guid&gt;" in Guid's default
		/// hyphenated form.
		/// </summary>
		public string ValueToString()
		{
			StringBuilder str = new StringBuilder();
			str.Append(DataSourceId.ToString() + ";");
			str.Append(DataBindingId.ToString());
			return str.ToString();
		}

		/// <summary>
		/// Only input with exactly two ';'-separated parts is used; anything else leaves both ids
		/// unchanged. Each part that fails to parse becomes Guid.Empty on its own.
		/// </summary>
		public void StringToValue(string str)
		{
			string[] tok = str.Split(new char[] { ';' });
			if (tok.Length == 2)
			{
				try
				{
					DataSourceId = new Guid(tok[0]);
				}
				catch
				{
					DataSourceId = Guid.Empty;
				}
				try
				{
					DataBindingId = new Guid(tok[1]);
				}
				catch
				{
					DataBindingId = Guid.Empty;
				}
			}
		}
		#endregion

		#region Members;

		/// <summary>
		/// Excluded from serialization, so it is null after deserialization until InitDataSource
		/// runs.
		/// </summary>
		[NonSerialized]
		DataSource mDataSource;
		#endregion
	}
}
