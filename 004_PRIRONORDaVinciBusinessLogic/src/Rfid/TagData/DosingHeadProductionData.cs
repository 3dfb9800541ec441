using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.BusinessLogic.Time;

namespace PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData
{
    /// <summary>
    /// RFID tag data that are attached to every dosing head. These tags contain production datas but can also contain
    /// other data but since it can't be known when new data or data layouts are added to the dosing heads, the dosing
    /// head tags are managed entirely through other mechanisms.
    /// </summary>
    public class DosingHeadProductionData
    {
        /// <summary>
        /// Always holds an Unspecified-kind value, because of the setter.
        /// </summary>
        private DateTime _productionDate;

        /// <summary>
        /// Create a dosing head production data instance, all property values are set to default values.
        /// </summary>
        public DosingHeadProductionData()
        {
            ProductionDate = DateTime.MinValue;
        }

        /// <summary>
        /// Calculate the password for a pinocchio dosing head. Pinocchio dosing heads
        /// passwords are based (not necessarily unique) on the tags uid.
        /// </summary>
        /// <param name="tagUid">The dosing heads tags uid.</param>
        /// <returns><c>The password.</c></returns>
        public static byte CalculatePasswordOfUid(byte[] tagUid)
        {
            // The password is the XOR of the first four UID bytes and 0x51. For UID 01 02 03 04
            // the result is 0x04 ^ 0x51 = 0x55.
            ParameterHelper.ThrowIfNull(tagUid, "tagUid");

            // The UID must contain at least 4 bytes
            if (tagUid.Length < 4)
            {
                throw new ArgumentException("Expecting at least 4 bytes.", "tagUid");
            }

            var calculatedPassword = tagUid[0] ^ tagUid[1] ^ tagUid[2] ^ tagUid[3] ^ 0x51;

            return (byte) calculatedPassword;
        }

        /// <summary>
        /// Gets the unique id of this tag. It is not obvious whether every tag has such an unique identifier.
        /// </summary>
        /// <value>The tag identification (unique id).</value>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public byte[] Uid
        {
            get;
            internal set;
        }

        /// <summary>
        /// The head's id derived from it's UID.
        /// </summary>
        public string HeadId
        {
            // Recomputed on every read. Throws if Uid is null or shorter than 4 bytes.
            get
            {
                string id = CreateHeadIdFromUid(Uid);
                return id;
            }
        }
        
        /// <summary>
        /// The general version.
        /// </summary>
        public int GeneralVersion { get; set; }
        /// <summary>
        /// The content version.
        /// </summary>
        public int ContentVersion { get; internal set; }
        /// <summary>
        /// The production data version.
        /// </summary>
        public int ProductionDataVersion { get; set; }
        /// <summary>
        /// Gets or sets the dosing data version.
        /// </summary>
        /// <value>The dosing data version.</value>
        public int DosingDataVersion { get; set; }
        /// <summary>
        /// The user data version.
        /// </summary>
        public int UserDataVersion { get; set; }
        /// <summary>
        /// The production date.
        /// </summary>
        public DateTime ProductionDate
        {
            get { return _productionDate; }
            // Only the kind is normalised to Unspecified. The clock value is not converted, so
            // dates read from a tag and dates set in code compare the same way.
            internal set { _productionDate = value.WithDateTimeKind(DateTimeKind.Unspecified); }
        }
        /// <summary>
        /// The head type short name.
        /// </summary>
        public string HeadType
        {
            get;
            internal set;
        }
        /// <summary>
        /// The head type name.
        /// </summary>
        public string HeadTypeName
        {
            get;
            internal set;
        }
        /// <summary>
        /// The password.
        /// </summary>
        public int Password
        {
            get;
            internal set;
        }
        /// <summary>
        /// The attributes.
        /// </summary>
        public ushort Attributes
        {
            get;
            internal set;
        }
        /// <summary>
        /// Gets whether the dosing head is a pinocchio head or not.
        /// </summary>
        /// <value>Is pinocchio head.</value>
        public bool IsPinocchioHead
        {
            get;
            internal set;
        }

        /// <summary>
        /// Static factory method that creates a head id based on the dosing tag uid.
        /// </summary>
        /// <param name="tagUid">The tag uid.</param>
        public static string CreateHeadIdFromUid(byte[] tagUid)
        {
            // Each of the first four UID bytes becomes three zero-padded digits. For example, UID
            // 1, 23, 200, 4 gives "001023200004".
            string headId = string.Format(CultureInfo.InvariantCulture,
                "{0:000}{1:000}{2:000}{3:000}", tagUid[0], tagUid[1], tagUid[2], tagUid[3]);
            return headId;
        }
    }
}
