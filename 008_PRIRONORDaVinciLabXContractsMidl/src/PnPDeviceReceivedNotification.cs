/*
 * Describes one plug-and-play device the gateway has received: its identifier, its type and
 * whether its software needs an update. GetObjectData writes these three fields in that order,
 * capping the string at 1024. SetObjectData reads them back in the same order, so the two methods
 * must be edited together. Equals compares all three fields, and GetHashCode mixes the same three,
 * so equal notifications hash alike.
 */
using PRIRONOR.Spectra.MtRpc.Serializer;
namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    public class PnPDeviceReceivedNotification: ICustomSerializable
    {
        ///<summary>Device identifier.</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string DeviceId
        { get; set; }
        
        ///<summary>Device type.</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PeripheralDeviceType DeviceType
        { get; set; }
        
        ///<summary>Software update status. (True - software requires updates).</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool IsSoftwareUpdateNeeded
        { get; set; }
        
        
        /// <summary>
        /// The cast fails for null and for unrelated types, which return false. The reference
        /// shortcut runs only after that.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var typed = obj as PnPDeviceReceivedNotification;
            if (typed == null)
                return false;
            if (global::System.Object.ReferenceEquals(this, obj))
                return true;
            return Equals(typed);
        }


        /// <summary>
        /// The fields are compared in write order, and the method returns on the first mismatch.
        /// The string goes through EqualsHelper, and the enum and the bool use their own Equals.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(PnPDeviceReceivedNotification typedObject)
        {
            if (typedObject == null)
                return false;

            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(DeviceId, typedObject.DeviceId))
                return false;

            // DeviceType is an enum value, so Equals compares the values and not references.
            if (!DeviceType.Equals(typedObject.DeviceType))
                return false;

            if (!IsSoftwareUpdateNeeded.Equals(typedObject.IsSoftwareUpdateNeeded))
                return false;

            return true;
        }


        /// <summary>
        /// Each field is folded as hash*23 + fieldHash. Take a DeviceId hashing to 0, a DeviceType
        /// hashing to 0 and IsSoftwareUpdateNeeded true, which hashes to 1: that gives 391, then
        /// 391*23 = 8993, then 8993*23 + 1 = 206840. The same object with false gives 206839.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(DeviceId);
            hash = hash * 23 + DeviceType.GetHashCode();
            hash = hash * 23 + IsSoftwareUpdateNeeded.GetHashCode();
            return hash;
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// The string is written with a bound of 1024, then the enum, then the bool. The reader
        /// must consume them in exactly this sequence.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]		
        public virtual void GetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
        {
			//Serialize DeviceId
			writer.Write(DeviceId, 1024);
			
			//Serialize DeviceType
			writer.Write(DeviceType);
			
			//Serialize IsSoftwareUpdateNeeded
			writer.Write(IsSoftwareUpdateNeeded);
		}

        /// <summary>
        /// Each read here mirrors a write in GetObjectData, position for position. Reordering one
        /// side alone would put values into the wrong properties.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
			//Deserialize DeviceId
			DeviceId = reader.ReadString();

			//Deserialize DeviceType
			DeviceType = reader.ReadEnum<PeripheralDeviceType>();
			
			//Deserialize IsSoftwareUpdateNeeded
			IsSoftwareUpdateNeeded = reader.ReadBool();
		}
    }
}
