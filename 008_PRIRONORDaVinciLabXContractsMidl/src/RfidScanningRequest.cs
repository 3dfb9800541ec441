namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.Communication;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;

    [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class RfidScanningRequest : ICustomSerializable
    {
        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte DeviceNumber
        {
            get;
            set;
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte[] Driver
        {
            get;
            set;
        }

        /// <summary>
        /// True when no driver list was sent (nil), so all drivers of the device are scanned.
        /// </summary>
        public bool IsDriverListNil
        {
            get { return this.Driver == null; }
        }

        /// <summary>
        /// The sent driver list (the driver numbers are the reader's port numbers).
        /// </summary>
        public int[] PortNumber
        {
            get { return this.Driver == null ? null : Array.ConvertAll(this.Driver, driver => (int)driver); }
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var casted = obj as RfidScanningRequest;
            if (casted == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            return this.Equals(casted);
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(RfidScanningRequest typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }
            if (this.DeviceNumber != typedObject.DeviceNumber)
            {
                return false;
            }
            if (!EqualsHelper.Equals<byte>(this.Driver, typedObject.Driver))
            {
                return false;
            }

            return true;
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int calculatedHashCode = 17;
            calculatedHashCode = calculatedHashCode * 23 + this.DeviceNumber.GetHashCode();
            calculatedHashCode = calculatedHashCode * 23 + HashCodeHelper.GetHashCode(this.Driver);
            return calculatedHashCode;
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return (byte)0;
            }
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(this.DeviceNumber);
            writer.Write(this.Driver, 8);
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            this.DeviceNumber = reader.ReadUInt8();
            this.Driver = reader.ReadArrayUInt8();
        }
    }
}
