/*
 * Opens a path through the shell with Process.Start and returns true on success. On failure the
 * exception is logged and then rethrown when no status callback is given; otherwise it is reported
 * through the callback and false is returned.
 */
using System;
using System.Diagnostics;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;

namespace PELSANIA.RALSAVEL.DMS.Common.Helpers
{
    public static class SystemHelper
    {
        public static bool ProcessStart(RestrictedContext restrictedContextInstance, string filePath, SetStatusMessageDelegateEx setStatusMessage)
        {
            try
            {
                Process.Start(filePath);
                return true;
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                if (setStatusMessage == null)
                {
                    throw;
                }
                // Placeholders: {0} is a line break, {1} the exception message and {2} the file
                // path.
                setStatusMessage(restrictedContextInstance, StatusMessageType.Error, "Błąd podczas próby otwarcia pliku \"{2}\". {0}{0}Komunikat wyjątku:{0}{0}{1}", Environment.NewLine, ex.Message, filePath);
            }
            return false;
        }
    }
}
