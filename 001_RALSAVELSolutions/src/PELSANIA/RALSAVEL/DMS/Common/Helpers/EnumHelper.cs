using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace PELSANIA.RALSAVEL.DMS.Common.Helpers
{
    /// <summary>
    /// Deals with Enum types.
    /// </summary>
    public static class EnumHelper
    {
        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <param name="nullableEnumValue">The nullable enum value.</param>
        public static String GetEnumDescription(this Object nullableEnumValue)
        {
            // A null reference or any object that is not an enum becomes null, so this overload
            // returns null for both.
            return GetEnumDescription(nullableEnumValue as Enum);
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <param name="enumValue">The enum value.</param>
        public static String GetEnumDescription(this Enum enumValue)
        {
            String enumStringValue = null;

            if (enumValue != null)
            {
                // Get the Description attribute value for the enum value
                enumStringValue = enumValue.ToInvariantCultureString();

                // GetField only matches a single declared member name; when no field matches, the
                // string form itself is returned.
                FieldInfo fieldInfo = enumValue.GetType().GetField(enumStringValue);
                EnumDescriptionAttribute[] attributes = fieldInfo != null ? (EnumDescriptionAttribute[])fieldInfo.GetCustomAttributes(typeof(EnumDescriptionAttribute), false) : null;

                // Return the first if there was a match.
                if (null != attributes && attributes.Length > 0)
                {
                    // Only the first attribute is used if several are present.
                    enumStringValue = attributes[0].Description;
                }
            }
            // This is null only when the input was null.
            return enumStringValue;
        }

        /// <summary>
        /// Enums the type to extended list.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="orderByDescriptionValue">if set to <c>true</c> [order by description value].</param>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static List<KeyValueTriplet<Enum, T, string>> EnumTypeToExtendedList<T>(this Type type, Boolean orderByDescriptionValue)
        {
            List<KeyValueTriplet<Enum, T, string>> result;
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }
            if (!type.IsEnum)
            {
                throw new ArgumentException("Type provided must be an Enum.", "type");
            }

            result = new List<KeyValueTriplet<Enum, T, string>>();
            // Enum.GetValues orders entries by unsigned magnitude, not by declaration order.
            // Members sharing a value each produce an entry, and such entries get the same
            // description.
            Array enumValues = Enum.GetValues(type);

            foreach (Enum enumValue in enumValues)
            {
                // T must be a type the enum's underlying value converts to, such as Int32. An
                // unsupported T throws InvalidCastException, and a value outside T's range (300
                // into Byte) throws OverflowException.
                result.Add(new KeyValueTriplet<Enum, T, string>(enumValue, (T)Convert.ChangeType(enumValue, typeof(T), CultureInfo.InvariantCulture), GetEnumDescription(enumValue)));
            }

            if (orderByDescriptionValue)
            {
                // OrderBy is stable, so entries with equal keys keep their GetValues order.
                result = result.OrderBy(item => item.Value).ToList();
            }
            return result;
        }

        /// <summary>
        /// Enums the type to extended list.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="orderByDescriptionValue">if set to <c>true</c> [order by description value].</param>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static IList EnumTypeToExtendedListEx<T>(this Type type, Boolean orderByDescriptionValue)
        {
            // This returns the same list as the generic overload, exposed as a non-generic IList.
            return type.EnumTypeToExtendedList<T>(orderByDescriptionValue);
        }

        /// <summary>
        /// Enums the type to list.
        /// </summary>
        /// <param name="type">The type.</param>
        public static List<KeyValuePair<Enum, String>> EnumTypeToList(this Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }
            if (!type.IsEnum)
            {
                throw new ArgumentException("Type provided must be an Enum.", "type");
            }

            List<KeyValuePair<Enum, String>> result = new List<KeyValuePair<Enum, String>>();
            Array enumValues = Enum.GetValues(type);

            foreach (Enum enumValue in enumValues)
            {
                result.Add(new KeyValuePair<Enum, String>(enumValue, GetEnumDescription(enumValue)));
            }

            return result;
        }

        /// <summary>
        /// Enums the type to list EX.
        /// </summary>
        /// <param name="type">The type.</param>
        public static IList EnumTypeToListEx(this Type type)
        {
            // This is the same list as EnumTypeToList, typed as a non-generic IList.
            return type.EnumTypeToList();
        }

        /// <summary>
        /// Enums the type to list.
        /// </summary>
        /// <param name="type">The type.</param>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static List<KeyValuePair<T, String>> EnumTypeToList<T>(this Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }
            if (!type.IsEnum)
            {
                throw new ArgumentException("Type provided must be an Enum.", "type");
            }

            List<KeyValuePair<T, String>> result = new List<KeyValuePair<T, String>>();
            Array enumValues = Enum.GetValues(type);

            foreach (Enum enumValue in enumValues)
            {
                // The same conversion rules as the extended list apply: an unsupported or
                // too-small T throws.
                result.Add(new KeyValuePair<T, String>((T)Convert.ChangeType(enumValue, typeof(T), CultureInfo.InvariantCulture), GetEnumDescription(enumValue)));
            }

            return result;
        }

        /// <summary>
        /// Enums the type to list EX.
        /// </summary>
        /// <param name="type">The type.</param>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static IList EnumTypeToListEx<T>(this Type type)
        {
            return type.EnumTypeToList<T>();
        }
    }
}
