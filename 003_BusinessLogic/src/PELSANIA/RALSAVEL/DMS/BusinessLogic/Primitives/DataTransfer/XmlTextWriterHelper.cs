/*
 * Small helpers for writing XML export output: choosing a target stream, creating a configured
 * XmlTextWriter, and writing values or attributes only when there is something to write. Each
 * Write method returns whether it wrote anything, so callers can tell skipped values from written
 * ones.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.DataTransfer
{
	#region XmlTextWriterHelper

	public static class XmlTextWriterHelper
	{
		#region Public static methods

		/// <summary>
		/// A null or empty path gives an in-memory stream; otherwise FileMode.Create creates the
		/// file or overwrites an existing one. The caller owns the returned stream and must dispose
		/// it.
		/// </summary>
		public static Stream GetOutputStream(String outputFilePath)
		{
			Stream outputStream = null;

			if (String.IsNullOrEmpty(outputFilePath))
			{
				outputStream = new MemoryStream();
			}
			else
			{
				outputStream = new FileStream(outputFilePath, FileMode.Create);
			}

			return outputStream;
		}

		public static XmlTextWriter GeOutputWriter(Stream outputStream, Encoding encoding, Int32 indentation)
		{
			XmlTextWriter outputWriter = new XmlTextWriter(outputStream, encoding);

			// Negative indentation turns formatting off. Zero or more turns on indenting with that
			// many tabs per level, so 1 gives one tab per level and 0 indents with no tabs.
			if (indentation < 0)
			{
				outputWriter.Formatting = Formatting.None;
				
			}
			else
			{
				outputWriter.Formatting = Formatting.Indented;
				outputWriter.IndentChar = '\t';
				outputWriter.Indentation = indentation;
			}

			return outputWriter;
		}

		public static Boolean WriteXmlValueString(XmlTextWriter outputWriter, String value)
		{
			// Null and empty strings are not written and make the method return false.
			Boolean result = !String.IsNullOrEmpty(value);

			if (result)
			{
				outputWriter.WriteValue(value);
			}

			return result;
		}

		public static Boolean WriteXmlAttributeDate(XmlTextWriter outputWriter, String localName, DateTime? value)
		{
			// The attribute methods skip a missing name or a null value and write no attribute at
			// all. The attribute text comes from the shared Strings helpers for invariant culture.
			Boolean result = !String.IsNullOrEmpty(localName) && value != null;

			if (result)
			{
				outputWriter.WriteAttributeString(localName, PELSANIA.RALSAVEL.DMS.Common.Helpers.Strings.ToInvariantCultureDateString(value));
			}

			return result;
		}

		public static Boolean WriteXmlAttributeString(XmlTextWriter outputWriter, String localName, String value)
		{
			Boolean result = !String.IsNullOrEmpty(localName) && !String.IsNullOrEmpty(value);

			if (result)
			{
				outputWriter.WriteAttributeString(localName, value);
			}

			return result;
		}

		public static Boolean WriteXmlAttributeBoolean(XmlTextWriter outputWriter, String localName, Boolean? value)
		{
			Boolean result = !String.IsNullOrEmpty(localName) && value != null;

			if (result)
			{
				// Lowercased, so the attribute holds lowercase text whatever casing the helper
				// returns.
				outputWriter.WriteAttributeString(localName, PELSANIA.RALSAVEL.DMS.Common.Helpers.Strings.ToInvariantCultureString(value).ToLowerInvariant());
			}

			return result;
		}

		public static Boolean WriteXmlAttributeInt32(XmlTextWriter outputWriter, String localName, Int32? value)
		{
			Boolean result = !String.IsNullOrEmpty(localName) && value != null;

			if (result)
			{
				outputWriter.WriteAttributeString(localName, PELSANIA.RALSAVEL.DMS.Common.Helpers.Strings.ToInvariantCultureString(value));
			}

			return result;
		}

		public static Boolean WriteXmlAttributeInt64(XmlTextWriter outputWriter, String localName, Int64? value)
		{
			Boolean result = !String.IsNullOrEmpty(localName) && value != null;

			if (result)
			{
				outputWriter.WriteAttributeString(localName, PELSANIA.RALSAVEL.DMS.Common.Helpers.Strings.ToInvariantCultureString(value));
			}

			return result;
		}

		#endregion
	}

	#endregion
}
