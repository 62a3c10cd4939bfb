/*
 * Defines bit-flag kinds of scheduler task handlers and the interface that exposes a handler's
 * kind next to its task, progress and synchronizer contracts. Each value is a power of two, so
 * kinds combine with bitwise OR; AllEDeclarationsTasks is 1|2|4|8 = 15.
 */
using System;

using PELSANIA.RALSAVEL.DMS.Common.Helpers;

using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Common.Scheduler
{
    [Flags]
    public enum EnumSchedulerTaskHandlerKinds
    {
        None = 0,
        RefreshFoldersContentTask = 1,
        ImportDocumentsTask = 2,
        ValidationTask = 4,
        GateSendReceiveTask = 8,
        AllEDeclarationsTasks = (
            RefreshFoldersContentTask
            | ImportDocumentsTask
            | ValidationTask
            | GateSendReceiveTask
            ),

        RefreshPrimitiveDocumentKindsContentTask = 16,
        /// <summary>
        /// Shifting 16 left by one gives 32, the next free bit.
        /// </summary>
        RefreshEmailContentTask = RefreshPrimitiveDocumentKindsContentTask << 1,
        AllPrimitivesTasks = RefreshPrimitiveDocumentKindsContentTask
    }

    public interface ISchedulerTaskHandler
        : ITaskHandler
        , IProgressProvider
        , IHasTaskSynchronizer
    {
        EnumSchedulerTaskHandlerKinds SchedulerTaskHandlerKind { get; }
    }
}
