/*
 * Diagnostic entry points that echo back what a caller passed in. Test1 returns its argument
 * unchanged. Each of the other methods formats its parameters as name/value lines and shows them
 * in an information message box through ViewsFactory.Instance.LogExInstance. These message-box
 * methods all follow one pattern: build the text inside a try, let an empty catch leave message
 * null if formatting fails, then show whatever message holds under a title naming the operation
 * being checked. None of them returns a value, and no state is kept between calls.
 */
using System;

using System.Windows.Forms;



namespace PELSANIA.RALSAVEL.DMS.Presentation.Tests

{

    /// <summary>
    /// Stateless static class; every member can be called on its own and in any order.
    /// </summary>
    public static class TestClass_NET

    {

        #region Test1

        /// <summary>
        /// Round-trip check: returns the same reference it received, so a caller can confirm a
        /// string crosses the call boundary intact; null in gives null out.
        /// </summary>
        public static string Test1(string argument)

        {

            return argument;

        }

        #endregion



        #region TestSetRestrictedContextProperties

        /// <summary>
        /// Shows the typed form of the context parameters: connection-string parts, three nullable
        /// numeric context IDs and two root folder paths.
        /// </summary>
        public static void TestSetRestrictedContextProperties(

            string connectionStringServerName,

            string connectionStringDatabaseName,

            string connectionStringUserID,

            string connectionStringPassword,

            long? databaseContextUserID,

            short? databaseContextWFProgramID,

            short? databaseContextWFProgramOperatingSystemID,

            string rootWorkingFolderDirectoryPath,

            string rootImportFolderDirectoryPath)

        {

            const string title = "Test parametrów metody SetRestrictedContextProperties";

            // Stays null if building the text throws, and is then passed on as null.
            string message = null;

            try

            {

                System.Text.StringBuilder strBld = new System.Text.StringBuilder();

                // Every line starts with Environment.NewLine, so the shown text opens with an
                // empty line and has one parameter per line. String values are wrapped in quotes
                // and null prints as an empty value, e.g. a null server name gives
                // connectionStringServerName: "".
                strBld.AppendFormat("{0}connectionStringServerName: \"{1}\"", Environment.NewLine, connectionStringServerName);

                strBld.AppendFormat("{0}connectionStringDatabaseName: \"{1}\"", Environment.NewLine, connectionStringDatabaseName);

                strBld.AppendFormat("{0}connectionStringUserID: \"{1}\"", Environment.NewLine, connectionStringUserID);

                // The password text itself is never shown: any non-empty value prints as ***,
                // while null or empty prints as-is, so the box still tells whether a password was
                // supplied at all.
                strBld.AppendFormat("{0}connectionStringPassword: \"{1}\"", Environment.NewLine, string.IsNullOrEmpty(connectionStringPassword) ? connectionStringPassword : "***");

                // Nullable IDs are unquoted; a value of 42 prints as databaseContextUserID: 42,
                // and null prints the label with nothing after it.
                strBld.AppendFormat("{0}databaseContextUserID: {1}", Environment.NewLine, databaseContextUserID);

                strBld.AppendFormat("{0}databaseContextWFProgramID: {1}", Environment.NewLine, databaseContextWFProgramID);

                strBld.AppendFormat("{0}databaseContextWFProgramOperatingSystemID: {1}", Environment.NewLine, databaseContextWFProgramOperatingSystemID);

                strBld.AppendFormat("{0}rootWorkingFolderDirectoryPath: \"{1}\"", Environment.NewLine, rootWorkingFolderDirectoryPath);

                strBld.AppendFormat("{0}rootImportFolderDirectoryPath: \"{1}\"", Environment.NewLine, rootImportFolderDirectoryPath);

                message = strBld.ToString();

            }

            catch

            {

            }

            // Called outside the try so the box appears even when formatting failed;
            // MessageBoxIcon.Asterisk marks it as information.
            PELSANIA.RALSAVEL.DMS.Presentation.Helpers.ViewsFactory.Instance.LogExInstance.LogByShowMessage(message, title, MessageBoxIcon.Asterisk);

        }

        #endregion



        #region TestSetRestrictedContextPropertiesTxtVer

