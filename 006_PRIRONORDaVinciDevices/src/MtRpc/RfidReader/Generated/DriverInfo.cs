using System;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc.Serializer;

//// ReSharper disable once CheckNamespace
//// This file cannot be moved to another folder according to regular C# folder structure
//// rules because of C++ compatibility requirements where files are included with relative paths, AND
//// this file cannot have its namespace changed because of MtRpc namespace considerations.  As such,
//// it will have to live with namespaces and folders not corresponding.
namespace PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated
{
    public class DriverInfo : ICustomSerializable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte Driver { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public String Name { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public CarrierFrequency CarrierFrequency { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public Protocol Protocol { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public ScanningMode ScanningMode { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public TagConnState TagConnState { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override Boolean Equals(Object obj)
        {
            var typedObject = obj as DriverInfo;
            if (typedObject == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            return Equals(typedObject);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected Boolean Equals(DriverInfo typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }
            if (Driver != typedObject.Driver)
            {
                return false;
            }
            if (!EqualsHelper.Equals(Name, typedObject.Name))
            {
                return false;
            }
            if (CarrierFrequency != typedObject.CarrierFrequency)
            {
                return false;
            }
            if (Protocol != typedObject.Protocol)
            {
                return false;
            }
            if (ScanningMode != typedObject.ScanningMode)
            {
                return false;
            }
            if (TagConnState != typedObject.TagConnState)
            {
                return false;
            }
            return true;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override Int32 GetHashCode()
        {
            var hashCode = 17;
            hashCode = hashCode * 23 + Driver.GetHashCode();
            hashCode = hashCode * 23 + HashCodeHelper.GetHashCode(Name);
            hashCode = hashCode * 23 + CarrierFrequency.GetHashCode();
            hashCode = hashCode * 23 + Protocol.GetHashCode();
            hashCode = hashCode * 23 + ScanningMode.GetHashCode();
            hashCode = hashCode * 23 + TagConnState.GetHashCode();
            return hashCode;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get { return 0; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(Driver);
            writer.Write(Name, 32);
            writer.Write(CarrierFrequency);
            writer.Write(Protocol);
            writer.Write(ScanningMode);
            writer.Write(TagConnState);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            Driver = reader.ReadUInt8();
            Name = reader.ReadString();
            CarrierFrequency = reader.ReadEnum<CarrierFrequency>();
            Protocol = reader.ReadEnum<Protocol>();
            ScanningMode = reader.ReadEnum<ScanningMode>();
            TagConnState = reader.ReadEnum<TagConnState>();
        }
    }
}
