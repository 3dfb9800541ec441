using PRIRONOR.Spectra.MtRpc.Serializer;
namespace PRIRONOR.DaVinci.LabXContracts.Midl
{ 
    /// <summary>
    /// 天平固件信息
    /// </summary>
    public class BalanceInfo :  ICustomSerializable  
        {
           /// <summary>
        /// 称量系统序列号
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string BridgeSerialNumber { get; set; }

        /// <summary>
        /// 称量系统固件版本号
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string BridgeSoftwareNumber { get; set; }

        /// <summary>
        /// 称量系统固件次版本号
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string BridgeSoftwareVersion { get; set; }

        /// <summary>
        /// 称量系统内部代码
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string BridgeTypeDefinitionNumber { get; set; }

        /// <summary>
        /// 终端序列号
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string TerminalSerialNumber { get; set; }

        /// <summary>
        /// 终端固件版本号
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string TerminalSoftwareNumber { get; set; }

        /// <summary>
        /// 终端固件次版本号
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string TerminalSoftwareVersion { get; set; }

        /// <summary>
        /// 终端内部代码
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string TerminalTypeDefinitionNumber { get; set; }

        /// <summary>
        /// 平台定义， LabX必须检查来确定是否需要转换mRpc/PortV2，并根据该字段来使用不同的UI界面
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string InstrumentType { get; set; }

        /// <summary>
        /// 命令设定的名称，定义命令书约束范围
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string CommandInterfaceFamily { get; set; }

        /// <summary>
        /// 命令设定的版本，定义命令支持的范围
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string CommandInterfaceVersion { get; set; }

        #region Serialize

        #region Compare 

        /// <summary>Determines whether the specified object is equal to the current object.</summary>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false.</returns>
        /// <param name="obj">The typedObject to compare with the current typedObject. </param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var typedObject = obj as BalanceInfo;
            if (typedObject == null)
            {
                return false;
            }
                
            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }
            
            return Equals(typedObject);
        }

        /// <summary>
        /// Returns true if this and other have the same content.
        /// </summary>
        /// <param name="typedObject">The other object.</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(BalanceInfo typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(BridgeSerialNumber, typedObject.BridgeSerialNumber))
            {
                return false;
            }

            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(BridgeSoftwareNumber, typedObject.BridgeSoftwareNumber))
            {
                return false;
            }

            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(BridgeSoftwareVersion, typedObject.BridgeSoftwareVersion))
            {
                return false;
            }

            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(BridgeTypeDefinitionNumber, typedObject.BridgeTypeDefinitionNumber))
            {
                return false;
            }

            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(TerminalSerialNumber, typedObject.TerminalSerialNumber))
            {
                return false;
            }

            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(TerminalSoftwareNumber, typedObject.TerminalSoftwareNumber))
            {
                return false;
            }

            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(TerminalSoftwareVersion, typedObject.TerminalSoftwareVersion))
            {
                return false;
            }

            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(TerminalTypeDefinitionNumber, typedObject.TerminalTypeDefinitionNumber))
            {
                return false;
            }

            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(InstrumentType, typedObject.InstrumentType))
            {
                return false;
            }

            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(CommandInterfaceFamily, typedObject.CommandInterfaceFamily))
            {
                return false;
            }

            if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(CommandInterfaceVersion, typedObject.CommandInterfaceVersion))
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Gets the hash code.
        /// </summary>
        /// <returns>The hash value generated for this instance.</returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            var hashCode =  17;
            hashCode = hashCode * 23 + (PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(BridgeSerialNumber));
            hashCode = hashCode * 23 + (PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(BridgeSoftwareNumber));
            hashCode = hashCode * 23 + (PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(BridgeSoftwareVersion));
            hashCode = hashCode * 23 + (PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(BridgeTypeDefinitionNumber));
            hashCode = hashCode * 23 + (PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(TerminalSerialNumber));
            hashCode = hashCode * 23 + (PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(TerminalSoftwareNumber));
            hashCode = hashCode * 23 + (PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(TerminalSoftwareVersion));
            hashCode = hashCode * 23 + (PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(TerminalTypeDefinitionNumber));
            hashCode = hashCode * 23 + (PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(InstrumentType));
            hashCode = hashCode * 23 + (PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(CommandInterfaceFamily));
            hashCode = hashCode * 23 + (PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(CommandInterfaceVersion));
            return hashCode;
        }
        #endregion

        /// <summary>
        /// The MTDV data hierarchy id. An application could use this value to serialize the actual object type on the client.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return 0;
            }
        }
        
        /// <summary>
        /// Gets object parameters to serialize them.
        /// </summary>
        /// <param name="writer">Provides methods to serialize.</param>
    
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
        {
           writer.Write(BridgeSerialNumber, 1024);
           writer.Write(BridgeSoftwareNumber, 1024);
           writer.Write(BridgeSoftwareVersion, 1024);
           writer.Write(BridgeTypeDefinitionNumber, 1024);
           writer.Write(TerminalSerialNumber, 1024);
           writer.Write(TerminalSoftwareNumber, 1024);
           writer.Write(TerminalSoftwareVersion, 1024);
           writer.Write(TerminalTypeDefinitionNumber, 1024);
           writer.Write(InstrumentType, 1024);
           writer.Write(CommandInterfaceFamily, 1024);
           writer.Write(CommandInterfaceVersion, 1024);
        }

        /// <summary>
        /// Sets object parameters after they were deserialized.
        /// </summary>
        /// <param name="reader">Provides methods to deserialize.</param>
    
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
            BridgeSerialNumber = reader.ReadString();
            BridgeSoftwareNumber = reader.ReadString();
            BridgeSoftwareVersion = reader.ReadString();
            BridgeTypeDefinitionNumber = reader.ReadString();
            TerminalSerialNumber = reader.ReadString();
            TerminalSoftwareNumber = reader.ReadString();
            TerminalSoftwareVersion = reader.ReadString();
            TerminalTypeDefinitionNumber = reader.ReadString();
            InstrumentType = reader.ReadString();
            CommandInterfaceFamily = reader.ReadString();
            CommandInterfaceVersion = reader.ReadString();
        }
        #endregion
    }
}
