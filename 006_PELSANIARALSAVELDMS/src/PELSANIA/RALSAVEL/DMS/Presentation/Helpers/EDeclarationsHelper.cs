/*
 * Gives the presentation layer one entry point for loading an e-declaration document by its
 * numeric ID and showing its last UPO report. Each lookup builds a fresh folders holder from the
 * current thread's restricted context and the shared views factory, then creates the document as a
 * child of that holder.
 */
using System.Windows.Forms;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.DataAccess;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.DataAccess.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Common;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Common;
using PELSANIA.RALSAVEL.DMS.Presentation.Reports;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Helpers
{
    public class EDeclarationsHelper
    {
        #region Singleton
        /// <summary>
        /// Singleton (private constructor, private static readonly instance, static property with lazy instantiation).
        /// </summary>
        public static EDeclarationsHelper Instance
        {
            get
            {
                // Reading the nested class's field creates the instance on first access; because
                // this is a static member, the static constructor below has already run by then.
                return EDeclarationsHelperSingletonChild.ParentSingletonInstance;
            }
        }

        private class EDeclarationsHelperSingletonChild
        {
            private EDeclarationsHelperSingletonChild()
            {
            }
            internal static readonly EDeclarationsHelper ParentSingletonInstance = new EDeclarationsHelper();
        }

        private EDeclarationsHelper()
        {
        }
        #endregion Singleton

        /// <summary>
        /// Calling Init forces AssemblyResolver's static constructor, so its resolve handler is
        /// attached before the singleton is created or any document is loaded.
        /// </summary>
        static EDeclarationsHelper()
        {
            AssemblyResolver.Init();
        }

        private BaseEDeclarationDocumentFoldersHolder GetFoldersHolderNewInstanceWithRootFoldersList(RestrictedContext restrictedContextInstance, IViewsFactory viewsFactoryInstance)
        {
            return BaseEDeclarationDocumentFoldersHolder.GetNewInstance(MainState.GetNewInstance(restrictedContextInstance, viewsFactoryInstance), true);
        }

        public BaseEDeclarationDocumentFoldersHolder GetFoldersHolderNewInstanceWithRootFoldersList()
        {
            return GetFoldersHolderNewInstanceWithRootFoldersList(RestrictedContext.InstanceForThread, ViewsFactory.Instance);
        }

        private DataAccessEDeclarationDocument GetEDeclarationDocument(long primitiveDocumentID, RestrictedContext restrictedContextInstance, IViewsFactory viewsFactoryInstance)
        {
            DataAccessEDeclarationDocument eDeclarationDocumentInstance = null;
            // A new holder is built on every call; if it is not the data-access kind the cast
            // yields null and the method returns null.
            DataAccessEDeclarationDocumentFoldersHolder foldersHolderInstance = GetFoldersHolderNewInstanceWithRootFoldersList(restrictedContextInstance, viewsFactoryInstance) as DataAccessEDeclarationDocumentFoldersHolder;
            if (foldersHolderInstance != null)
            {
                eDeclarationDocumentInstance = DataAccessEDeclarationDocument.CreateDocumentMarkedAsChild(foldersHolderInstance, primitiveDocumentID);
            }
            return eDeclarationDocumentInstance;            
        }

        public DataAccessEDeclarationDocument GetEDeclarationDocument(long primitiveDocumentID)
        {
            return GetEDeclarationDocument(primitiveDocumentID, RestrictedContext.InstanceForThread, ViewsFactory.Instance);
        }

        public bool ShowLastUpoReport(long primitiveDocumentID)
        {
            DataAccessEDeclarationDocument eDeclarationDocumentInstance = GetEDeclarationDocument(primitiveDocumentID);
            // The document may be null here when no data-access holder was available; it is passed
            // on as is.
            return Reports.UpoReport.ShowReport(eDeclarationDocumentInstance, true, true, true);
        }
    }
}
