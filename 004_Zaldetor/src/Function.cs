using System;

namespace Zaldetor
{
    // Global 함수 모음 (Define의 변수 사용)
    public static class Function
    {
        /// <summary>
        /// Array 요소의 값들을 합침
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static T[] MergeArrays<T>(T[] first, T[] second)
        {
            // Both arrays must be non-null. The result is a new array holding first then second,
            // so merging {1,2} with {3} gives {1,2,3}, and an empty array on either side just
            // copies the other.
            T[] bytes = new T[first.Length + second.Length];
            Array.Copy(first, bytes, first.Length);
            // Copying starts at first.Length so the second array follows the first with no gap or
            // overlap.
            Array.Copy(second, 0, bytes, first.Length, second.Length);
            return bytes;
        }
    }
}
