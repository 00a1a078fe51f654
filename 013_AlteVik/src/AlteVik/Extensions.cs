/*
 * Static helpers that convert text to enums and primitive types, parse hexadecimal text, turn
 * values into strings, split delimited lines that may hold quoted fields, test whether a value
 * lies in a range and copy an object graph through binary serialization. Each method stands alone
 * with no shared state and no required call order. Each conversion helper takes a fallback value
 * and returns it, rather than throwing, when the input does not match or does not parse.
 */
namespace AlteVik
{
    #region Using Directives.
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using System.Runtime.Serialization.Formatters.Binary;

    #endregion Using Directives.

    /// <summary>
    /// All members are static and keep no fields, so calls from any thread see no shared state.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// String to Enum.
        /// </summary>
        /// <typeparam name="TEnum">Returns Type TEnum.</typeparam>
        /// <param name="strEnumValue">String value.</param>
        /// <param name="defaultValue">Holds default value.</param>
        /// <returns>Returns Type TEnum.</returns>
        public static TEnum ToEnum<TEnum>(this string strEnumValue, TEnum defaultValue)
        {            
            // Enum.IsDefined with a string checks declared member names case-sensitively, so "Red"
            // matches but "red" and numeric text such as "1" fall through to the default.
            if (!Enum.IsDefined(typeof(TEnum), strEnumValue))
            {
                return defaultValue;
            }
            // Reached only for an exact name, so Enum.Parse cannot fail here on content.
            return (TEnum)Enum.Parse(typeof(TEnum), strEnumValue);
        }

        /// <summary>
        /// Check the custom type equality.
        /// </summary>
        /// <typeparam name="DataType">Returns Type DataType.</typeparam>
        /// <param name="objValue">object value.</param>
        /// <param name="defaultValue">Holds default value.</param>
        /// <returns>Type DataType.</returns>
        public static DataType ToType<DataType>(this object objValue, DataType defaultValue)
        {          
            // The "is" test is false for null and for boxed values of a different type, so a boxed
            // int asked for as long returns the default instead of converting.
            return objValue is DataType ? (DataType)objValue : defaultValue;
        }

        /// <summary>
        /// String to TYpe conversion.
        /// </summary>
        /// <typeparam name="DataType">Type of variable.</typeparam>
        /// <param name="strValue">String value.</param>
        /// <param name="defaultValue">Holds default value.</param>
        /// <returns>Type DataType Conversion.</returns>
        public static DataType ConvertTo<DataType>(this string strValue, DataType defaultValue)
        {           
            // The branch follows the type code of DataType; types not listed, such as Decimal,
            // Double, SByte, DateTime or String, skip every case and get the default.
            switch (Type.GetTypeCode(typeof(DataType)))
            {
                case TypeCode.Boolean:
                    {                        
                        bool blTempValue;
                        // Each case parses with that type's TryParse and boxes either the parsed
                        // value or the default, so the cast back to DataType unboxes to the same
                        // type. For example "42".ConvertTo(0) gives 42, while "4x" gives 0.
                        return (DataType)(Convert.ToBoolean(bool.TryParse(strValue, out blTempValue)) ? (object)blTempValue : (object)defaultValue);
                    }
                case TypeCode.Char:
                    {
                        char chTempValue;
                        return (DataType)(Convert.ToBoolean(char.TryParse(strValue, out chTempValue)) ? (object)chTempValue : (object)defaultValue);
                    }
                case TypeCode.Byte:
                    {
                        byte btTempValue;
                        // TryParse fails on overflow, so "300" asked for as a byte returns the
                        // default rather than a wrapped value.
                        return (DataType)(Convert.ToBoolean(byte.TryParse(strValue, out btTempValue)) ? (object)btTempValue : (object)defaultValue);
                    }
                case TypeCode.Int16:
                    {
                        short shTempValue;
                        return (DataType)(Convert.ToBoolean(short.TryParse(strValue, out shTempValue)) ? (object)shTempValue : (object)defaultValue);
                    }
                case TypeCode.UInt16:
                    {
                        ushort ushTempValue;
                        return (DataType)(Convert.ToBoolean(ushort.TryParse(strValue, out ushTempValue)) ? (object)ushTempValue : (object)defaultValue);
                    }
                case TypeCode.Int32:
                    {
                        int intTempValue;
                        return (DataType)(Convert.ToBoolean(int.TryParse(strValue, out intTempValue)) ? (object)intTempValue : (object)defaultValue);
                    }
                case TypeCode.UInt32:
                    {
                        uint uintTempValue;
                        return (DataType)(Convert.ToBoolean(uint.TryParse(strValue, out uintTempValue)) ? (object)uintTempValue : (object)defaultValue);
                    }
                case TypeCode.Int64:
                    {
                        long lngTempValue;
                        return (DataType)(Convert.ToBoolean(long.TryParse(strValue, out lngTempValue)) ? (object)lngTempValue : (object)defaultValue);
                    }
                case TypeCode.UInt64:
                    {
                        ulong ulngTempValue;
                        return (DataType)(Convert.ToBoolean(ulong.TryParse(strValue, out ulngTempValue)) ? (object)ulngTempValue : (object)defaultValue);
                    }
                case TypeCode.Single:
                    {
                        float fltTempValue;
                        // Parsing uses the current culture, so the decimal separator that
                        // float.TryParse accepts depends on the machine's settings.
                        return (DataType)(Convert.ToBoolean(float.TryParse(strValue, out fltTempValue)) ? (object)fltTempValue : (object)defaultValue);
                    }
            }
            return defaultValue;
        }

