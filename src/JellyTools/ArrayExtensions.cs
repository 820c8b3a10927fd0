using System;

namespace JellyTools
{
    public static class ArrayExtensions
    {
        /// <summary>
        /// A copy of the array without the element at index.
        /// </summary>
        public static T[] RemoveObjectAtIndex<T>(this T[] array, int index)
        {
            T[] result = new T[array.Length - 1];
            Array.Copy(array, 0, result, 0, index);
            Array.Copy(array, index + 1, result, index, array.Length - index - 1);

            return result;
        }
    }
}
