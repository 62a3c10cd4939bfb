/*
 * Declares delegate types whose signatures match three calls: sending a document, receiving a UPO
 * response, and obtaining an XML validator.
 */
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.ClientWS;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlValidation;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common
{
    #region Define delegates
    public delegate SendDocumentResult SendDocumentAsyncCaller(SendDocumentRequest request);
    public delegate ReceiveUpoResponseResult ReceiveUpoResponseAsyncCaller(ReceiveUpoResponseRequest request);
    public delegate IXmlValidator ValidateDocumentAsyncCaller();
    #endregion Define delegates
}