        /// <summary>
        /// Returns the string value.
        /// </summary>
        /// <typeparam name="DataType">Any data format.</typeparam>
        /// <param name="dataType">Data.</param>
        /// <returns>returns the string value.</returns>
        public static string GetString<DataType>(this DataType dataType)
        {
            // Convert.ToString returns an empty string for a null object, and the coalesce turns
            // any other null result into empty as well, so callers always get a non-null string.
            return Convert.ToString(dataType) ?? string.Empty;
        }   

        /// <summary>
        /// Convert Hex String to type specified.
        /// </summary>
        /// <typeparam name="DataType">Type.</typeparam>
        /// <param name="strValue">Hex String Value.</param>
        /// <param name="defaultValue">Default Value.</param>
        /// <returns> Converted value. </returns>
        public static DataType ConvertHexStringTo<DataType>(this string strValue, DataType defaultValue)
        {
            // Only the signed and unsigned 16-, 32- and 64-bit integer types are handled; Byte and
            // every other type return the default.
            switch (Type.GetTypeCode(typeof(DataType)))
            {                
                case TypeCode.Int16:
                    {
                        short shTempValue;
                        // HexNumber allows hex digits with surrounding white space but no "0x"
                        // prefix, and signed types take the raw bit pattern, so "FFFF" as short
                        // yields -1, while "1FFFF" overflows and yields the default.
                        return (DataType)(Convert.ToBoolean(short.TryParse(strValue, System.Globalization.NumberStyles.HexNumber, null, out shTempValue)) ? (object)shTempValue : (object)defaultValue);
                    }
                case TypeCode.UInt16:
                    {
                        ushort ushTempValue;
                        return (DataType)(Convert.ToBoolean(ushort.TryParse(strValue, System.Globalization.NumberStyles.HexNumber, null, out ushTempValue)) ? (object)ushTempValue : (object)defaultValue);
                    }
                case TypeCode.Int32:
                    {
                        int intTempValue;
                        return (DataType)(Convert.ToBoolean(int.TryParse(strValue, System.Globalization.NumberStyles.HexNumber, null, out intTempValue)) ? (object)intTempValue : (object)defaultValue);
                    }
                case TypeCode.UInt32:
                    {
                        uint uintTempValue;
                        return (DataType)(Convert.ToBoolean(uint.TryParse(strValue, System.Globalization.NumberStyles.HexNumber, null, out uintTempValue)) ? (object)uintTempValue : (object)defaultValue);
                    }
                case TypeCode.Int64:
                    {
                        long lngTempValue;
                        return (DataType)(Convert.ToBoolean(long.TryParse(strValue, System.Globalization.NumberStyles.HexNumber, null, out lngTempValue)) ? (object)lngTempValue : (object)defaultValue);
                    }
                case TypeCode.UInt64:
                    {
                        ulong ulngTempValue;
                        return (DataType)(Convert.ToBoolean(ulong.TryParse(strValue, System.Globalization.NumberStyles.HexNumber, null, out ulngTempValue)) ? (object)ulngTempValue : (object)defaultValue);
                    }
            }

            return defaultValue;
        }

