/*
 * Holds one read-only record of a Brix id, a connection id and a quantity, with an optional
 * location, row count and name, exposed through IAutoInclude. Values are set only by the
 * constructors and never change afterwards.
 */
namespace RenvoDor.Model {
	using System;
	using System.Drawing;

	public sealed class AutoInclude : IAutoInclude {
		private Guid mBrixId;
		private Guid mConnectionId;
		private int mQuantity;
		private PointF mLocation;
		private int mRowCt;
		private string mName;

		/// <summary>
		/// This shorter form leaves Location at the default PointF (0,0), RowCount at zero and Name
		/// null.
		/// </summary>
		public AutoInclude(Guid brixId, Guid connectionId, int quantity) {
			this.mBrixId = brixId;
			this.mConnectionId = connectionId;
			this.mQuantity = quantity;
		}

        public AutoInclude(Guid brixId, Guid connectionId, int quantity, float x, float y, int rowCt, string name)
        {
            mBrixId = brixId;
            mConnectionId = connectionId;
            mQuantity = quantity;
            // x and y are stored together as a PointF, which Location returns.
            mLocation = new PointF(x, y);
            mRowCt = rowCt;
            mName = name;
        }
	
		public Guid BrixId {
			get {
				return this.mBrixId;
			}
		}

		public Guid ConnectionId {
			get {
				return this.mConnectionId;
			}
		}

		public int Quantity {
			get {
				return this.mQuantity;
			}
		}

		public PointF Location {
			get {
				return this.mLocation;
			}
		}

		public int RowCount {
			get {
				return this.mRowCt;
			}
		}

		public string Name {
			get {
				return mName;
			}
		}
	}
}
