/*
 * Byte array helpers: an all-zero test, element-by-element equality and a copied slice.
 */
namespace PRIRONOR.DaVinci.Base.Helpers
{
    public static class ByteArrayExtension
    {
        public static bool IsEmpty(this byte[] array)
        {
            // An array containing any non-zero element will return false.
            if (array == null)
            {
                // Null counts as empty; a zero-length array also returns true because the loop
                // never runs.
                return true;
            }

            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] != 0)
                {
                    return false;
                }
            }

            return true;
        }

        public static bool ArrayEquals(this byte[] arrayA, byte[] arrayB)
        {
            // Check whether both are null
            if (arrayA == null && arrayB == null)
            {
                // Two nulls are equal; exactly one null falls through to false.
                return true;
            }


            // Check whether both arrays are not null
            if (arrayA != null && arrayB != null)
            {
                if (arrayA.Length == arrayB.Length)
                {
                    int i = 0;
                    // Advances while bytes match, e.g. {1,2,3} against {1,2,4} stops at i = 2,
                    // which is not the length, so the result is false. Two empty arrays give i = 0
                    // = Length and are equal.
                    while ((i < arrayA.Length) && (arrayA[i] == arrayB[i]))
                    {
                        i += 1;
                    }

                    if (i == arrayA.Length)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public static byte[] SubArray(this byte[] source, int start, int length)
        {
            // A negative length throws OverflowException on allocation. A null source, or start
            // plus length beyond the source, makes Array.Copy throw.
            var array = new byte[length];
            System.Array.Copy(source, start, array, 0, length);

            return array;
        }
    }
}
