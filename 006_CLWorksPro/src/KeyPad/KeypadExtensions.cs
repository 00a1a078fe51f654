using System.Collections.Generic;

namespace KeyPad
{
    public static class KeypadExtensions
    {
        /// <summary>
        /// First key whose value equals value, or dflt when there is none.
        /// </summary>
        public static TKey FindKeyByValue<TKey, TValue>(this Dictionary<TKey, TValue> dic, TValue value, TKey dflt)
        {
            foreach (KeyValuePair<TKey, TValue> item in dic)
            {
                if (EqualityComparer<TValue>.Default.Equals(item.Value, value))
                    return item.Key;
            }
            return dflt;
        }

        /// <summary>
        /// The object as T (a boxed value or a reference of that type).
        /// </summary>
        public static T ToType<T>(this object objValue)
        {
            return (T)objValue;
        }

        /// <summary>
        /// True when the file name ends with an image extension the keys can show.
        /// </summary>
        public static bool ValidateImageFileExtension(this string strFile)
        {
            string strExt = System.IO.Path.GetExtension(strFile ?? string.Empty).ToLowerInvariant();
            return strExt == ".bmp" || strExt == ".jpg" || strExt == ".jpeg" || strExt == ".png" || strExt == ".gif";
        }
    }
}
