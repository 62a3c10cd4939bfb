/*
 * Echo methods that show a caller the arguments they received. Each Test method formats its
 * parameters one per line, masks a non-empty password, and shows the text through
 * LogEx.Instance.ShowLogMessage with an Asterisk icon under a caption prefixed by the assembly
 * title. They do nothing else, so a caller can see what values arrive for the operation named in
 * each caption without that operation running. The TxtVer variants take numeric IDs as strings and
 * print them quoted and unparsed.
 */
using System;
using System.Text;
using System.Windows.Forms;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Helpers;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Tests
{
	/// <summary>
	/// Stateless; every member is a static method that only formats and displays.
	/// </summary>
	public static class TestClass_NET
    {
        /// <summary>
        /// Returns its argument unchanged, so a caller can check that a string survives the round
        /// trip.
        /// </summary>
        public static string Test1(string argument)
        {
            return argument;
        }

        // Test metod wykonawczych
        public static void TestSetRestrictedContextProperties(string connectionStringServerName, string connectionStringDatabaseName, string connectionStringUserID, string connectionStringPassword, 
            long? databaseContextUserID, short? databaseContextWFProgramID, short? databaseContextWFProgramOperatingSystemID, string rootWorkingFolderDirectoryPath, string rootImportFolderDirectoryPath)
        {
            // Default caption. If anything below throws, the box still appears with this caption
            // and a null message.
            string captionText = "Test parametrów metody SetRestrictedContextProperties";
            string messageText = null;
            // The empty catch swallows any failure here; it only changes what is shown, not
            // whether the box appears.
            try
            {
                captionText = string.Format("{0} - {1}", AssemblyHelper.AssemblyTitle, captionText);

                StringBuilder messageStringBuilder = new StringBuilder();
                // Every line starts with a newline, so the message opens with a line break. String
                // values are quoted, and a null one formats as empty quotes.
                messageStringBuilder.AppendFormat("{0}connectionStringServerName: \"{1}\"", Environment.NewLine, connectionStringServerName);
                messageStringBuilder.AppendFormat("{0}connectionStringDatabaseName: \"{1}\"", Environment.NewLine, connectionStringDatabaseName);
                messageStringBuilder.AppendFormat("{0}connectionStringUserID: \"{1}\"", Environment.NewLine, connectionStringUserID);
                // A non-empty password is replaced by eight asterisks; null or empty passes
                // through, which shows whether one was supplied.
                messageStringBuilder.AppendFormat("{0}connectionStringPassword: \"{1}\"", Environment.NewLine, string.IsNullOrEmpty(connectionStringPassword) ? connectionStringPassword : "********");
                // Nullable IDs are printed unquoted: null formats as nothing after the colon, a
                // value as its number.
                messageStringBuilder.AppendFormat("{0}databaseContextUserID: {1}", Environment.NewLine, databaseContextUserID);
                messageStringBuilder.AppendFormat("{0}databaseContextWFProgramID: {1}", Environment.NewLine,  databaseContextWFProgramID);
                messageStringBuilder.AppendFormat("{0}databaseContextWFProgramOperatingSystemID: {1}", Environment.NewLine, databaseContextWFProgramOperatingSystemID);
                messageStringBuilder.AppendFormat("{0}rootWorkingFolderDirectoryPath: \"{1}\"", Environment.NewLine, rootWorkingFolderDirectoryPath);
                messageStringBuilder.AppendFormat("{0}rootImportFolderDirectoryPath: \"{1}\"", Environment.NewLine, rootImportFolderDirectoryPath);
                messageText = messageStringBuilder.ToString();
            }
            catch { }

            // Called after the try block, so the box appears even when formatting failed.
            LogEx.Instance.ShowLogMessage(messageText, captionText, MessageBoxIcon.Asterisk);
        }

		public static void TestSetRestrictedContextPropertiesTxtVer(string connectionStringServerName, string connectionStringDatabaseName, string connectionStringUserID, string connectionStringPassword,
			string databaseContextUserIDInt64Txt, string databaseContextWFProgramIDInt16Txt, string databaseContextWFProgramOperatingSystemIDInt16Txt, string rootWorkingFolderDirectoryPath, string rootImportFolderDirectoryPath)
		{
			// Follows the same pattern as TestSetRestrictedContextProperties, but the three IDs
			// arrive as strings.
			string captionText = "Test parametrów metody SetRestrictedContextPropertiesTxtVer";
			string messageText = null;
			try
			{
				captionText = string.Format("{0} - {1}", AssemblyHelper.AssemblyTitle, captionText);

				StringBuilder messageStringBuilder = new StringBuilder();
				messageStringBuilder.AppendFormat("{0}connectionStringServerName: \"{1}\"", Environment.NewLine, connectionStringServerName);
				messageStringBuilder.AppendFormat("{0}connectionStringDatabaseName: \"{1}\"", Environment.NewLine, connectionStringDatabaseName);
				messageStringBuilder.AppendFormat("{0}connectionStringUserID: \"{1}\"", Environment.NewLine, connectionStringUserID);
				messageStringBuilder.AppendFormat("{0}connectionStringPassword: \"{1}\"", Environment.NewLine, string.IsNullOrEmpty(connectionStringPassword) ? connectionStringPassword : "********");
				// The ID text is printed exactly as received and quoted, so stray spaces or an
				// empty string are visible.
				messageStringBuilder.AppendFormat("{0}databaseContextUserID64Txt: \"{1}\"", Environment.NewLine, databaseContextUserIDInt64Txt);
				messageStringBuilder.AppendFormat("{0}databaseContextWFProgramID16Txt: \"{1}\"", Environment.NewLine, databaseContextWFProgramIDInt16Txt);
				messageStringBuilder.AppendFormat("{0}databaseContextWFProgramOperatingSystemID16Txt: \"{1}\"", Environment.NewLine, databaseContextWFProgramOperatingSystemIDInt16Txt);
				messageStringBuilder.AppendFormat("{0}rootWorkingFolderDirectoryPath: \"{1}\"", Environment.NewLine, rootWorkingFolderDirectoryPath);
				messageStringBuilder.AppendFormat("{0}rootImportFolderDirectoryPath: \"{1}\"", Environment.NewLine, rootImportFolderDirectoryPath);
				messageText = messageStringBuilder.ToString();
			}
			catch { }

			LogEx.Instance.ShowLogMessage(messageText, captionText, MessageBoxIcon.Asterisk);
		}

		/// <summary>
		/// Shows the arguments received for inserting a document: the binary data, its stated
		/// length, the file name and two IDs in text form.
		/// </summary>
		public static void TestInsertEDeclarationDocumentTxtVer(byte[] binaryData, int binaryDataLength, string fileName, string firmIDInt64Txt, string shareholderIDInt64Txt)
		{
			string captionText = "Test parametrów metody InsertEDeclarationDocumentTxtVer";
			string messageText = null;
			try
			{
				captionText = string.Format("{0} - {1}", AssemblyHelper.AssemblyTitle, captionText);

				StringBuilder messageStringBuilder = new StringBuilder();
				// A non-null array formats as its type name, not its bytes, and null gives empty
				// quotes.
				messageStringBuilder.AppendFormat("{0}binaryData: \"{1}\"", Environment.NewLine, binaryData);
				// The array's actual length (or the word null) is printed next to
				// binaryDataLength, so a mismatch between the two can be seen.
				messageStringBuilder.AppendFormat("{0}binaryData.Length: \"{1}\"", Environment.NewLine, binaryData != null ? binaryData.Length.ToString() : "null");
				messageStringBuilder.AppendFormat("{0}binaryDataLength: \"{1}\"", Environment.NewLine, binaryDataLength);
				messageStringBuilder.AppendFormat("{0}fileName: \"{1}\"", Environment.NewLine, fileName);
				messageStringBuilder.AppendFormat("{0}firmIDInt64Txt: \"{1}\"", Environment.NewLine, firmIDInt64Txt);
				messageStringBuilder.AppendFormat("{0}shareholderIDInt64Txt: \"{1}\"", Environment.NewLine, shareholderIDInt64Txt);
				messageText = messageStringBuilder.ToString();
			}
			catch { }

			LogEx.Instance.ShowLogMessage(messageText, captionText, MessageBoxIcon.Asterisk);
		}

		/// <summary>
		/// Like the insert variant, with the ID of the modified document printed first.
		/// </summary>
		public static void TestModifyEDeclarationDocumentTxtVer(string modifiedPrimitiveDocumentIDInt64Txt, byte[] binaryData, int binaryDataLength, string fileName, string firmIDInt64Txt, string shareholderIDInt64Txt)
		{
			string captionText = "Test parametrów metody ModifyEDeclarationDocumentTxtVer";
			string messageText = null;
			try
			{
				captionText = string.Format("{0} - {1}", AssemblyHelper.AssemblyTitle, captionText);

				StringBuilder messageStringBuilder = new StringBuilder();
				messageStringBuilder.AppendFormat("{0}modifiedPrimitiveDocumentIDInt64Txt: \"{1}\"", Environment.NewLine, modifiedPrimitiveDocumentIDInt64Txt);
				messageStringBuilder.AppendFormat("{0}binaryData: \"{1}\"", Environment.NewLine, binaryData);
				messageStringBuilder.AppendFormat("{0}binaryData.Length: \"{1}\"", Environment.NewLine, binaryData != null ? binaryData.Length.ToString() : "null");
				messageStringBuilder.AppendFormat("{0}binaryDataLength: \"{1}\"", Environment.NewLine, binaryDataLength);
				messageStringBuilder.AppendFormat("{0}fileName: \"{1}\"", Environment.NewLine, fileName);
				messageStringBuilder.AppendFormat("{0}firmIDInt64Txt: \"{1}\"", Environment.NewLine, firmIDInt64Txt);
				messageStringBuilder.AppendFormat("{0}shareholderIDInt64Txt: \"{1}\"", Environment.NewLine, shareholderIDInt64Txt);
				messageText = messageStringBuilder.ToString();
			}
			catch { }

			LogEx.Instance.ShowLogMessage(messageText, captionText, MessageBoxIcon.Asterisk);
		}

		/// <summary>
		/// Echoes the single document ID in text form.
		/// </summary>
		public static void TestDeleteEDeclarationDocumentTxtVer(string primitiveDocumentIDInt64Txt)
		{
			string captionText = "Test parametrów metody DeleteEDeclarationDocumentTxtVer";
			string messageText = null;
			try
			{
				captionText = string.Format("{0} - {1}", AssemblyHelper.AssemblyTitle, captionText);

				StringBuilder messageStringBuilder = new StringBuilder();
				messageStringBuilder.AppendFormat("{0}primitiveDocumentIDInt64Txt: \"{1}\"", Environment.NewLine, primitiveDocumentIDInt64Txt);
				messageText = messageStringBuilder.ToString();
			}
			catch { }

			// Shown regardless of whether formatting succeeded.
			LogEx.Instance.ShowLogMessage(messageText, captionText, MessageBoxIcon.Asterisk);
		}
	}
}
