/*
 * Builds the list of scheduler task handlers to run for one folders holder, based on which task
 * kinds are switched on in the default EDeclarations user settings. Each kind is a bit flag tested
 * against the settings value. Document import is added only for a file-access holder and folder
 * refresh only for a data-access holder. Validation and gateway send/receive are added for any
 * holder. Handlers are appended in a fixed order, so the caller runs import, refresh, validation,
 * then send/receive.
 */
using System;
using System.Collections.Generic;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Common.Scheduler;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.DataAccess.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.FileAccess.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Configuration;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Scheduler
{
  public class EDeclarationsSchedulerTaskHandlersFactory
  {
    public static List<ITaskHandler> GetTasksFifo(BaseEDeclarationDocumentFoldersHolder foldersHolder)
    {
      if(foldersHolder == null)
      {
        throw new ArgumentNullException("Argument foldersHolder jest wymagany.");
      }

      // The settings are read once into a local, so every flag test below sees the same value even
      // if the settings change meanwhile.
      EnumSchedulerTaskHandlerKinds schedulerTasksTmp = EDeclarationsUserSettings.DefaultInstance.SchedulerTasks;
      List<ITaskHandler> result = new List<ITaskHandler>(3);

      // Example: settings ImportDocumentsTask | ValidationTask with a file-access holder gives
      // [import, validation]; the same settings with a data-access holder give only [validation].
      if(foldersHolder is FileAccessEDeclarationDocumentFoldersHolder && (schedulerTasksTmp & EnumSchedulerTaskHandlerKinds.ImportDocumentsTask) == EnumSchedulerTaskHandlerKinds.ImportDocumentsTask)
      {
        result.Add(FileAccessImportDocumentsTaskHandler.GetNewInstance(foldersHolder));
      }
      if(foldersHolder is DataAccessEDeclarationDocumentFoldersHolder && (schedulerTasksTmp & EnumSchedulerTaskHandlerKinds.RefreshFoldersContentTask) == EnumSchedulerTaskHandlerKinds.RefreshFoldersContentTask)
      {
        result.Add(RefreshFoldersContentTaskHandler.GetNewInstance(foldersHolder, foldersHolder.GetFoldersListForEnsureRefreshAllFoldersContent(), true));
      }
      if((schedulerTasksTmp & EnumSchedulerTaskHandlerKinds.ValidationTask) == EnumSchedulerTaskHandlerKinds.ValidationTask)
      {
        result.Add(ValidationTaskHandler.GetNewInstance(foldersHolder, false, false));
      }
      if((schedulerTasksTmp & EnumSchedulerTaskHandlerKinds.GateSendReceiveTask) == EnumSchedulerTaskHandlerKinds.GateSendReceiveTask)
      {
        result.Add(GateSendReceiveTaskHandler.GetNewInstance(foldersHolder));
      }

      // No matching flags yields an empty list, never null.
      return result;
    }
  }
}
