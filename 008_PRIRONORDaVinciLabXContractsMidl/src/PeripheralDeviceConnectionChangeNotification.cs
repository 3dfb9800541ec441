namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Exceptions;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    

    // PeripheralDeviceConnectionChangeNotification
    public class PeripheralDeviceConnectionChangeNotification : ICustomSerializable
    {

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PeripheralDevice Peripheral { get; set; }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool IsConnected { get; set; }
        
        #region Equals, GetHashCode
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            PeripheralDeviceConnectionChangeNotification typedObject = obj as PeripheralDeviceConnectionChangeNotification;
            if (typedObject == null)
            {       
                return false;
            }

            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }   

            return this.Equals(typedObject);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(PeripheralDeviceConnectionChangeNotification typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(this.Peripheral, typedObject.Peripheral))
            {
                return false;
            }
            if (this.IsConnected != typedObject.IsConnected)
            {
                return false;
            }
            return true;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;

            hash = hash * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.Peripheral);
            hash = hash * 23 + this.IsConnected.GetHashCode();
            return hash;
        }
        #endregion
        #region Serialization
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get 
            {
                return 0;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
        {
            writer.Write(this.Peripheral);
            writer.Write(this.IsConnected);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
            this.Peripheral = reader.Read<PeripheralDevice>();
            this.IsConnected = reader.ReadBool();
        }
        #endregion
    }
}
