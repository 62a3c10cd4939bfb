/*
 * Hands a managed byte array to a callback as a raw address plus a length, optionally with a
 * string. The private GetPinnedBinaryDataAddress pins the array with a GCHandle so the garbage
 * collector cannot move it while the address is in use. The DoCallback methods pin, invoke the
 * callback, then free the handle in a finally block, so the address stays valid only for the
 * duration of the callback.
 */
using System;






using System.Runtime.InteropServices;

using System.Windows.Forms;



namespace PELSANIA.RALSAVEL.DMS.Presentation.Tests

{
    public delegate void CallbackToPassByteArray(

        System.IntPtr binaryDataAddress,

        int binaryDataLength);



    /// <summary>
    /// When this delegate is marshalled to native code, text crosses as a null-terminated
    /// single-byte (LPStr) string.
    /// </summary>
    public delegate void CallbackToPassByteArrayAndText(

        System.IntPtr binaryDataAddress,

        int binaryDataLength,

        [MarshalAs(UnmanagedType.LPStr)]

        string text);



    public static class TestFilesClass_DllExported_Helpers

    {

        #region const 

        /// <summary>
        /// Length reported for a null array, alongside an IntPtr.Zero address.
        /// </summary>
        public const int NullBinaryDataLength = 0;

        #endregion



        #region GetPinnedBinaryDataAddress / DoCallbackToPassByteArray (DWant - Do What I Want - Zrób Co Chcę!)

        public static IntPtr GetPinnedBinaryDataAddress(byte[] binaryData, out int binaryDataLength)

        {

            GCHandle gcHandle;

            return GetPinnedBinaryDataAddress(binaryData, out binaryDataLength, out gcHandle);

        }

        /// <summary>
        /// For a null array, returns IntPtr.Zero and length 0 with an unallocated default handle.
        /// Otherwise it pins the array and returns the address of its first element and its Length,
        /// e.g. 3 for a 3-byte array.
        /// </summary>
        private static IntPtr GetPinnedBinaryDataAddress(byte[] binaryData, out int binaryDataLength, out GCHandle gcHandle)

        {

            IntPtr binaryDataAddress = IntPtr.Zero;

            binaryDataLength = NullBinaryDataLength;

            gcHandle = default(GCHandle);

            if (binaryData != null)

            {

                gcHandle = GCHandle.Alloc(binaryData, GCHandleType.Pinned); // GCHandleType.Pinned - alokuj w pamięci i zarezerwuj, żeby pamięci zwalniany (GC) nie usunął pamięci zalokowanej w pamięci        			

                binaryDataAddress = gcHandle.AddrOfPinnedObject();

                binaryDataLength = binaryData.Length;

            }

            return binaryDataAddress;

        }

        public static void DoCallbackToPassByteArray(CallbackToPassByteArray callbackToPassByteArray, byte[] binaryData)

        {

            // A null callback does nothing, and the array is not pinned.
            if (callbackToPassByteArray != null)

            {

                int nativeArrayLength;

                GCHandle gcHandle;

                IntPtr nativeArrayAddress = GetPinnedBinaryDataAddress(binaryData, out nativeArrayLength, out gcHandle);

                try

                {

                    callbackToPassByteArray(nativeArrayAddress, nativeArrayLength);

                }

                finally

                {

                    // The IsAllocated check covers the null-array case, where no handle was
                    // created; freeing after the callback returns lets the GC move or collect the
                    // array again.
                    if (gcHandle.IsAllocated)

                    {

                        gcHandle.Free();

                    }

                }

            }

        }

        public static void DoCallbackToPassByteArrayAndText(CallbackToPassByteArrayAndText callbackToPassByteArrayAndText, byte[] binaryData, string text)

        {

            if (callbackToPassByteArrayAndText != null)

            {

                int binaryDataLength;

                GCHandle gcHandle;

                IntPtr binaryDataAddress = GetPinnedBinaryDataAddress(binaryData, out binaryDataLength, out gcHandle);

                try

                {

                    callbackToPassByteArrayAndText(binaryDataAddress, binaryDataLength, text);

                }

                finally

                {

                    if (gcHandle.IsAllocated)

                    {

                        gcHandle.Free();

                    }

                }

            }

        }

        #endregion

    }

}
