/*
 * Holds string constants for balance model designations, grouped into regions by base model. Each
 * region lists a plain designation together with its suffixed variants. Being const, each value is
 * copied into calling assemblies at compile time, so changing a string requires those callers to
 * be rebuilt.
 */
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Devices.Loadcell.Mocks
{
    public static class BalanceModelDesignationNames
    {
        #region  X P R    2 0 5
		public const string Xpr205Q3 = "XPR205 (Q3)";
        public const string Xpr205QS3 = "XPR205 (QS3)";
        public const string Xpr205M = "XPR205/M";
        /// <summary>
        /// The suppression only silences a code-analysis naming rule for this identifier and has no
        /// effect at run time.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Qlx")]
        public const string Xpr205Qlx3 = "XPR205 (QLX3)";
        public const string Xpr205 = "XPR205";
        #endregion

        #region X P R   4 0 0 2 S
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Sm")]
        public const string Xpr4002Sm = "XPR4002S/M";
        public const string Xpr4002S = "XPR4002S";
        #endregion

        #region  X P R   6
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Um")]
        public const string Xpr6Um = "XPR6U/M";
        public const string Xpr6U = "XPR6U";
        #endregion

        #region X S R   2 0 4
        public const string Xsr204 = "XSR204";
        public const string Xsr204M = "XSR204/M";
        #endregion
    }
}