        /// <summary>
        /// Split CSV string
        /// </summary>
        /// <param name="strValue">CSV String</param>
        /// <param name="chDelimiter">Given Delimeter.</param>
        /// <returns>Splitted String.</returns>
        public static string[] SplitCSVString(this string strValue, char chDelimiter = ',')
        {
            string[] strSplittedValue = null;
            // A line with no double quote takes the plain Split path, so its fields keep any tabs
            // and quotes unchanged.
            int indexEscapChar = strValue.IndexOf("\"");
            if (indexEscapChar == -1)
            {
                strSplittedValue = strValue.Split(chDelimiter);
            }
            else
            {
                bool insideStringChar = false;
                char[] chArray = strValue.ToCharArray();
                // Scanning can begin at the first quote because the inside-quotes flag is false
                // before it.
                for (int i = indexEscapChar; i < chArray.Length; i++)
                {
                    if (chArray[i] == '"')
                    {
                        // Each double quote toggles the flag, so a delimiter between an opening
                        // and closing quote is treated as part of the field.
                        insideStringChar = !insideStringChar;
                    }
                    else if (insideStringChar && chArray[i] == chDelimiter)
                    {
                        // Quoted delimiters are swapped for a marker character so the later Split
                        // leaves them in place. For a,"b,c",d the array becomes a,"b¤c",d and
                        // splits into three fields instead of four.
                        chArray[i] = '¤';
                    }
                }
                string s = new string(chArray);
                strSplittedValue = s.Split(chDelimiter);

                // Only fields containing a quote are cleaned; for them the marker is turned back
                // into the delimiter, tabs are removed and all quotes are stripped, so "b¤c" ends
                // as b,c.
                for (int i = 0; i < strSplittedValue.Length; i++)
                {
                    if (strSplittedValue[i].IndexOf("\"") != -1)
                    {
                        if (strSplittedValue[i].IndexOf('¤') != -1)
                        {
                            strSplittedValue[i] = strSplittedValue[i].Replace('¤'.ToString(), chDelimiter.ToString());
                        }
                        if (strSplittedValue[i].Contains("\t"))
                        {
                            strSplittedValue[i] = strSplittedValue[i].Replace("\t", string.Empty);
                        }
                        strSplittedValue[i] = strSplittedValue[i].Replace("\"", string.Empty);
                    }
                }
            }
            return strSplittedValue;
        }

        /// <summary>
        /// Compare item between the range.
        /// </summary>
        /// <typeparam name="T">Data Type.</typeparam>
        /// <param name="item">Item to compare.</param>
        /// <param name="start">Starting Item.</param>
        /// <param name="end">End Item.</param>
        /// <param name="blInclusive">Inclusivity, false by default.</param>
        /// <returns>True on condition satisfied otherwise false.</returns>
        public static bool IsBetween<T>(this T item, T start, T end, bool blInclusive = false)
        {
            // Comparison uses Comparer<T>.Default, which throws on Compare when T implements
            // neither IComparable<T> nor IComparable.
            if (blInclusive)
            {
                // Inclusive mode accepts both bounds, so 5.IsBetween(1, 5, true) is true.
                return (Comparer<T>.Default.Compare(item, start) >= 0) && !(Comparer<T>.Default.Compare(item, end) > 0);
            }
            
            // Exclusive mode is the default and rejects both bounds, so 5.IsBetween(1, 5) is
            // false; when start is greater than end no item satisfies either mode.
            return (Comparer<T>.Default.Compare(item, start) > 0) && (Comparer<T>.Default.Compare(item, end) < 0);
        }

        /// <summary>
        /// Copy Object
        /// </summary>
        /// <typeparam name="T">Type</typeparam>
        /// <param name="obj">object</param>
        /// <returns></returns>
        public static T DeepClone<T>(T obj)
        {
            using (var ms = new MemoryStream())
            {
                var formatter = new BinaryFormatter();
                formatter.Serialize(ms, obj);
                // The stream must be rewound after writing, otherwise Deserialize would start
                // reading at the end and find no data.
                ms.Position = 0;

                // The result is a new graph rebuilt from the serialized bytes, so later changes to
                // it do not affect the source object.
                return (T)formatter.Deserialize(ms);
            }
        }
    }
}
