using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;

namespace PELSANIA.RALSAVEL.DMS.Common.Tests
{
    /// <summary>
    /// Klasa EOI służąca do testów
    /// </summary>
    public static class TestClass_NET
    {
        /// <summary>
        /// These static fields are shared by every caller in the process, so the last setter wins.
        /// </summary>
        private static string _staticText = null;
        private static long _staticInt64 = 0;

        /// <summary>
        /// Metoda statyczna używana do przekazywania wartości tekstowych.
        /// </summary>
        public static bool SetStaticText(string argument)
        {
            _staticText = argument;
            // This always returns true, so the result carries no status.
            return true;
        }

        /// <summary>
        /// Metoda statyczna używana do zwracania wartości tekstowych.
        /// </summary>
        public static string GetStaticText()
        {
            // This returns null until SetStaticText has been called.
            return _staticText;
        }

        /// <summary>
        /// Metoda statyczna używana do przekazywania wartości liczbowych (64-bit).
        /// </summary>
        public static bool SetStaticInt64(long argument)
        {
            _staticInt64 = argument;
            return true;
        }

        /// <summary>
        /// Metoda statyczna używana do zwracania wartości liczbowych (64-bit).
        /// </summary>
        public static long GetStaticInt64()
        {
            // This returns 0 until SetStaticInt64 has been called.
            return _staticInt64;
        }
    }
}
