using System;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Enumerators;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common
{
    [Serializable]

    public class BinaryDataHolder
    {
        public byte[] BinaryData { get; set; }

        public string BinaryDataHash { get; set; }

        public EnumBinaryDataStoringMethod? BinaryDataStoringMethodID { get; set; }

        /// <summary>
        /// Call right before saving so the hash and storing method match the current BinaryData.
        /// With no data, both are cleared to null so a hash of earlier bytes cannot remain.
        /// Otherwise the hash is recomputed from the bytes on every call.
        /// </summary>
        public void EnsureBinaryDataPropertiesBeforeSave(EnumBinaryDataStoringMethod binaryDataStoringMethodID)
        {
            if (BinaryData == null)
            {
                BinaryDataHash = null;
                BinaryDataStoringMethodID = null;
            }
            else
            {
                BinaryDataHash = global::PELSANIA.RALSAVEL.DMS.Common.Helpers.Strings.GetHash(BinaryData);
                switch (binaryDataStoringMethodID)
                {
                    case EnumBinaryDataStoringMethod.UnchangedData:
                        BinaryDataStoringMethodID = binaryDataStoringMethodID;
                        break;
                    default:
                        throw new NotImplementedException("TODO: Implement binaryDataStoringMethodID != EnumBinaryDataStoringMethod.UnchangedData cases (set BinaryData with zipped bytes and BinaryDataStoringMethodID to ZippedData).");
                }
            }
        }
    }

    public class SetDocumentProcessLockRequest
    {
        public bool ProcessLock { get; set; }

        public int ProcessLockDurationMiliseconds { get; set; }

        public string ProcessLockGuidInShortestFormat { get; set; }

        /// <summary>
        /// Each request gets a lock duration of 60000 ms (one minute) and a new identifier from
        /// GetNewGuidInShortestFormat.
        /// </summary>
        public static SetDocumentProcessLockRequest Create(bool processLock)
        {
            return new SetDocumentProcessLockRequest()
                {
                    ProcessLock = processLock,
                    ProcessLockDurationMiliseconds = 60000,
                    ProcessLockGuidInShortestFormat = global::PELSANIA.RALSAVEL.DMS.Common.Helpers.Strings.GetNewGuidInShortestFormat()
                };
        }
    }
}
