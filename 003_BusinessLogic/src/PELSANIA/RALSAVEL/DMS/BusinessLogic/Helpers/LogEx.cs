/*
 * Bit flags that choose where a log entry is sent; each named combination is a bitwise union of
 * the single targets.
 */
using System;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Helpers
{
    [Flags]
    public enum LogExOutputType
    {
        None = 0,
        File = 1,
        Console = 2,
        ShowMessage = 4,
        FileAndShowMessage = File | ShowMessage,
        All = File | Console | ShowMessage,
    }
}
