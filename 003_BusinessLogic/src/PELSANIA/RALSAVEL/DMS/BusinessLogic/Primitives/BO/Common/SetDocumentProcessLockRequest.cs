/*
 * Request to set or clear a document's process lock, carrying a lock duration in milliseconds and
 * a GUID in its shortest string format.
 */
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using System;


namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common
{
    public class SetDocumentProcessLockRequest
    {
        public bool ProcessLock { get; set; }
        public int ProcessLockDurationMiliseconds { get; set; }
        public String ProcessLockGuidInShortestFormat { get; set; }

        /// <summary>
        /// Fixes the duration at 60000 ms, one minute, and generates a fresh GUID string on every
        /// call, so two requests never share one.
        /// </summary>
        public static SetDocumentProcessLockRequest Create(bool processLock)
        {
            return new SetDocumentProcessLockRequest { ProcessLock = processLock, ProcessLockDurationMiliseconds = 60000, ProcessLockGuidInShortestFormat = Strings.GetNewGuidInShortestFormat() };
        }

    }
}
