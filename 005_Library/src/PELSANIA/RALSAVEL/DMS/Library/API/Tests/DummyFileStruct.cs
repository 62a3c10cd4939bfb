/*
 * Sequential-layout struct that marshals as an int followed by an inline array of exactly 512
 * bytes.
 */
using System.Runtime.InteropServices;

namespace PELSANIA.RALSAVEL.DMS.Library.API.Tests
{
    [StructLayout(LayoutKind.Sequential)]
    public struct DummyFileStruct
    {
        public int Count;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public byte[] Bytes;
    }
}
