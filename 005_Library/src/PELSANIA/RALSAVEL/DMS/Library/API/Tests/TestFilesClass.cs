/*
 * Exported test entry points that each hand a file's bytes to an unmanaged caller in a different
 * way: through a callback, a returned struct, a returned array with a ref count, or a caller-owned
 * buffer that is filled and zero-padded. Every file-picking call passes the same UseWindowsForms
 * flag, which is read once in the static constructor, to TestFilesClass_NET. A count of -1 means
 * no data (null), and 0 means an empty file. Database calls use
 * RestrictedContext.InstanceForThread. Some of them catch and log exceptions and return -1L or
 * null, while GetPrimitiveDocumentBinaryDataByDoCallbackToPassByteArray lets exceptions reach the
 * caller.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.ApplicationLaunching;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;
using PELSANIA.RALSAVEL.DMS.Presentation.Tests;
using PELSANIA.RALSAVEL.DMS.Presentation.Helpers;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.DataAccess;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Enumerators;

namespace PELSANIA.RALSAVEL.DMS.Library.API.Tests
{
    public static class TestFilesClass_DllExported
    {

        /// <summary>
        /// Fixed at type initialisation, so a later change to
        /// AdvancedOption.UseWindowsFormsFileDialogs is not seen by this class.
        /// </summary>
        private static readonly bool UseWindowsForms;
        static TestFilesClass_DllExported()
        {
            UseWindowsForms = AdvancedOption.UseWindowsFormsFileDialogs;
            Common.Helpers.AssemblyResolver.Init();
        }


        /// <summary>
        /// The callback gets whatever GetFileBytes returned, including null when no file was
        /// obtained.
        /// </summary>
        public static void GetFileBytesByDoCallbackToPassByteArray(CallbackToPassByteArray callbackToPassByteArray)
        {
            byte[] binaryData = TestFilesClass_NET.GetFileBytes(UseWindowsForms);
            TestFilesClass_DllExported_Helpers.DoCallbackToPassByteArray(callbackToPassByteArray, binaryData);
        }

        [return: MarshalAs(UnmanagedType.LPStr)]
        public static string SaveBytesToFile([MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)]byte[] binaryData, int binaryDataLength)
        {
            // binaryDataLength is read only by the marshaller, through SizeParamIndex = 1, to size
            // the incoming array. The body saves binaryData as given, with a fixed default file
            // name.
            return TestFilesClass_NET.SaveBytesToFile(UseWindowsForms, binaryData, "SaveBytesToFile.TestFile.dat");
        }

        public static DummyFileStruct GetFileStruct()
        {
            byte[] binaryData = TestFilesClass_NET.GetFileBytes(UseWindowsForms);
            // -1 distinguishes a null result from an empty file, whose count is 0.
            int count = binaryData != null ? binaryData.Length : -1;
            return new DummyFileStruct { Count = count, Bytes = binaryData };
        }

        [return: MarshalAs(UnmanagedType.LPArray, SizeConst = 512)]
        public static byte[] GetFileBytes([MarshalAs(UnmanagedType.I4)]ref int count)
        {            
            byte[] binaryData = TestFilesClass_NET.GetFileBytes(UseWindowsForms);
            // The ref count tells the caller the real length of the returned array, or -1 when it
            // is null.
            count = (binaryData != null) ? binaryData.Length : -1;
            return binaryData;
        }

        public static void GetFileBytesByRef(ref DummyFileStruct dummyFileStruct)
        {
            byte[] binaryData = TestFilesClass_NET.GetFileBytes(UseWindowsForms);
            int count = (binaryData != null) ? binaryData.Length : -1;

            // The caller's array must be non-null, and its length is the capacity that gets
            // filled.
            int dummyFileStructByteLen = dummyFileStruct.Bytes.Length;
            // Copy length is clamped. With count 1000 and capacity 512, 512 bytes are copied. With
            // count 300, 300 are copied and the other 212 are zeroed. With count -1, nothing is
            // copied and all 512 are zeroed.
            int len = (count < dummyFileStructByteLen) ? ((count >= 0) ? count : 0) : dummyFileStructByteLen;

            for (int i = 0; i < len; i++)
            {
                dummyFileStruct.Bytes[i] = binaryData[i];
            }

            // Zeroing the tail leaves no bytes from an earlier call after the copied data.
            for (int i = len; i < dummyFileStructByteLen; i++)
            {
                dummyFileStruct.Bytes[i] = 0;
            }
            
            // Count holds the full file length even when the copy was truncated, so Count greater
            // than the buffer length signals truncation.
            dummyFileStruct.Count = count;
        }

        public static int GetFileBytes2([MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)]byte[] buffer, int bufferSize)
        {
            // The size argument must equal the marshalled array length, otherwise
            // ArgumentException is thrown before any file is picked.
            if (bufferSize != buffer.Length) throw new ArgumentException("Unexpected bufferSize value.");

            byte[] binaryData = TestFilesClass_NET.GetFileBytes(UseWindowsForms);
            int count = (binaryData != null) ? binaryData.Length : -1;

            int len = (count < bufferSize) ? ((count >= 0) ? count : 0) : bufferSize;

            for (int i = 0; i < len; i++)
            {
                buffer[i] = binaryData[i];
            }

            for (int i = len; i < bufferSize; i++)
            {
                buffer[i] = 0;
            }

            // Returns the full file length (or -1), not the number of bytes copied, by the same
            // rule as GetFileBytesByRef.
            return count;
        }

        /// <summary>
        /// Same copy, zero-pad and return rule as GetFileBytes2, with the buffer passed by ref.
        /// </summary>
        public static int GetFileBytes3([MarshalAs(UnmanagedType.U1)]ref byte[] buffer, int bufferSize)
        {
            if (bufferSize != buffer.Length) throw new ArgumentException("Unexpected bufferSize value.");

            byte[] binaryData = TestFilesClass_NET.GetFileBytes(UseWindowsForms);
            int count = (binaryData != null) ? binaryData.Length : -1;

            int len = (count < bufferSize) ? ((count >= 0) ? count : 0) : bufferSize;

            for (int i = 0; i < len; i++)
            {
                buffer[i] = binaryData[i];
            }

            for (int i = len; i < bufferSize; i++)
            {
                buffer[i] = 0;
            }

            return count;
        }

        public static void GetPrimitiveDocumentBinaryDataByDoCallbackToPassByteArrayAndText(
            CallbackToPassByteArrayAndText callbackToPassByteArrayAndText,
            [MarshalAs(UnmanagedType.I8)]long primitiveDocumentID)
        {
            // Any exception is logged and swallowed; in that case the callback is never invoked.
            try
            {
                string fileName = null;
                // The file name read from the database travels with the bytes to the callback.
                byte[] binaryData = PrimitiveDocumentDbHelper.GetPrimitiveDocumentBinaryData(restrictedContextInstance: RestrictedContext.InstanceForThread, primitiveDocumentID: primitiveDocumentID, fileName: out fileName);

                LogEx.Instance.LogDebug("DEBUGGING.*_DllExported - TestFilesClass_DllExported - GetPrimitiveDocumentBinaryDataByDoCallbackToPassByteArrayAndText - primitiveDocumentID: {0}; binaryData.Length(or null): {1}", primitiveDocumentID, (binaryData == null) ? "null" : binaryData.Length.ToString());
                TestFilesClass_DllExported_Helpers.DoCallbackToPassByteArrayAndText(callbackToPassByteArrayAndText, binaryData, fileName);
            }
            catch (Exception exception)
            {
                LogEx.Instance.LogError(exception, "DEBUGGING.*_DllExported - TestFilesClass_DllExported - GetPrimitiveDocumentBinaryDataByDoCallbackToPassByteArrayAndText - exception");
            }
        }

        public static void GetPrimitiveDocumentBinaryDataByDoCallbackToPassByteArray(
            CallbackToPassByteArray callbackToPassByteArray,
            [MarshalAs(UnmanagedType.I8)]long primitiveDocumentID)
        {
            string fileName = null;
            // There is no try/catch here, unlike the byte-and-text variant, so a database failure
            // propagates to the caller.
            byte[] binaryData = PrimitiveDocumentDbHelper.GetPrimitiveDocumentBinaryData(restrictedContextInstance: RestrictedContext.InstanceForThread, primitiveDocumentID: primitiveDocumentID, fileName: out fileName);

            LogEx.Instance.LogDebug("DEBUGGING.*_DllExported - TestFilesClass_DllExported - GetPrimitiveDocumentBinaryDataByDoCallbackToPassByteArray - primitiveDocumentID: {0}; binaryData.Length(or null): {1}", primitiveDocumentID, (binaryData == null) ? "null" : binaryData.Length.ToString());
            TestFilesClass_DllExported_Helpers.DoCallbackToPassByteArray(callbackToPassByteArray, binaryData);
        }

        [return: MarshalAs(UnmanagedType.I8)]
        public static long SaveFileToDb()
        {
            try
            {
                // The kind is fixed to Others, and askForKind: false keeps the callee from
                // prompting for it. The value is passed by ref, but whatever comes back is
                // discarded.
                EnumPrimitiveDocumentKind primitiveDocumentKind = BusinessLogic.Primitives.Enumerators.EnumPrimitiveDocumentKind.Others;
                return TestFilesClass_NET.SaveFileToDbEx(RestrictedContext.InstanceForThread, UseWindowsForms, ref primitiveDocumentKind, askForKind: false);
            }
            catch (Exception exception)
            {
                LogEx.Instance.LogError(exception, "DEBUGGING.*_DllExported - TestFilesClass_DllExported - SaveFileToDb - exception");
                // -1L is the failure value seen by the unmanaged caller.
                return -1L;
            }
        }

        [return: MarshalAs(UnmanagedType.LPStr)]
        public static string GetFileFromDb([MarshalAs(UnmanagedType.I8)]long primitiveDocumentID)
        {
            try
            {
                LogEx.Instance.LogDebug("DEBUGGING.*_DllExported - TestFilesClass_DllExported - GetFileFromDb - primitiveDocumentID: {0}", primitiveDocumentID);
                return TestFilesClass_NET.GetFileFromDb(RestrictedContext.InstanceForThread, UseWindowsForms, primitiveDocumentID);
            }
            catch (Exception exception)
            {
                LogEx.Instance.LogError(exception, "DEBUGGING.*_DllExported - TestFilesClass_DllExported - GetFileFromDb - exception");
                // A null string reports failure to the unmanaged caller.
                return null;
            }
        }

    }
}
