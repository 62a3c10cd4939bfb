/*
 * Event data for a change of a primitive document. The document is set once in the constructor and
 * is not checked for null. Handlers can only read it.
 */
using System;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Events
{
	public class BasePrimitiveDocumentChangedEventArgs : EventArgs
	{
		private BasePrimitiveDocument primitiveDocument;
		public BasePrimitiveDocument PrimitiveDocument
		{
			get { return primitiveDocument; }
			private set { primitiveDocument = value; }
		}

		public BasePrimitiveDocumentChangedEventArgs(BasePrimitiveDocument primitiveDocument)
			: base()
		{
			PrimitiveDocument = primitiveDocument;
		}
	}
}
