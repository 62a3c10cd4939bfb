using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.API
{
    public class StringMarshalerUtf8 : ICustomMarshaler
    {
        static StringMarshalerUtf8 marshaler; // It's static so we can return the instance from GetInstance without memory leaking.
        public object MarshalNativeToManaged(IntPtr pNativeData)
        {



            string xyz = Marshal.PtrToStringAnsi(pNativeData);

            return xyz;

        }
        /// <summary>
        /// Non-string values reach native code as a null pointer.
        /// </summary>
        public IntPtr MarshalManagedToNative(object ManagedObj)
        { if (!(ManagedObj is String)) return IntPtr.Zero; return NativeUtf8FromString((String)ManagedObj); }

        public void CleanUpNativeData(IntPtr pNativeData)
        { Marshal.FreeCoTaskMem(pNativeData); pNativeData = IntPtr.Zero; }
        public void CleanUpManagedData(Object ManagedObj) { } // We didn't new (allocate) any managed object; .NET will deallocate it for us.
        public int GetNativeDataSize() { return -1; } // Should return -1.

        // It says here that we must use ICustomMarshaler and a static method.
        // Instead of returning a new marshaler every time, we return the same one.
        public static ICustomMarshaler GetInstance(string cookie)
        {
            // The cookie is ignored, so every use shares this one instance.
            if (marshaler == null) marshaler = new StringMarshalerUtf8();
            return marshaler;
        }


        private IntPtr NativeUtf8FromString(string managedString)
        {
            // Every outgoing string gets an XML declaration and a newline in front, so native code
            // always receives a UTF-8 XML document header before the caller's text.
            managedString = "<?xml version='1.0' encoding='utf-8'?>" + Environment.NewLine + managedString;
            int len = Encoding.UTF8.GetByteCount(managedString); // Get the number of bytes that we need to represent this string.
            // A new array starts zeroed, so the extra last byte stays 0 and serves as the NUL
            // terminator.
            byte[] buffer = new byte[len + 1]; // Actually create the buffer with an extra character for NUL.
            Encoding.UTF8.GetBytes(managedString, 0, managedString.Length, buffer, 0); // Encode the string.

            // Allocated with AllocCoTaskMem because CleanUpNativeData releases it with
            // FreeCoTaskMem; the two must stay paired.
            IntPtr nativeUtf8 = Marshal.AllocCoTaskMem(buffer.Length); // Allocate some unmanaged memory for it.

            Marshal.Copy(buffer, 0, nativeUtf8, buffer.Length); // Actually copy the encoded string into there.

            return nativeUtf8; // Return a pointer to the unmanaged memory.
        }


        private string StringFromNativeUtf8(IntPtr nativeUtf8)
        {
            // The pointer must be non-null and NUL-terminated, or this loop reads past the string.
            int len = 0; // Get the actual length of the string. i.e. read bytes until we reach NUL.
            while (Marshal.ReadByte(nativeUtf8, len) != 0) ++len;
            byte[] buffer = new byte[len]; // Build a byte array out of it.
            Marshal.Copy(nativeUtf8, buffer, 0, buffer.Length);
            return Encoding.UTF8.GetString(buffer); // Decode it.
        }


    }
}
