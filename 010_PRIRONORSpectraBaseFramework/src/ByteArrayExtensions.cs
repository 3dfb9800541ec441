namespace PRIRONOR.Spectra.BaseFramework {
    
    /// <summary>
    /// Class ByteArrayExtensions.
    /// </summary>
    public static class ByteArrayExtensions {
        /// <summary>
        /// Compares the elements is in two array are equal.
        /// </summary>
        /// <param name="array1">The first array.</param>
        /// <param name="array2">The second array.</param>
        /// <returns><c>true</c> if the elements of the arrays are equal; otherwise, <c>false</c>.</returns>
        public static bool Compare(this byte[] array1, byte[] array2) {
            // Either array being null throws NullReferenceException. The length check runs first,
            // so the loop below never indexes past the end of array2.
            if (array1.Length != array2.Length) {
                return false;
            }

            for (int i = 0; i < array1.Length; i++) {
                if (array1[i] != array2[i]) {
                    return false;
                }
            }

            return true;
        }
    }
}
