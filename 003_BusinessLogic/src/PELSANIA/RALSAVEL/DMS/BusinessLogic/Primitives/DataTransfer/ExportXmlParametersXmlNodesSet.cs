/*
 * Groups three strings for one export action: its GUID text, the outer XML of its parameters node
 * and the outer XML of its result node. The class only stores and returns these values; nothing is
 * checked, and each property stays null until it is set.
 */
using System;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.DataTransfer
{
	#region Klasa ExportXmlParametersXmlNodesSet - klasa opakowująca zestaw elementów szablonów, który odpowiada jednemu zadaniu.
	
	public class ExportXmlParametersXmlNodesSet
	{
		private String exportActionGuid;
		private String exportXmlParametersXmlNodeOuterXml;
		private String exportXmlResultXmlNodeOuterXml;

		#region Public properties

		public String ExportActionGuid
		{
			get
			{
				return this.exportActionGuid;
			}
			set
			{
				this.exportActionGuid = value;
			}
		}

		public String ExportXmlParametersXmlNodeOuterXml
		{
			get
			{
				return this.exportXmlParametersXmlNodeOuterXml;
			}
			set
			{
				this.exportXmlParametersXmlNodeOuterXml = value;
			}
		}

		public String ExportXmlResultXmlNodeOuterXml
		{
			get
			{
				return this.exportXmlResultXmlNodeOuterXml;
			}
			set
			{
				this.exportXmlResultXmlNodeOuterXml = value;
			}
		}

		#endregion
	}

	#endregion
}
