/*
 * Describes one kind of binary file content by an enum ID, a code, a dot-prefixed extension and a
 * display name, and offers helpers built on those values. The helpers build file-dialog filters,
 * append the extension to save names, and decide whether content can be read as text or XML or
 * treated as an image. The static Ex variants and the text helpers accept a null kind and fall
 * back to null, false or the unchanged input. GetXmlBody chains the text helpers: the eligibility
 * check runs first and may clear formatXml before any bytes are fetched.
 */
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Enumerators;

using PELSANIA.RALSAVEL.DMS.Common.Helpers;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Dictionaries
{
	[System.Serializable]
	public class BaseBinaryDataKind
	{
		private readonly EnumBinaryDataKind binaryDataKindID;
		public EnumBinaryDataKind BinaryDataKindID { get { return this.binaryDataKindID; } }

		private readonly string code;
		public string Code { get { return this.code; } }

		private readonly string extension;
		public string Extension { get { return this.extension; } }

		private readonly string name;
		public string Name { get { return this.name; } }

		public BaseBinaryDataKind(EnumBinaryDataKind binaryDataKindID, string code, string extension, string name)
		{
			this.binaryDataKindID = binaryDataKindID;
			this.code = code;
			this.extension = extension;
			this.name = name;
		}

		/// <summary>
		/// The code is the ID's invariant-culture string, and the extension is a dot plus that
		/// string in lower case; if the string is "XML", the extension is ".xml". A null name falls
		/// back to the enum's description.
		/// </summary>
		public BaseBinaryDataKind(EnumBinaryDataKind binaryDataKindID, string name)
			: this
			(
				binaryDataKindID
				, Strings.ToInvariantCultureString(binaryDataKindID)
				, "." + Strings.ToInvariantCultureString(binaryDataKindID).ToLowerInvariant()
				, name ?? EnumHelper.GetEnumDescription(binaryDataKindID)
			)
		{ }

		public string GetFileDialogFilter()
		{
			// Pipes in the name become spaces because '|' separates the parts of a dialog filter;
			// a name "Text" with ".txt" gives "Text (*.txt)|*.txt".
			string result = string.Format("{0} (*{1})|*{1}", this.Name.Replace('|', ' '), this.Extension);
			return result;
		}

		public static string GetFileDialogFilterEx(BaseBinaryDataKind binaryDataKind)
		{
			var result = binaryDataKind != null ? binaryDataKind.GetFileDialogFilter() : null;
			return result;
		}

		public string EnsureSaveFileNameExtension(string fileNameOrPath)
		{
			// Null or empty input is returned unchanged. The suffix test ignores case, so "a.TXT"
			// stays as it is and "a" becomes "a.txt".
			if (!string.IsNullOrEmpty(fileNameOrPath) && !fileNameOrPath.EndsWith(this.Extension, System.StringComparison.InvariantCultureIgnoreCase))
			{
				fileNameOrPath += this.Extension;
			}

			return fileNameOrPath;
		}

		public static string EnsureSaveFileNameExtensionEx(BaseBinaryDataKind binaryDataKind, string fileNameOrPath)
		{
			var result = binaryDataKind != null ? binaryDataKind.EnsureSaveFileNameExtension(fileNameOrPath) : fileNameOrPath;
			return result;
		}

		public static bool CanTryGetFileContentEncodedString(BaseBinaryDataKind binaryDataKind, ref bool formatXml)
		{
			bool result = false;

			// Only TXT and XML count as readable text. formatXml is cleared for TXT and for every
			// other kind, so it stays true only for XML.
			if (binaryDataKind != null && (binaryDataKind.BinaryDataKindID == EnumBinaryDataKind.TXT || binaryDataKind.BinaryDataKindID == EnumBinaryDataKind.XML))
			{
				if (formatXml && binaryDataKind.BinaryDataKindID != EnumBinaryDataKind.XML)
				{
					formatXml = false;
				}

				result = true;
			}
			else
			{
				formatXml = false;
			}

			return result;
		}

		public static string GetFileContentEncodedString(BaseBinaryDataKind binaryDataKind, ref bool formatXml, System.Func<byte[]> getFileContentBinaryDataDelegate, ref System.Text.Encoding encoding)
		{
			// The content delegate is invoked only when the kind passes the text check; otherwise
			// no bytes are fetched and the result is null. The default encoding and the by-ref
			// encoding both go to Strings.GetEncodedString.
			string result = CanTryGetFileContentEncodedString(binaryDataKind, ref formatXml) ? Strings.GetEncodedString(getFileContentBinaryDataDelegate(), XadesSigner.UnsignedXmlDefaultEncoding, ref encoding) : null;
			return result;
		}

		public static string GetXmlBody(BaseBinaryDataKind binaryDataKind, ref bool formatXml, System.Func<byte[]> getFileContentBinaryDataDelegate, out string fileContentEncodedString)
		{
			System.Text.Encoding encoding = null;
			fileContentEncodedString = GetFileContentEncodedString(binaryDataKind, ref formatXml, getFileContentBinaryDataDelegate, ref encoding);

			// Formatting runs only when formatXml survived the eligibility check and text was
			// actually produced. The return value and the out parameter hold the same string.
			if (formatXml && !string.IsNullOrEmpty(fileContentEncodedString))
			{
				fileContentEncodedString = FileHelper.FormatXml(fileContentEncodedString);
			}

			return fileContentEncodedString;
		}

		public static bool CanTryGetBinaryDataImage(BaseBinaryDataKind binaryDataKind)
		{
			var result = binaryDataKind != null && CanTryGetBinaryDataImage(binaryDataKind.BinaryDataKindID);
			return result;
		}

		public static bool CanTryGetBinaryDataImage(EnumBinaryDataKind binaryDataKindID)
		{
			// Eight kinds count as images: BMP, GIF, JPEG, JPG, PNG, TIFF, EMF and WMF.
			var result = binaryDataKindID == EnumBinaryDataKind.BMP || binaryDataKindID == EnumBinaryDataKind.GIF || binaryDataKindID == EnumBinaryDataKind.JPEG || binaryDataKindID == EnumBinaryDataKind.JPG || binaryDataKindID == EnumBinaryDataKind.PNG || binaryDataKindID == EnumBinaryDataKind.TIFF || binaryDataKindID == EnumBinaryDataKind.EMF || binaryDataKindID == EnumBinaryDataKind.WMF;
			return result;
		}
	}
}
