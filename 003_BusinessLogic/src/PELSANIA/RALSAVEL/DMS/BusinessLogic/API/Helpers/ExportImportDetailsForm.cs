/*
 * Provides one shared helper that loads primitive documents and their stored binary content, and
 * shows that content in an image or text viewer form. Where a primitive filter is needed, it is
 * built on each call from a new MainState made from the caller's views factory and restricted
 * context. TryViewPrimitiveDocumentBody reads the bytes through a caller-supplied delegate and
 * turns them into an image or a text body. It then hands the result to ViewPrimitiveDocumentBody,
 * which creates and shows the child form. In both viewing methods, failures are logged and
 * reported through the views factory's message box instead of being rethrown.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.API.Helpers
{
    /// <summary>
    /// Singleton helper: the private constructor and the nested holder class allow only the one
    /// instance exposed by Instance.
    /// </summary>
    public class PrimitivesHelper
    {

        /// <summary>
        /// Reading this static property runs the static constructor first, so AssemblyResolver.Init
        /// has been called before the instance is returned.
        /// </summary>
        public static PrimitivesHelper Instance { get { return PrimitivesHelperSingletonChild.ParentSingletonInstance; } }

        /// <summary>
        /// Holds the single instance in a static readonly field, created by the runtime's type
        /// initialization of this nested class.
        /// </summary>
        private class PrimitivesHelperSingletonChild
        {
            private PrimitivesHelperSingletonChild() { }

            internal static readonly PrimitivesHelper ParentSingletonInstance = new PrimitivesHelper();

        }

        /// <summary>
        /// Private so that code outside the class cannot create further instances; use Instance.
        /// </summary>
        private PrimitivesHelper()
        {

        }

        #region AssemblyResolver

        /// <summary>
        /// Runs once per application domain, before any static member of PrimitivesHelper is used.
        /// </summary>
        static PrimitivesHelper()
        {
            PELSANIA.RALSAVEL.DMS.Common.Helpers.AssemblyResolver.Init();
        }

        #endregion

        /// <summary>
        /// Builds a new MainState on every call, so filters from separate calls share no state. The
        /// flag is forwarded to BasePrimitiveFilter.GetNewInstance to ask for the root kinds list.
        /// </summary>
        private PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Filtering.BasePrimitiveFilter GetPrimitiveFilterNewInstance(PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Common.IViewsFactory viewsFactoryInstance, PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO.RestrictedContext restrictedContextInstance, bool getRootKindsList)
        {
            PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Filtering.BasePrimitiveFilter result = PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Filtering.BasePrimitiveFilter.GetNewInstance(PELSANIA.RALSAVEL.DMS.BusinessLogic.Common.MainState.GetNewInstance(restrictedContextInstance, viewsFactoryInstance), getRootKindsList);
            return result;
        }

        /// <summary>
        /// Shortcut used by GetPrimitiveDocument, which always asks for the root kinds list.
        /// </summary>
        private PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Filtering.BasePrimitiveFilter GetPrimitiveFilterNewInstanceWithRootKindsList(PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Common.IViewsFactory viewsFactoryInstance, PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO.RestrictedContext restrictedContextInstance)
        {
            return GetPrimitiveFilterNewInstance(viewsFactoryInstance, restrictedContextInstance, true);
        }

        public PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.DataAccess.DataAccessPrimitiveDocument GetPrimitiveDocument(long primitiveDocumentID, PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Common.IViewsFactory viewsFactoryInstance, PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO.RestrictedContext restrictedContextInstance)
        {
            PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.DataAccess.DataAccessPrimitiveDocument result = null;
            // The `as` cast yields null when the factory returns a filter of another type, and the
            // method then returns null instead of throwing.
            PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.DataAccess.Filtering.DataAccessPrimitiveFilter primitiveFilter = GetPrimitiveFilterNewInstanceWithRootKindsList(viewsFactoryInstance, restrictedContextInstance) as PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.DataAccess.Filtering.DataAccessPrimitiveFilter;
            if (primitiveFilter != null)
            {
                result = PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.DataAccess.DataAccessPrimitiveDocument.CreateDocumentMarkedAsChild(primitiveFilter, primitiveDocumentID);
            }
            return result;
        }

        /// <summary>
        /// Loads the binary data holder by ID and sets its FileNameForWrite. Returns null when the
        /// database helper finds no holder. A non-empty fileNameForWrite is used as given;
        /// otherwise a name is derived from the stored kind, file name and document GUID.
        /// </summary>
        public PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.PrimitiveDocumentBinaryDataHolder GetPrimitiveDocumentBinaryDataHolderEx(PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Common.IViewsFactory viewsFactoryInstance, PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO.RestrictedContext restrictedContextInstance, long primitiveDocumentID, string fileNameForWrite, bool addGuid)
        {
            PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.PrimitiveDocumentBinaryDataHolder result = PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.DataAccess.PrimitiveDocumentDbHelper.GetPrimitiveDocumentBinaryDataHolder(restrictedContextInstance, primitiveDocumentID);
            byte[] primitiveDocumentBinaryData = null;
            if (result != null)
            {
                primitiveDocumentBinaryData = result.GetUnchangedBinaryData();
                // Null and empty names both take the derived-name path.
                if (string.IsNullOrEmpty(fileNameForWrite))
                {
                    PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.DataAccess.Filtering.DataAccessPrimitiveFilter primitiveFilter = null;
                    // The kind is looked up only when the holder has a kind ID and a views factory
                    // was supplied, because building the filter needs a MainState. Otherwise
                    // BinaryDataKind keeps whatever value the holder already had.
                    if (result.BinaryDataKindID.HasValue && (viewsFactoryInstance != null))
                    {
                        // False is passed for the root kinds list because only the dictionaries
                        // holder of the new MainState is used.
                        primitiveFilter = GetPrimitiveFilterNewInstance(viewsFactoryInstance, restrictedContextInstance, false) as PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.DataAccess.Filtering.DataAccessPrimitiveFilter;
                        if (primitiveFilter != null)
                        {
                            result.BinaryDataKind = primitiveFilter.ParentMainState.DictionariesHolder.GetBinaryDataKindByBinaryDataKindID(result.BinaryDataKindID);
                        }
                    }

                    // addGuid is passed through so that GetFileNameForWrite can choose whether the
                    // document GUID goes into the name.
                    result.FileNameForWrite = PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.DataAccess.PrimitiveDocumentDbHelper.GetFileNameForWrite(result.BinaryDataKind, result.FileName, result.PrimitiveDocumentGuid, addGuid);
                }
                else
                {
                    result.FileNameForWrite = fileNameForWrite;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the same value as successfulView. It is true only when content was read and a
        /// viewer form was shown. Kinds that pass neither CanTryGet check produce no message and
        /// return false. formatXml can be changed by the kind checks, and is set to false when the
        /// user accepts the unformatted fallback.
        /// </summary>
        public bool TryViewPrimitiveDocumentBody(PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Common.IViewsFactory viewsFactoryInstance, PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO.RestrictedContext restrictedContextInstance, string documentFileName, PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Dictionaries.BaseBinaryDataKind binaryDataKind, bool formatXml, Func<byte[]> getFileContentBinaryDataDelegate, bool showDialog, out bool successfulView)
        {
            successfulView = false;

            Image image = null;
            string documentBody = null;

            byte[] fileContentBinaryData;

            // Image-capable kinds take precedence; the text path is tried only when this check
            // fails.
            if (PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Dictionaries.BaseBinaryDataKind.CanTryGetBinaryDataImage(binaryDataKind))
            {
                try
                {
                    // The delegate is called inside the try, so read errors and image-decoding
                    // errors end in the same error message.
                    fileContentBinaryData = getFileContentBinaryDataDelegate();
                    image = PELSANIA.RALSAVEL.DMS.Common.Helpers.ImageHelper.CreateImageFromBinaryData(fileContentBinaryData);
                    successfulView = true;
                }
                catch (Exception ex)
                {
                    PELSANIA.RALSAVEL.DMS.Common.Helpers.Log.WriteError(ex);
                    string messageCaption = "Błąd pobrania zawartości dokumentu dla akcji podglądu";
                    string messageText = string.Format("Szczegóły:{0}{1}", Environment.NewLine, ex.Message);
                    viewsFactoryInstance.ShowMessage(restrictedContextInstance, messageText, messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else if (PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Dictionaries.BaseBinaryDataKind.CanTryGetFileContentEncodedString(binaryDataKind, ref formatXml))
            {
                // Declared outside the try and set to null so the catch can read it. Because it is
                // passed as an out argument, it holds whatever GetXmlBody wrote before throwing.
                string documentBodyNotFormatedXmlIfNeed = null;
                try
                {
                    // formatXml goes by ref, so GetXmlBody can turn formatting off. The
                    // unformatted body comes back through the out argument for use as a fallback.
                    documentBody = PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Dictionaries.BaseBinaryDataKind.GetXmlBody(binaryDataKind, ref formatXml, getFileContentBinaryDataDelegate, out documentBodyNotFormatedXmlIfNeed);
                    successfulView = true;
                }
                catch (Exception ex)
                {
                    PELSANIA.RALSAVEL.DMS.Common.Helpers.Log.WriteError(ex);
                    string messageCaption = "Błąd pobrania zawartości dokumentu dla akcji podglądu";
                    string messageText = null;
                    StringBuilder messageTextBuilder = new StringBuilder();
                    messageTextBuilder.AppendFormat("Szczegóły:{0}{1}", Environment.NewLine, ex.Message);
                    // The Yes/No question is offered only when XML formatting was requested and an
                    // unformatted body is available. Otherwise a plain error box is shown and
                    // successfulView stays false.
                    bool showQuestionMessageDialog = formatXml && (!string.IsNullOrEmpty(documentBodyNotFormatedXmlIfNeed));
                    if (showQuestionMessageDialog)
                    {
                        messageTextBuilder.AppendFormat("{0}{0}Czy pokazać zawartość dokumentu bez próby formatowania jako XML?", Environment.NewLine);
                    }

                    messageText = messageTextBuilder.ToString();
                    if (showQuestionMessageDialog)
                    {
                        // On Yes the raw body is shown with formatXml false, so the viewer does
                        // not try to format it again.
                        if (viewsFactoryInstance.ShowMessage(restrictedContextInstance, messageText, messageCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            formatXml = false;
                            documentBody = documentBodyNotFormatedXmlIfNeed;

                            successfulView = true;
                        }
                    }
                    else
                    {
                        viewsFactoryInstance.ShowMessage(restrictedContextInstance, messageText, messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            // The viewer result replaces successfulView, so content that was read but could not be
            // shown still counts as a failure.
            if (successfulView)
            {
                successfulView = ViewPrimitiveDocumentBody(viewsFactoryInstance, restrictedContextInstance, documentFileName, image, documentBody, formatXml, showDialog);
            }
            return successfulView;
        }

        /// <summary>
        /// Shows the image when one is given; otherwise shows documentBody when it is not empty.
        /// With neither, no form is created and the method returns false. Exceptions from creating
        /// or showing the form are logged, reported, and turned into false.
        /// </summary>
        public bool ViewPrimitiveDocumentBody(PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Common.IViewsFactory viewsFactoryInstance, PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO.RestrictedContext restrictedContextInstance, string documentFileName, Image image, string documentBody, bool formatXml, bool showDialog)
        {
            bool successfulView = false;
            try
            {
                Form childForm = null;
                string childFormTitle = "Podgląd zawartości dokumentu";
                // Passed to both viewer factories as false, so the viewer controls are not created
                // read-only.
                bool readOnlyControls = false;
                if (image != null)
                {
                    childForm = viewsFactoryInstance.CreateImageViewerForm(documentFileName, image, readOnlyControls);
                }
                else if (!string.IsNullOrEmpty(documentBody))
                {
                    childForm = viewsFactoryInstance.CreateMessageViewerForm(documentFileName, documentBody, formatXml, readOnlyControls);
                }

                if (childForm != null)
                {
                    // showDialog is forwarded so the container can show the child form modally or
                    // not.
                    viewsFactoryInstance.ShowMdiChildFormInContainerForm(restrictedContextInstance, childForm, childFormTitle, showDialog);

                    successfulView = true;
                }
            }
            catch (Exception ex)
            {
                PELSANIA.RALSAVEL.DMS.Common.Helpers.Log.WriteError(ex);
                string messageCaption = "Błąd wykonania akcji podglądu zawartości dokumentu";
                string messageText = string.Format("Szczegóły:{0}{1}", Environment.NewLine, ex.Message);
                viewsFactoryInstance.ShowMessage(restrictedContextInstance, messageText, messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return successfulView;
        }
    }
}
