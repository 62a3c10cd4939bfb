/*
 * Stateless text helpers. They cover joining and splitting, a replace that takes a comparison
 * mode, and prefix checks. They also turn strings into typed values with fallbacks and format
 * values in the invariant culture. The rest detect text encodings, convert between strings, bytes
 * and streams, and compute SHA-256 hex hashes. Each non-nullable Get* parser delegates to its
 * nullable twin with a null default and substitutes its own default afterwards. GetEncodedString,
 * DetectEncoding and GetBomEncoding form one chain: a byte order mark decides first, then an XML
 * declaration, then the caller's default.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace PELSANIA.RALSAVEL.DMS.Common.Helpers
{
    public static class Strings
    {
        private static readonly CultureInfo invariant = CultureInfo.InvariantCulture;
        /// <summary>
        /// Captures in group 1 the encoding name from an XML declaration at the very start of the
        /// text, after optional whitespace, quoted with either ' or ".
        /// </summary>
        private static readonly Regex xmlDeclarationEncodingRegex = new Regex("^\\s*<\\?xml[^>]*?encoding\\s*=\\s*[\"']([^\"']+)[\"']");

        #region Text

        public static string Join<T>(string separator, IEnumerable<T> values)
        {
            // Null items, and items whose ToString gives null or empty, are dropped so no doubled
            // separators appear: Join(",", {1, null, "", 2}) gives "1,2".
            return string.Join(separator, values.Select(value => value == null ? null : value.ToString()).Where(value => !string.IsNullOrEmpty(value)));
        }

        public static string[] SplitSimpleFileNames(string text)
        {
            // Splits on spaces, tabs and line breaks, dropping empty pieces; null input yields an
            // empty array.
            return (text ?? string.Empty).Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public static string[] SplitSimpleWords(string text)
        {
            // Same as SplitSimpleFileNames but also splits on '.', so "a.b c" gives "a", "b", "c".
            return (text ?? string.Empty).Split(new[] { ' ', '\t', '\r', '\n', '.' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public static string Replace(string text, string oldValue, string newValue, StringComparison comparison)
        {
            // An empty oldValue must return early, because IndexOf of an empty string matches at
            // every start and the loop would never end.
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(oldValue))
            {
                return text;
            }
            var result = new StringBuilder();
            int start = 0, index;
            // Scanning resumes after each match, so replaced text is not searched again: replacing
            // "aa" with "b" in "aaaa" gives "bb".
            while ((index = text.IndexOf(oldValue, start, comparison)) >= 0)
            {
                result.Append(text, start, index - start).Append(newValue);
                start = index + oldValue.Length;
            }
            // Appends whatever follows the last match, or the whole text if nothing matched.
            return result.Append(text, start, text.Length - start).ToString();
        }

        public static bool IsTextStartedWithPrefix(string text, string prefix)
        {
            // Comparison ignores case under the invariant culture; a null or empty prefix never
            // counts as a match.
            return text != null && !string.IsNullOrEmpty(prefix) && text.StartsWith(prefix, StringComparison.InvariantCultureIgnoreCase);
        }

        public static bool EnsureRemovePrefix(ref string text, string prefix)
        {
            // Text is changed only on a match: "PLabc" with prefix "pl" becomes "abc" and true is
            // returned.
            bool result = IsTextStartedWithPrefix(text, prefix);
            if (result)
            {
                text = text.Substring(prefix.Length);
            }
            return result;
        }

        public static string NullToEmptyOrTrim(string text)
        {
            return text == null ? string.Empty : text.Trim();
        }

        public static string WhiteSpaceToNullOrTrim(this string text)
        {
            return string.IsNullOrWhiteSpace(text) ? null : text.Trim();
        }

        public static string RemoveInvisibleCharacters(string text)
        {
            // Tab, CR and LF are kept. Every other control character and every Unicode Format
            // character, such as zero-width joiners, is removed.
            return text == null ? null : new string(text.Where(c => c == '\t' || c == '\r' || c == '\n' || !(char.IsControl(c) || CharUnicodeInfo.GetUnicodeCategory(c) == UnicodeCategory.Format)).ToArray());
        }

        public static string TrimEndOfErrorMessage(string message)
        {
            // Strips trailing whitespace and periods: "Failed.\r\n" becomes "Failed".
            return message == null ? null : message.TrimEnd(' ', '\t', '\r', '\n', '.');
        }

        public static string GetSafeConnectionStringValue(string value)
        {
            // A value without ; = ' or " and without leading or trailing spaces is returned as is.
            // Otherwise it is wrapped in double quotes with inner quotes doubled, so a"b;c becomes
            // "a""b;c".
            if (string.IsNullOrEmpty(value) || (value.IndexOfAny(new[] { ';', '=', '\'', '"' }) < 0 && value.Trim() == value))
            {
                return value;
            }
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        public static string GetSimpleJson(Dictionary<string, object> values)
        {
            if (values == null)
            {
                return null;
            }
            // Keys are escaped like string values and pairs follow dictionary enumeration order:
            // {a:1, b:true} becomes {"a": 1, "b": true}.
            return "{" + string.Join(", ", values.Select(kvp => GetJsonString(kvp.Key) + ": " + GetJsonValue(kvp.Value))) + "}";
        }

        private static string GetJsonValue(object value)
        {
            if (value == null)
            {
                return "null";
            }
            if (value is bool)
            {
                return (bool)value ? "true" : "false";
            }
            // Only these numeric types are written unquoted, with '.' as the decimal point. Others
            // such as uint or ulong fall through and come out as quoted strings.
            if (value is byte || value is short || value is int || value is long || value is decimal || value is double || value is float)
            {
                return Convert.ToString(value, invariant);
            }
            if (value is DateTime)
            {
                // Dates become quoted strings with millisecond precision and no time zone part.
                return GetJsonString(((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss.fff", invariant));
            }
            return GetJsonString(Convert.ToString(value, invariant));
        }

        private static string GetJsonString(string text)
        {
            var result = new StringBuilder("\"");
            foreach (char c in text)
            {
                if (c == '"' || c == '\\') result.Append('\\').Append(c);
                else if (c < ' ') result.AppendFormat(invariant, "\\u{0:x4}", (int)c);
                else result.Append(c);
            }
            return result.Append('"').ToString();
        }

        public static string GetNewGuidInShortestFormat()
        {
            // Format "N" gives 32 hex digits without hyphens or braces.
            return Guid.NewGuid().ToString("N");
        }

        public static string ConvertFromBase64ToASCII(this string text)
        {
            // Decoded bytes are read as ASCII, so any byte above 127 comes out as '?'.
            return text == null ? null : Encoding.ASCII.GetString(Convert.FromBase64String(text));
        }

        #endregion

        #region Parsing

        public static string GetString(string value, string defaultValue)
        {
            // An empty string is treated like null and yields the default.
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }

        public static bool GetBoolean(string value, bool defaultValue)
        {
            return GetNullableBoolean(value, null) ?? defaultValue;
        }

        public static bool? GetNullableBoolean(string value, bool? defaultValue)
        {
            bool result;
            // Accepts "true" or "false" in any case with surrounding whitespace; "1", "0" and null
            // give the default.
            return bool.TryParse(value, out result) ? result : defaultValue;
        }

        public static bool? GetNullableBooleanFromInt32BooleanString(string value, bool? defaultValue)
        {
            // Integers are tried first, with zero as false and any other number as true, then
            // "true"/"false", then the default: "2" gives true, "False" gives false, "yes" gives
            // the default.
            return GetNullableBooleanFromInt32(GetNullableInt32(value)) ?? GetNullableBoolean(value, defaultValue);
        }

        public static bool? GetNullableBooleanFromInt32(int? value)
        {
            return value.HasValue ? value.Value != 0 : (bool?)null;
        }

        public static byte GetByte(string value, byte defaultValue)
        {
            return GetNullableByte(value, null) ?? defaultValue;
        }

        public static byte? GetNullableByte(string value, byte? defaultValue)
        {
            byte result;
            // NumberStyles.Integer allows surrounding whitespace and a leading sign but no
            // separators; out-of-range input such as "256" gives the default.
            return byte.TryParse(value, NumberStyles.Integer, invariant, out result) ? result : defaultValue;
        }

        public static short GetInt16(string value, short defaultValue)
        {
            return GetNullableInt16(value, null) ?? defaultValue;
        }

        public static short? GetNullableInt16(this string value, short? defaultValue = null)
        {
            short result;
            return short.TryParse(value, NumberStyles.Integer, invariant, out result) ? result : defaultValue;
        }

        public static int GetInt32(string value, int defaultValue)
        {
            return GetNullableInt32(value, null) ?? defaultValue;
        }

        public static int? GetNullableInt32(this string value, int? defaultValue = null)
        {
            int result;
            return int.TryParse(value, NumberStyles.Integer, invariant, out result) ? result : defaultValue;
        }

        public static long GetInt64(string value, long defaultValue)
        {
            return GetNullableInt64(value, null) ?? defaultValue;
        }

        public static long? GetNullableInt64(this string value, long? defaultValue = null)
        {
            long result;
            return long.TryParse(value, NumberStyles.Integer, invariant, out result) ? result : defaultValue;
        }

        public static decimal GetDecimal(string value, decimal defaultValue)
        {
            return GetNullableDecimal(value, null) ?? defaultValue;
        }

        public static decimal? GetNullableDecimal(string value, decimal? defaultValue)
        {
            decimal result;
            // NumberStyles.Number allows ',' thousands separators and a '.' decimal point but no
            // exponent: "1,234.5" gives 1234.5, "1e3" gives the default.
            return decimal.TryParse(value, NumberStyles.Number, invariant, out result) ? result : defaultValue;
        }

        public static double GetDouble(string value, double defaultValue)
        {
            return GetNullableDouble(value, null) ?? defaultValue;
        }

        public static double? GetNullableDouble(string value, double? defaultValue)
        {
            double result;
            // Unlike the decimal parser this accepts exponents, so "1e3" gives 1000; thousands
            // separators are also allowed.
            return double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, invariant, out result) ? result : defaultValue;
        }

        public static float GetSingle(string value, float defaultValue)
        {
            return GetNullableSingle(value, null) ?? defaultValue;
        }

        public static float? GetNullableSingle(string value, float? defaultValue)
        {
            float result;
            return float.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, invariant, out result) ? result : defaultValue;
        }

        public static DateTime? GetNullableDateTime(this string value, DateTime? defaultValue)
        {
            DateTime result;
            // Parsed with invariant culture rules; surrounding and inner whitespace is tolerated.
            return DateTime.TryParse(value, invariant, DateTimeStyles.AllowWhiteSpaces, out result) ? result : defaultValue;
        }

        public static TEnum GetEnumValue<TEnum>(string value, TEnum defaultValue) where TEnum : struct
        {
            TEnum result;
            // Names match case-insensitively, and Enum.TryParse also accepts numeric strings even
            // when the number is not a defined member.
            return Enum.TryParse(value, true, out result) ? result : defaultValue;
        }

        public static TEnum? GetNullableStructAsNullableEnumValue<TStruct, TEnum>(this TStruct? value) where TStruct : struct where TEnum : struct
        {
            // Unlike GetEnumValue, only defined values convert and any other value gives null.
            // TStruct must match the enum's underlying type, since Enum.IsDefined throws
            // otherwise.
            return value.HasValue && Enum.IsDefined(typeof(TEnum), value.Value) ? (TEnum)Enum.ToObject(typeof(TEnum), value.Value) : (TEnum?)null;
        }

        public static DateTime? GetNullableUtcAsLocalTimeValue(DateTime? value)
        {
            // The stored value is taken as UTC whatever its Kind, then converted to local time.
            return value.HasValue ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc).ToLocalTime() : (DateTime?)null;
        }

        #endregion

        #region Formatting

        public static string ToInvariantCultureString(this object value)
        {
            // Convert.ToString turns null into an empty string; ToInvariantCultureStringOrNull
            // keeps null instead.
            return Convert.ToString(value, invariant);
        }

        public static string ToInvariantCultureStringOrNull(this object value)
        {
            return value == null ? null : value.ToInvariantCultureString();
        }

        public static string ToInvariantCultureDateString(this DateTime? value)
        {
            return value.HasValue ? value.Value.ToString("yyyy-MM-dd", invariant) : null;
        }

        public static string ToInvariantCultureDateTimeSecondsString(DateTime? value)
        {
            return value.HasValue ? value.Value.ToString("yyyy-MM-dd HH:mm:ss", invariant) : null;
        }

        public static string ToInvariantCultureDateTimeNoSeparatorsStringSeconds(DateTime value)
        {
            return value.ToString("yyyyMMddHHmmss", invariant);
        }

        public static string ToInvariantCultureTimeMilisecondsString(TimeSpan? value)
        {
            // Hours come from truncated TotalHours, so durations past a day do not wrap: 26 h 3
            // min 4.5 s gives "26:03:04.500".
            return value.HasValue ? string.Format(invariant, "{0:00}:{1:mm\\:ss\\.fff}", (long)value.Value.TotalHours, value.Value) : null;
        }

        public static string ToInvariantCultureTimeSecondsStringFromMiliseconds(int miliseconds)
        {
            TimeSpan value = TimeSpan.FromMilliseconds(miliseconds);
            // Same layout with whole seconds: 93784000 ms gives "26:03:04".
            return string.Format(invariant, "{0:00}:{1:mm\\:ss}", (long)value.TotalHours, value);
        }

        #endregion

        #region Encoding, streams, hash

        public static string GetEncodedString(byte[] data, Encoding defaultEncoding, ref Encoding encoding)
        {
            // Strips the BOM and detects the encoding only when encoding is null, writing the
            // detected one back through the ref.
            return GetEncodedString(data, ref encoding, false, defaultEncoding, true);
        }

        public static string GetEncodedString(byte[] data, ref Encoding encoding, bool forceDetectEncoding, Encoding defaultEncoding, bool stripBomIfExist)
        {
            if (data == null)
            {
                return null;
            }
            int bomLength;
            Encoding bomEncoding = GetBomEncoding(data, data.Length, out bomLength);
            if (encoding == null || forceDetectEncoding)
            {
                // Detection fills the ref parameter, so the caller learns which encoding was used.
                encoding = DetectEncoding(data, data.Length, defaultEncoding, true);
            }
            // BOM bytes are skipped only when the BOM's code page equals the encoding used. A
            // UTF-8 BOM read as windows-1250 therefore stays in the text as characters.
            int start = stripBomIfExist && bomEncoding != null && bomEncoding.CodePage == encoding.CodePage ? bomLength : 0;
            return encoding.GetString(data, start, data.Length - start);
        }

        public static byte[] GetEncodedStringBytes(this string text, Encoding encoding, bool writeBom)
        {
            if (text == null)
            {
                return null;
            }
            encoding = encoding ?? Encoding.UTF8;
            byte[] bytes = encoding.GetBytes(text);
            // The encoding's preamble is prepended on request; for UTF-8 that is the three bytes
            // EF BB BF.
            return writeBom ? encoding.GetPreamble().Concat(bytes).ToArray() : bytes;
        }

        public static byte[] EnsureEncodedStringBytes(byte[] data, Encoding encoding)
        {
            Encoding detectedEncoding = null;
            // Re-encodes bytes into the target encoding. The text is decoded by BOM or XML
            // declaration, falling back to the target, then encoded again without a BOM; null data
            // gives null.
            return GetEncodedStringBytes(GetEncodedString(data, encoding, ref detectedEncoding), encoding, false);
        }

        public static Encoding DetectEncoding(Stream stream, int length, Encoding defaultEncoding, bool tryDetectEncodingFromXmlBinaryData)
        {
            // Reads at most 1024 bytes and restores the position, so the caller reads from where
            // it was; the stream must support seeking.
            long position = stream.Position;
            var head = new byte[Math.Min(length, 1024)];
            int count = stream.Read(head, 0, head.Length);
            stream.Position = position;
            // The count actually read is passed on, since Read may return fewer bytes than
            // requested.
            return DetectEncoding(head, count, defaultEncoding, tryDetectEncodingFromXmlBinaryData);
        }

        private static Encoding DetectEncoding(byte[] data, int count, Encoding defaultEncoding, bool tryDetectEncodingFromXmlBinaryData)
        {
            int bomLength;
            Encoding result = GetBomEncoding(data, count, out bomLength);
            // A BOM wins; the XML declaration is consulted only when none is found.
            if (result == null && tryDetectEncodingFromXmlBinaryData)
            {
                Match match = xmlDeclarationEncodingRegex.Match(Encoding.ASCII.GetString(data, 0, Math.Min(count, 1024)));
                if (match.Success)
                {
                    try
                    {
                        // An encoding name the platform does not know throws ArgumentException,
                        // which is swallowed so the default applies.
                        result = Encoding.GetEncoding(match.Groups[1].Value);
                    }
                    catch (ArgumentException) { }
                }
            }
            return result ?? defaultEncoding;
        }

        private static Encoding GetBomEncoding(byte[] data, int count, out int bomLength)
        {
            // bomLength is set before each check so the out value always matches the encoding
            // returned: 3 for UTF-8, 2 for UTF-16, 0 with null when no BOM is present.
            bomLength = 3;
            if (count >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF) return Encoding.UTF8;
            bomLength = 2;
            if (count >= 2 && data[0] == 0xFF && data[1] == 0xFE) return Encoding.Unicode;
            if (count >= 2 && data[0] == 0xFE && data[1] == 0xFF) return Encoding.BigEndianUnicode;
            bomLength = 0;
            return null;
        }

        public static Stream StringToStream(string text, Encoding encoding)
        {
            return new MemoryStream(GetEncodedStringBytes(text, encoding, false));
        }

        public static string StreamToString(Stream stream, Encoding encoding)
        {
            // Seekable streams are rewound so the whole content is read; others are read from
            // their current position.
            if (stream.CanSeek)
            {
                stream.Position = 0;
            }
            // BOM detection is on, so a byte order mark overrides the given encoding; leaveOpen
            // keeps the caller's stream open after the reader is disposed.
            using (var reader = new StreamReader(stream, encoding, true, 4096, true))
            {
                return reader.ReadToEnd();
            }
        }

        public static string GetHash(Stream stream)
        {
            using (var sha = SHA256.Create())
            {
                // Hashes from the stream's current position to its end.
                return ToHex(sha.ComputeHash(stream));
            }
        }

        public static string GetHash(byte[] data)
        {
            using (var sha = SHA256.Create())
            {
                return ToHex(sha.ComputeHash(data));
            }
        }

        private static string ToHex(byte[] hash)
        {
            // Uppercase hex, two digits per byte, so a SHA-256 hash gives 64 characters.
            return string.Concat(hash.Select(b => b.ToString("X2", invariant)));
        }

        #endregion
    }
}
