/*
 * Titration tag data: two identifiers limited to 20 characters, plus correction factor, density
 * and an optional sample size. Equality and hashing cover those five values.
 */
using System;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Devices.MtRpc.Exceptions;
using PRIRONOR.DaVinci.Devices.RfidDataAdapter;

namespace PRIRONOR.DaVinci.BusinessLogic.Rfid
{
    public class TitrationRfidTagData : RfidTagData
    {
        private string _id1;
        private string _id2;
        
        public TitrationRfidTagData()
        {
            RfidTagDataType = RfidTagDataType.TitrationTag;
            Id1 = string.Empty;
            Id2 = string.Empty;
        }

        public string Id1
        {
            get { return _id1; }
            // A null value stays null through the null-conditional; any other value goes through
            // Truncate with 20.
            set { _id1 = value?.Truncate(20); }
        }

        public string Id2
        {
            get { return _id2; }
            set { _id2 = value?.Truncate(20); }
        }

        public decimal CorrectionFactor { get;set;  }

        public decimal Density { get; set; }

        public decimal? SampleSize { get; set; }

        /// <summary>
        /// Compares only the properties declared here, not members inherited from RfidTagData.
        /// </summary>
        protected bool Equals(TitrationRfidTagData other)
        {
            return string.Equals(Id1, other.Id1) && string.Equals(Id2, other.Id2) && Density == other.Density &&
                   CorrectionFactor == other.CorrectionFactor && SampleSize == other.SampleSize;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact-type check makes an instance unequal to an instance of a derived type,
            // even when the values match.
            if (obj.GetType() != GetType()) return false;
            return Equals((TitrationRfidTagData) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Ordinal hashing matches the ordinal comparison done by string.Equals, so equal
                // objects get equal hashes. Because of unchecked, the multiplications by 397 wrap
                // on overflow instead of throwing.
                int hashCode = (Id1 != null ? StringComparer.Ordinal.GetHashCode(Id1) : 0);
                hashCode = (hashCode*397) ^ (Id2 != null ? StringComparer.Ordinal.GetHashCode(Id2) : 0);
                hashCode = (hashCode*397) ^ Density.GetHashCode();
                hashCode = (hashCode*397) ^ CorrectionFactor.GetHashCode();
                hashCode = (hashCode*397) ^ SampleSize.GetHashCode();
                return hashCode;
            }
        }
        
    }
}
