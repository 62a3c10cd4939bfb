using System;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Configuration;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Configuration
{
    /// <summary>
    /// Each task kind is a separate bit so kinds combine freely; All is the union of the four, 15.
    /// </summary>
    [Flags()]
    public enum EnumSchedulerTaskHandlerKinds
    {
        None = 0,

        RefreshFoldersContentTask = 1,

        ImportDocumentsTask = 2,

        ValidationTask = 4,

        GateSendReceiveTask = 8,

        All = RefreshFoldersContentTask | ImportDocumentsTask | ValidationTask | GateSendReceiveTask
    }
}