        /// <summary>
        /// Same check as TestSetRestrictedContextProperties, but the three IDs arrive as text. They
        /// are shown quoted and unparsed, so a value such as "12a" is displayed exactly as
        /// received.
        /// </summary>
        public static void TestSetRestrictedContextPropertiesTxtVer(

            string connectionStringServerName,

            string connectionStringDatabaseName,

            string connectionStringUserID,

            string connectionStringPassword,

            string databaseContextUserIDInt64Txt,

            string databaseContextWFProgramIDInt16Txt,

            string databaseContextWFProgramOperatingSystemIDInt16Txt,            

            string rootWorkingFolderDirectoryPath,

            string rootImportFolderDirectoryPath)

        {

            const string title = "Test parametrów metody SetRestrictedContextPropertiesTxtVer";

            string message = null;

            try

            {

                System.Text.StringBuilder strBld = new System.Text.StringBuilder();

                strBld.AppendFormat("{0}connectionStringServerName: \"{1}\"", Environment.NewLine, connectionStringServerName);

                strBld.AppendFormat("{0}connectionStringDatabaseName: \"{1}\"", Environment.NewLine, connectionStringDatabaseName);

                strBld.AppendFormat("{0}connectionStringUserID: \"{1}\"", Environment.NewLine, connectionStringUserID);

                // Same masking rule as the typed variant: any non-empty password becomes ***.
                strBld.AppendFormat("{0}connectionStringPassword: \"{1}\"", Environment.NewLine, string.IsNullOrEmpty(connectionStringPassword) ? connectionStringPassword : "***");

                // Labels here end in 64Txt and 16Txt rather than matching the parameter names, so
                // the shown text differs slightly from the signature.
                strBld.AppendFormat("{0}databaseContextUserID64Txt: \"{1}\"", Environment.NewLine, databaseContextUserIDInt64Txt);

                strBld.AppendFormat("{0}databaseContextWFProgramID16Txt: \"{1}\"", Environment.NewLine, databaseContextWFProgramIDInt16Txt);

                strBld.AppendFormat("{0}databaseContextWFProgramOperatingSystemID16Txt: \"{1}\"", Environment.NewLine, databaseContextWFProgramOperatingSystemIDInt16Txt);

                strBld.AppendFormat("{0}rootWorkingFolderDirectoryPath: \"{1}\"", Environment.NewLine, rootWorkingFolderDirectoryPath);

                strBld.AppendFormat("{0}rootImportFolderDirectoryPath: \"{1}\"", Environment.NewLine, rootImportFolderDirectoryPath);

                message = strBld.ToString();

            }

            catch

            {

            }

            PELSANIA.RALSAVEL.DMS.Presentation.Helpers.ViewsFactory.Instance.LogExInstance.LogByShowMessage(message, title, MessageBoxIcon.Asterisk);

        }

        #endregion



        #region TestInsertEDeclarationDocumentTxtVer

        /// <summary>
        /// Shows the parameters for inserting a document: the byte array, a separately passed
        /// length, the file name and two IDs as text.
        /// </summary>
        public static void TestInsertEDeclarationDocumentTxtVer(

            byte[] binaryData,

            int binaryDataLength,

            string fileName,

            string firmIDInt64Txt,

            string shareholderIDInt64Txt)

        {

            const string title = "Test parametrów metody InsertEDeclarationDocumentTxtVer";

            string message = null;

            try

            {

                System.Text.StringBuilder strBld = new System.Text.StringBuilder();

                // An array formatted directly prints its type name (System.Byte[]), not its
                // contents; a null array leaves the quotes empty.
                strBld.AppendFormat("{0}binaryData: \"{1}\"", Environment.NewLine, binaryData);

                // The actual array length is printed next to the caller's binaryDataLength so the
                // two can be compared. For example, a 1024-byte array passed with length 1000
                // shows 1024 here and 1000 on the next line. A null array prints the text null
                // rather than throwing.
                strBld.AppendFormat("{0}binaryData.Length: \"{1}\"", Environment.NewLine, binaryData != null ? binaryData.Length.ToString() : "null");

                strBld.AppendFormat("{0}binaryDataLength: \"{1}\"", Environment.NewLine, binaryDataLength);

                strBld.AppendFormat("{0}fileName: \"{1}\"", Environment.NewLine, fileName);

                strBld.AppendFormat("{0}firmIDInt64Txt: \"{1}\"", Environment.NewLine, firmIDInt64Txt);

                strBld.AppendFormat("{0}shareholderIDInt64Txt: \"{1}\"", Environment.NewLine, shareholderIDInt64Txt);

                message = strBld.ToString();

            }

            catch

            {

            }

            PELSANIA.RALSAVEL.DMS.Presentation.Helpers.ViewsFactory.Instance.LogExInstance.LogByShowMessage(message, title, MessageBoxIcon.Asterisk);

        }

