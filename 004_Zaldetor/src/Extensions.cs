/*
 * Provides generic extension helpers: a range test built on Comparer<T>.Default, and two string
 * parsers that pick a TryParse overload from the target type's TypeCode. The parsers never throw
 * on bad text. They return the caller's default when the type has no case or the text does not
 * parse. They cast the parsed primitive back to the type parameter by boxing it through Object
 * first.
 */
using System;
using System.Collections.Generic;

namespace Zaldetor
{
    public static class Extensions
    {   
        /// <summary>
        /// Bounds are not reordered, so when start exceeds end nothing passes: 3.IsBetween(5, 1) is
        /// false in both modes.
        /// </summary>
        public static bool IsBetween<T>(this T item, T start, T end,bool blInclusive=false)
        {
            if (blInclusive == false)
            {
                // Exclusive mode: 5.IsBetween(1, 5) is false because Compare(5, 5) returns 0, not
                // a negative value.
                return Comparer<T>.Default.Compare(item, start) > 0 && Comparer<T>.Default.Compare(item, end) < 0;
            }
            else
            {
                // Inclusive mode: 5.IsBetween(1, 5, true) is true because both comparisons return
                // 0. If T implements neither IComparable<T> nor IComparable, Comparer<T>.Default
                // can throw ArgumentException here.
                return Comparer<T>.Default.Compare(item, start) >= 0 && Comparer<T>.Default.Compare(item, end) <= 0;
            }
        } 
        /// <summary>
        /// String형을 Convert형으로 형변환
        /// </summary>
        /// <typeparam name="DataType"></typeparam>
        /// <param name="strValue"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static DataType StringConvertTo<DataType>(this String strValue, DataType defaultValue)
        {
            // Types with no case, such as String, Decimal, UInt32 or int? (whose TypeCode is
            // Object), skip every case and return defaultValue.
            switch (System.Type.GetTypeCode(typeof(DataType)))
            {
                case TypeCode.Boolean:
                    {
                        Boolean blValue = false;
                        // The ternary, not the out value, selects defaultValue on failure. A
                        // direct cast from Boolean to DataType does not compile, so the value is
                        // boxed to Object first.
                        return Boolean.TryParse(strValue, out blValue) ? (DataType)(Object)blValue : defaultValue;
                    }
                case TypeCode.Byte:
                    {
                        Byte byteValue = (Byte)0;
                        return Byte.TryParse(strValue, out byteValue) ? (DataType)(Object)byteValue : defaultValue;
                    }
                case TypeCode.Char:
                    {
                        Char charValue = (Char)0;
                        // Succeeds only for exactly one character: "A" gives 'A', while "AB", ""
                        // or null gives defaultValue.
                        return Char.TryParse(strValue, out charValue) ? (DataType)(Object)charValue : defaultValue;
                    }
                case TypeCode.Int16:
                    {
                        Int16 shortValue = 0;
                        return Int16.TryParse(strValue, out shortValue) ? (DataType)(Object)shortValue : defaultValue;
                    }
                case TypeCode.Int32:
                    {
                        Int32 intValue = 0;
                        // Uses integer style and the current culture, so "12.5" and "3000000000"
                        // both fail and return defaultValue.
                        return Int32.TryParse(strValue, out intValue) ? (DataType)(Object)intValue : defaultValue;
                    }
                case TypeCode.Int64:
                    {
                        Int64 longValue = 0;
                        return Int64.TryParse(strValue, out longValue) ? (DataType)(Object)longValue : defaultValue;
                    }
                case TypeCode.Single:
                    {
                        Single singleValue = (Single)0;
                        return Single.TryParse(strValue, out singleValue) ? (DataType)(Object)singleValue : defaultValue;
                    }
                case TypeCode.Double:
                    {
                        Double doubleValue = (Double)0;
                        return Double.TryParse(strValue, out doubleValue) ? (DataType)(Object)doubleValue : defaultValue;
                    }
            }
            return defaultValue;
        }

        /// <summary>
        /// 16진수로 변환
        /// </summary>
        /// <typeparam name="DataType"></typeparam>
        /// <param name="strValue"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static DataType ConvertHexStringTo<DataType>(this String strValue, DataType defaultValue)
        {
            // Dispatches like StringConvertTo but reads hexadecimal digits. Boolean, Char, SByte
            // and the floating-point types have no case and return defaultValue.
            switch (System.Type.GetTypeCode(typeof(DataType)))
            {
                case TypeCode.Byte:
                    {
                        Byte tempValue = (Byte)0;
                        // HexNumber allows surrounding white space but no sign and no "0x" prefix:
                        // " 1F " gives 31, while "0x1F" fails.
                        return Byte.TryParse(strValue, System.Globalization.NumberStyles.HexNumber, null, out tempValue) ? (DataType)(Object)tempValue : defaultValue;
                    }
                case TypeCode.Int16:
                    {
                        Int16 tempValue = 0;
                        // Signed targets read the digits as a two's-complement bit pattern: "FFFF"
                        // gives -1 as Int16, and "10000" overflows and returns defaultValue.
                        return Int16.TryParse(strValue, System.Globalization.NumberStyles.HexNumber, null, out tempValue) ? (DataType)(Object)tempValue : defaultValue;
                    }
                case TypeCode.UInt16:
                    {
                        UInt16 tempValue = 0;
                        return UInt16.TryParse(strValue, System.Globalization.NumberStyles.HexNumber, null, out tempValue) ? (DataType)(Object)tempValue : defaultValue;
                    }
                case TypeCode.Int32:
                    {
                        Int32 tempValue = 0;
                        return Int32.TryParse(strValue, System.Globalization.NumberStyles.HexNumber, null, out tempValue) ? (DataType)(Object)tempValue : defaultValue;
                    }
                case TypeCode.UInt32:
                    {
                        UInt32 tempValue = 0;
                        return UInt32.TryParse(strValue, System.Globalization.NumberStyles.HexNumber, null, out tempValue) ? (DataType)(Object)tempValue : defaultValue;
                    }
                case TypeCode.Int64:
                    {
                        Int64 tempValue = 0;
                        return Int64.TryParse(strValue, System.Globalization.NumberStyles.HexNumber, null, out tempValue) ? (DataType)(Object)tempValue : defaultValue;
                    }
                case TypeCode.UInt64:
                    {
                        UInt64 tempValue = 0;
                        return UInt64.TryParse(strValue, System.Globalization.NumberStyles.HexNumber, null, out tempValue) ? (DataType)(Object)tempValue : defaultValue;
                    }
            }
            return defaultValue;
        }
    }
}
