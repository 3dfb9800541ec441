/*
 * Compares System.Version values component by component, Major, Minor, Build, then Revision,
 * returning the first nonzero result, and the two bool helpers interpret that result. Build and
 * Revision are -1 when a Version leaves them out, and a left-out component ranks above a present
 * one, so 1.2 compares larger than 1.2.5. IsOptional tests for a sentinel whose four components
 * are all int.MaxValue.
 */
using System;

namespace PRIRONOR.Spectra.BaseFramework
{
    public static class VersionComparer
    {
        public static int Compare(Version left, Version right)
        {
            if (left == null)
            {
                throw new ArgumentNullException("left");
            }

            if (right == null)
            {
                throw new ArgumentNullException("right");
            }

            int result;

            result = left.Major.CompareTo(right.Major);
            if (result != 0)
            {
                return result;
            }

            result = left.Minor.CompareTo(right.Minor);
            if (result != 0)
            {
                return result;
            }

            result = CompareVersionDigit(left.Build, right.Build);
            if (result != 0)
            {
                return result;
            }

            result = CompareVersionDigit(left.Revision, right.Revision);

            return result;
        }

        public static bool LeftLargerOrEqualRight(Version left, Version right)
        {
            int result = Compare(left, right);
            // Any result other than -1 counts as true; 2.0 against 1.9 gives 1 from Major, so this
            // returns true.
            return result != -1;
        }

        public static bool LeftSmallerOrEqualRight(Version left, Version right)
        {
            int result = Compare(left, right);
            // 1.2 against 1.2.5 gives 1 from the Build rule, so this returns false.
            return result != 1;
        }

        public static bool IsOptional(Version value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            return value.CompareTo(OptionalVersion) == 0;
        }

        private static int CompareVersionDigit(int left, int right)
        {
            int result;

            // A present component against an absent one gives -1, so the present component ranks
            // lower.
            if (left != -1)
            {
                if (right != -1)
                {
                    result = left.CompareTo(right);
                }
                else
                {
                    result = -1;
                }
            }
            else
            {
                // Both absent are equal; absent against present gives 1.
                result = right == -1 ? 0 : 1;
            }

            return result;
        }

        private static readonly Version OptionalVersion = new Version(
            int.MaxValue,
            int.MaxValue,
            int.MaxValue,
            int.MaxValue);
    }
}
