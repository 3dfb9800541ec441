/*
 * Holds one calibration record as a set of properties, each backed by a private field, with
 * lengths checked for the two text values. A record counts as new until EntityId has a value, and
 * only code inside this assembly can set that value, so outside code can read the identity but not
 * assign it. Clone copies every property except EntityId, which makes each copy new again. The
 * constructor stamps CreatedAt with the current UTC time, and Clone then replaces that stamp with
 * the source's value.
 */
using System;

namespace PRIRONOR.DaVinci.Database
{
    public class CalibrationEntity : ICloneable
    {
        /// <summary>
        /// Upper bound on CertificateId length in characters, checked by its setter; a string of
        /// exactly this length is accepted.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int CertificateId_Max_Length = 32;

        /// <summary>
        /// Upper bound on Description length in characters, checked by its setter in the same way
        /// as CertificateId_Max_Length.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public const int Description_Max_Length = 256;

        /// <summary>
        /// Identity of the record, null until assigned, which is what IsNew tests. Clone leaves it
        /// out.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private System.Nullable<long> _EntityId;

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private long _SortOrder;

        /// <summary>
        /// Set to DateTime.UtcNow by the constructor, so its Kind is Utc unless a caller later
        /// assigns a value of another kind.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private System.DateTime _CreatedAt;

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private int _Type;

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private string _CertificateId;

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private string _Description;

        /// <summary>
        /// Both dates are nullable and no rule here links them, so NextCalibration may be before,
        /// equal to or after CalibrationDate.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private System.Nullable<System.DateTime> _CalibrationDate;

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private System.Nullable<System.DateTime> _NextCalibration;

        /// <summary>
        /// Offset and Slope are nullable decimals with no range checks, and null is kept distinct
        /// from 0.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private System.Nullable<decimal> _Offset;

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private System.Nullable<decimal> _Slope;

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private int _EnvironmentMode;

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private int _WeighingMode;

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private int _ValueReleaseMode;

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private int _Readability;

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private bool _ZeroDriftCompensation;

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        private System.Nullable<int> _Validity;

        /// <summary>
        /// The internal setter lets only code in the same assembly assign the identity; outside
        /// callers see a read-only value.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public System.Nullable<long> EntityId
        {
            get
            {
                return _EntityId;
            }
            internal set
            {
                _EntityId = value;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public long SortOrder
        {
            get
            {
                return _SortOrder;
            }
            set
            {
                _SortOrder = value;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public System.DateTime CreatedAt
        {
            get
            {
                return _CreatedAt;
            }
            set
            {
                _CreatedAt = value;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int Type
        {
            get
            {
                return _Type;
            }
            set
            {
                _Type = value;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public string CertificateId
        {
            get
            {
                return _CertificateId;
            }
            // Null skips the length check, so a null CertificateId is allowed; the empty string
            // also passes, since its length is 0.
            set
            {
                if (value != null)
                {
                    // The test is strictly greater than: a 32-character value is stored, while a
                    // 33-character one throws and leaves the previous value unchanged, because the
                    // assignment below is never reached.
                    if (value.Length > CertificateId_Max_Length)
                    {
                        throw new ArgumentException("Max length for CertificateId is 32");
                    }
                }
                _CertificateId = value;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                // Same rule as CertificateId with a limit of 256: null and the empty string pass,
                // 256 characters are stored, and 257 throw before the field changes.
                if (value != null)
                {
                    if (value.Length > Description_Max_Length)
                    {
                        throw new ArgumentException("Max length for Description is 256");
                    }
                }
                _Description = value;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public System.Nullable<System.DateTime> CalibrationDate
        {
            get
            {
                return _CalibrationDate;
            }
            set
            {
                _CalibrationDate = value;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public System.Nullable<System.DateTime> NextCalibration
        {
            get
            {
                return _NextCalibration;
            }
            set
            {
                _NextCalibration = value;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public System.Nullable<decimal> Offset
        {
            get
            {
                return _Offset;
            }
            set
            {
                _Offset = value;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public System.Nullable<decimal> Slope
        {
            get
            {
                return _Slope;
            }
            set
            {
                _Slope = value;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int EnvironmentMode
        {
            get
            {
                return _EnvironmentMode;
            }
            set
            {
                _EnvironmentMode = value;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int WeighingMode
        {
            get
            {
                return _WeighingMode;
            }
            set
            {
                _WeighingMode = value;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int ValueReleaseMode
        {
            get
            {
                return _ValueReleaseMode;
            }
            set
            {
                _ValueReleaseMode = value;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public int Readability
        {
            get
            {
                return _Readability;
            }
            set
            {
                _Readability = value;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public bool ZeroDriftCompensation
        {
            get
            {
                return _ZeroDriftCompensation;
            }
            set
            {
                _ZeroDriftCompensation = value;
            }
        }

        /// <summary>
        /// Validity is a nullable int with no range check, so zero or negative values are stored as
        /// given.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public System.Nullable<int> Validity
        {
            get
            {
                return _Validity;
            }
            set
            {
                _Validity = value;
            }
        }

        /// <summary>
        /// Returns a new CalibrationEntity with every value copied except EntityId, so the result's
        /// IsNew is true even when the source was already stored.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public object Clone()
        {
            // The constructor runs before this initializer, so its UtcNow stamp for CreatedAt is
            // overwritten by the source's CreatedAt. The string setters repeat their length checks
            // here, and these cannot fail because the source's values already passed them. Strings
            // are copied by reference, which is harmless because .NET strings are immutable.
            return new CalibrationEntity
                {
                    SortOrder = this.SortOrder,
                    CreatedAt = this.CreatedAt,
                    Type = this.Type,
                    CertificateId = this.CertificateId,
                    Description = this.Description,
                    CalibrationDate = this.CalibrationDate,
                    NextCalibration = this.NextCalibration,
                    Offset = this.Offset,
                    Slope = this.Slope,
                    EnvironmentMode = this.EnvironmentMode,
                    WeighingMode = this.WeighingMode,
                    ValueReleaseMode = this.ValueReleaseMode,
                    Readability = this.Readability,
                    ZeroDriftCompensation = this.ZeroDriftCompensation,
                    Validity = this.Validity,
                };
        }
        /// <summary>
        /// Derived from EntityId rather than stored: true while EntityId is null, and false once
        /// any value, including 0, is assigned.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("SQLCodeGenerator", "4.1.177.4")]
        public bool IsNew
        {
            get
            {
                return !this.EntityId.HasValue;
            }
        }

        /// <summary>
        /// Leaves every other value at its type default: numbers 0, booleans false, and strings and
        /// nullable values null.
        /// </summary>
        public CalibrationEntity ()
        {
			// Stamps the creation time in UTC each time an instance is built, including the one
			// Clone creates before it copies the source's CreatedAt over it.
			CreatedAt = DateTime.UtcNow;
        }

    } // End of Class

} // End of Namespace
