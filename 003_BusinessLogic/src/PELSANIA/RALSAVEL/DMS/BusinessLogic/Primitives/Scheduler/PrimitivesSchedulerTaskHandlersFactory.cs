/*
 * Builds the ordered list of scheduler tasks for a primitive filter from the task kinds enabled in
 * the user settings. The only handler it can add is the refresh of primitive document kinds'
 * content. That handler is added only for a DataAccessPrimitiveFilter whose matching flag is
 * enabled; in every other case an empty list is returned.
 */
using System;
using System.Collections.Generic;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.DataAccess.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Configuration;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Common.Scheduler;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Scheduler
{
    public class PrimitivesSchedulerTaskHandlersFactory
    {
        public static List<ITaskHandler> GetTasksFifo(BasePrimitiveFilter primitiveFilter)
        {
            // A null filter throws before the settings are read.
            if (primitiveFilter == null) throw new ArgumentNullException("Argument primitiveFilter jest wymagany.");

            EnumSchedulerTaskHandlerKinds enabledTaskHandlerKinds = PrimitivesUserSettings.DefaultInstance.SchedulerTasks;

            List<ITaskHandler> resultListOfTaskHandlers = new List<ITaskHandler>(3);

            // A bitwise test of the flag. For example, if the enabled kinds include
            // RefreshPrimitiveDocumentKindsContentTask, the masked value equals that flag and the
            // handler is added, covering all kinds the filter returns.
            if (primitiveFilter is DataAccessPrimitiveFilter && (enabledTaskHandlerKinds & EnumSchedulerTaskHandlerKinds.RefreshPrimitiveDocumentKindsContentTask) == EnumSchedulerTaskHandlerKinds.RefreshPrimitiveDocumentKindsContentTask)
            {
                resultListOfTaskHandlers.Add((RefreshPrimitiveDocumentKindsContentTaskHandler)RefreshPrimitiveDocumentKindsContentTaskHandler.GetNewInstance(primitiveFilter, primitiveFilter.GetKindsListForEnsureRefreshAllKindsContent(), true));
            }
            
            return resultListOfTaskHandlers;
        }
    }
}
