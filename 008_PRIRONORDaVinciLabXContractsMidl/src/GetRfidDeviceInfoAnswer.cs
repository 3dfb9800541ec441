/*
 * Wraps the RFID device descriptions returned to a caller in an object the MtRpc serializer can
 * write and rebuild. The single RfidDeviceInfo array is written with a bound of 10 and read back
 * unbounded. Equals and GetHashCode both route that array through the framework helpers, so the
 * two methods stay consistent with each other.
 */
using PRIRONOR.Spectra.MtRpc.Serializer;
namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    public class GetRfidDeviceInfoAnswer: ICustomSerializable
    {
        ///<summary>Complete info about RFID devices in "PRIRONOR.DaVinci.LabXContracts.Midl.RfidDeviceInfo" structure.</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RfidDeviceInfo[] DeviceInfo
        { get; set; }
        
        
        /// <summary>
        /// A null argument or a foreign type fails the `as` cast and returns false before the
        /// reference shortcut is tried.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var typed = obj as GetRfidDeviceInfoAnswer;
            if (typed == null)
                return false;
            if (global::System.Object.ReferenceEquals(this, obj))
                return true;
            return Equals(typed);
        }


        /// <summary>
        /// Equality rests on DeviceInfo alone. A field added to the class must be compared here and
        /// hashed in GetHashCode.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(GetRfidDeviceInfoAnswer typedObject)
        {
            if (typedObject == null)
                return false;

            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(DeviceInfo, typedObject.DeviceInfo))
                return false;


            return true;
        }


        /// <summary>
        /// The hash is 17*23 plus the helper hash of DeviceInfo. A helper hash of 0 therefore
        /// yields 391.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(DeviceInfo);
            return hash;
        }

        /// <summary>
        /// This type reports 0. Derived types may override the value.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// The 10 is passed to the writer next to the array. SetObjectData does not supply it when
        /// reading.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]		
        public virtual void GetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
        {
			//Serialize DeviceInfo
			writer.Write(DeviceInfo, 10);
		}

        /// <summary>
        /// The reader holds no field names, so this read has to sit where GetObjectData put the
        /// array.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
			//Deserialize DeviceInfo
			DeviceInfo = reader.ReadArray<RfidDeviceInfo>();
        }
    }
}
