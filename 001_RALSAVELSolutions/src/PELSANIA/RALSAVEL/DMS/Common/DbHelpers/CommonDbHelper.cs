/*
 * Static helpers that turn values read from a database into plain values. They map DBNull and null
 * to null, and the generic DbNullToNull delegates to the object overload.
 */
using System;

namespace PELSANIA.RALSAVEL.DMS.Common.DbHelpers
{
    public static class CommonDbHelper
    {
        public static object DbNullToNull(object input)
        {
            if (System.DBNull.Value.Equals(input)) return null;
            return input;
        }
        public static T DbNullToNull<T>(T input) where T : class
        {
            return (T)DbNullToNull((object)input);
        }

        public static Int16 GetInt16(object input)
        {
            // Unboxes directly, so the input must be a boxed Int16; null or DBNull throws.
            return (Int16)input;
        }

        public static Int16? GetNullableInt16(object input)
        {
            return ((input != null) && !(input is System.DBNull)) ? (Int16?)input : null;
        }

        public static byte[] GetBytes(object input)
        {
            return ((input != null) && !(input is System.DBNull)) ? (byte[])input : null;
        }

        public static string GetString(object input)
        {
            // Trailing whitespace is trimmed, so padding from fixed-width columns is dropped.
            return ((input != null) && !(input is System.DBNull)) ? ((string)input).TrimEnd() : null;
        }
    }
}
