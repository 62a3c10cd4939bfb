/*
 * Reads the attributes of the element an XmlTextReader is on into a case-insensitive name-to-value
 * dictionary, then moves the reader back to that element.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.DataTransfer
{
	#region XmlTextReaderHelper

	public static class XmlTextReaderHelper
	{
		#region Public static methods

		public static Dictionary<String, String> ParseCurrentXmlNodeAttributes(XmlTextReader xmlTextReader)
		{
			Dictionary<String, String> attributes = null;

			// Returns null, not an empty dictionary, when the element has no attributes.
			if (xmlTextReader.HasAttributes)
			{
				attributes = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

				while (xmlTextReader.MoveToNextAttribute())
				{
					String attributeName = xmlTextReader.Name;
					String attributeKey = attributeName.ToLowerInvariant();
					attributes.Add(attributeKey, xmlTextReader.Value);
				}

				xmlTextReader.MoveToElement();
			}

			return attributes;
		}

		#endregion
	}

	#endregion
}
