/*
 * Event data for a change of a primitive document kind. The kind is set once in the constructor
 * and may be null, since it is not checked. Handlers can only read it.
 */
using System;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Filtering;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Events
{
	public class BasePrimitiveDocumentKindChangedEventArgs : EventArgs
	{
		private BasePrimitiveDocumentKind primitiveDocumentKind;
		public BasePrimitiveDocumentKind PrimitiveDocumentKind
		{
			get { return primitiveDocumentKind; }
			private set { primitiveDocumentKind = value; }
		}

		public BasePrimitiveDocumentKindChangedEventArgs(BasePrimitiveDocumentKind primitiveDocumentKind)
			: base()
		{
			PrimitiveDocumentKind = primitiveDocumentKind;
		}
	}
}