        #endregion



        #region TestModifyEDeclarationDocumentTxtVer

        /// <summary>
        /// Like TestInsertEDeclarationDocumentTxtVer, with the ID of the document being modified
        /// shown first.
        /// </summary>
        public static void TestModifyEDeclarationDocumentTxtVer(

            string modifiedPrimitiveDocumentIDInt64Txt,

            byte[] binaryData,

            int binaryDataLength,

            string fileName,

            string firmIDInt64Txt,

            string shareholderIDInt64Txt)

        {

            const string title = "Test parametrów metody ModifyEDeclarationDocumentTxtVer";

            string message = null;

            try

            {

                System.Text.StringBuilder strBld = new System.Text.StringBuilder();

                strBld.AppendFormat("{0}modifiedPrimitiveDocumentIDInt64Txt: \"{1}\"", Environment.NewLine, modifiedPrimitiveDocumentIDInt64Txt);

                strBld.AppendFormat("{0}binaryData: \"{1}\"", Environment.NewLine, binaryData);

                strBld.AppendFormat("{0}binaryData.Length: \"{1}\"", Environment.NewLine, binaryData != null ? binaryData.Length.ToString() : "null");

                strBld.AppendFormat("{0}binaryDataLength: \"{1}\"", Environment.NewLine, binaryDataLength);

                strBld.AppendFormat("{0}fileName: \"{1}\"", Environment.NewLine, fileName);

                strBld.AppendFormat("{0}firmIDInt64Txt: \"{1}\"", Environment.NewLine, firmIDInt64Txt);

                strBld.AppendFormat("{0}shareholderIDInt64Txt: \"{1}\"", Environment.NewLine, shareholderIDInt64Txt);

                message = strBld.ToString();

            }

            catch

            {

            }

            PELSANIA.RALSAVEL.DMS.Presentation.Helpers.ViewsFactory.Instance.LogExInstance.LogByShowMessage(message, title, MessageBoxIcon.Asterisk);

        }

        #endregion



        #region TestDeleteEDeclarationDocumentTxtVer

        /// <summary>
        /// Shows the single ID, as text, of the document to delete.
        /// </summary>
        public static void TestDeleteEDeclarationDocumentTxtVer(

            string primitiveDocumentIDInt64Txt)

        {

            const string title = "Test parametrów metody DeleteEDeclarationDocumentTxtVer";

            string message = null;

            try

            {

                System.Text.StringBuilder strBld = new System.Text.StringBuilder();

                strBld.AppendFormat("{0}primitiveDocumentIDInt64Txt: \"{1}\"", Environment.NewLine, primitiveDocumentIDInt64Txt);

                message = strBld.ToString();

            }

            catch

            {

            }

            PELSANIA.RALSAVEL.DMS.Presentation.Helpers.ViewsFactory.Instance.LogExInstance.LogByShowMessage(message, title, MessageBoxIcon.Asterisk);

        }

        #endregion



        #region TestShowEDeclarationDocumentLastUpoReportTxtVer

        /// <summary>
        /// Shows the single ID, as text, of the document whose last Upo report would be shown.
        /// </summary>
        public static void TestShowEDeclarationDocumentLastUpoReportTxtVer(

            string primitiveDocumentIDInt64Txt)

        {

            const string title = "Test parametrów metody ShowEDeclarationDocumentLastUpoReportTxtVer";

            string message = null;

            try

            {

                System.Text.StringBuilder strBld = new System.Text.StringBuilder();

                strBld.AppendFormat("{0}primitiveDocumentIDInt64Txt: \"{1}\"", Environment.NewLine, primitiveDocumentIDInt64Txt);

                message = strBld.ToString();

            }

            catch

            {

            }

            PELSANIA.RALSAVEL.DMS.Presentation.Helpers.ViewsFactory.Instance.LogExInstance.LogByShowMessage(message, title, MessageBoxIcon.Asterisk);

        }

        #endregion

    }

}
