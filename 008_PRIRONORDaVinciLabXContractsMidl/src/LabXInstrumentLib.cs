namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class LabXCommonServiceStub
        : StubBase<ILabXCommonServiceServer>
        , ILabXCommonServiceStub
    {
        public const int LabXCommonServiceMtu = 44296;

        public const short LabXCommonServiceInterfaceId = 1;

        public const byte LabXCommonServiceInterfaceVersion = 0;

        public LabXCommonServiceStub(ILabXCommonServiceServer target)
            : base(LabXCommonServiceInterfaceId, LabXCommonServiceInterfaceVersion, target)
        {
        }

        public LabXCommonServiceStub(ILabXCommonServiceServer target, IRpcDispatcher dispatcher)
            : base(LabXCommonServiceInterfaceId, LabXCommonServiceInterfaceVersion, target, dispatcher)
        {
        }

        public LabXCommonServiceStub()
            : base(LabXCommonServiceInterfaceId, LabXCommonServiceInterfaceVersion)
        {
        }

        public sealed override IEnumerable<RequestHandlerDefinition<ILabXCommonServiceServer>> RequestHandlerDefinitions
        {
            get
            {
                return new[]
                    {
                        new RequestHandlerDefinition<ILabXCommonServiceServer>(0, true, 11, this.Ping),
                        new RequestHandlerDefinition<ILabXCommonServiceServer>(1, true, 1554, this.RegisterClientPublicKey),
                        new RequestHandlerDefinition<ILabXCommonServiceServer>(2, true, LabXCommonServiceMtu, this.GetInstrumentInfo),
                        new RequestHandlerDefinition<ILabXCommonServiceServer>(3, true, 2073, this.SetLocalization),
                        new RequestHandlerDefinition<ILabXCommonServiceServer>(4, true, 53, this.SetDateTime),
                        new RequestHandlerDefinition<ILabXCommonServiceServer>(5, true, 11, this.CancelAll),
                        new RequestHandlerDefinition<ILabXCommonServiceServer>(6, true, 16, this.Disconnect),
                        new RequestHandlerDefinition<ILabXCommonServiceServer>(7, true, 11, this.Standby),
                        new RequestHandlerDefinition<ILabXCommonServiceServer>(8, true, 11, this.WakeUp)
                    };
            }
        }

        private const byte PingProcedureIndex = 0;

        private const byte RegisterClientPublicKeyProcedureIndex = 1;

        private const byte GetInstrumentInfoProcedureIndex = 2;

        private const byte SetLocalizationProcedureIndex = 3;

        private const byte SetDateTimeProcedureIndex = 4;

        private const byte CancelAllProcedureIndex = 5;

        private const byte DisconnectProcedureIndex = 6;

        private const byte StandbyProcedureIndex = 7;

        private const byte WakeUpProcedureIndex = 8;

        private void Ping(ILabXCommonServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            target.Ping();
        }

        private void RegisterClientPublicKey(
            ILabXCommonServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            var reader = new SerializerReader(arguments);

            var clientPublicKey = reader.Read<RegisterClientPublicKeyRequest>();

            target.RegisterClientPublicKey(clientPublicKey);
        }

        private void GetInstrumentInfo(
            ILabXCommonServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            var instrumentInfoReply = target.GetInstrumentInfo();

            var writer = new SerializerWriter(response);

            writer.Write(instrumentInfoReply);
        }

        private void SetLocalization(ILabXCommonServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            var reader = new SerializerReader(arguments);

            var localization = reader.Read<SetLocalizationRequest>();

            target.SetLocalization(localization);
        }

        private void SetDateTime(ILabXCommonServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            var reader = new SerializerReader(arguments);

            var dateTime = reader.Read<SetDateTimeRequest>();

            target.SetDateTime(dateTime);
        }

        private void CancelAll(ILabXCommonServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            target.CancelAll();
        }

        private void Disconnect(ILabXCommonServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            var reader = new SerializerReader(arguments);

            var request = reader.Read<DisconnectRequest>();

            target.Disconnect(request);
        }

        private void Standby(ILabXCommonServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            target.Standby();
        }

        private void WakeUp(ILabXCommonServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            target.WakeUp();
        }
    }

    public class RegisterClientPublicKeyRequest
        : ICustomSerializable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string ClientType { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte[] ClientPublicKeyModulus { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte[] ClientPublicKeyExponent { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var typedObj = obj as RegisterClientPublicKeyRequest;

            if (typedObj == null) 
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return Equals(typedObj);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(RegisterClientPublicKeyRequest typedObject) 
        {
            if (typedObject == null) 
            {
                return false;
            }
            
            if (!Spectra.BaseFramework.EqualsHelper.Equals(this.ClientType, typedObject.ClientType))
            {
                return false;
            }

            if (!Spectra.BaseFramework.EqualsHelper.Equals(this.ClientPublicKeyModulus, typedObject.ClientPublicKeyModulus))
            {
                return false;
            }

            if (!Spectra.BaseFramework.EqualsHelper.Equals(this.ClientPublicKeyExponent, typedObject.ClientPublicKeyExponent))
            {
                return false;
            }

            return true;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;
            
            hash = hash * 23 + Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.ClientType);

            hash = hash * 23 + Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.ClientPublicKeyModulus);

            hash = hash * 23 + Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.ClientPublicKeyExponent);

            return hash;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get { return 0; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
                writer.Write(ClientType, 1024);
            writer.Write(ClientPublicKeyModulus, 255);
            writer.Write(ClientPublicKeyExponent, 255);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            ClientType = reader.ReadString();
            ClientPublicKeyModulus = reader.ReadArrayUInt8();
            ClientPublicKeyExponent = reader.ReadArrayUInt8();
        }
    }

    public class InstrumentInfoReply
        : ICustomSerializable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string InstrumentFamily { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string InstrumentType { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string InterfaceVersion { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public ModuleInfo[] ModuleInfo { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var typedObj = obj as InstrumentInfoReply;

            if (typedObj == null) 
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return Equals(typedObj);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(InstrumentInfoReply typedObject) 
        {
            if (typedObject == null) 
            {
                return false;
            }
            
            if (!Spectra.BaseFramework.EqualsHelper.Equals(this.InstrumentFamily, typedObject.InstrumentFamily))
            {
                return false;
            }

            if (!Spectra.BaseFramework.EqualsHelper.Equals(this.InstrumentType, typedObject.InstrumentType))
            {
                return false;
            }

            if (!Spectra.BaseFramework.EqualsHelper.Equals(this.InterfaceVersion, typedObject.InterfaceVersion))
            {
                return false;
            }

            if (!Spectra.BaseFramework.EqualsHelper.Equals(this.ModuleInfo, typedObject.ModuleInfo))
            {
                return false;
            }

            return true;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;
            
            hash = hash * 23 + Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.InstrumentFamily);

            hash = hash * 23 + Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.InstrumentType);

            hash = hash * 23 + Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.InterfaceVersion);

            hash = hash * 23 + Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.ModuleInfo);

            return hash;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get { return 0; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
                writer.Write(InstrumentFamily, 1024);
            writer.Write(InstrumentType, 1024);
            writer.Write(InterfaceVersion, 1024);
            writer.Write(this.ModuleInfo, 20);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            InstrumentFamily = reader.ReadString();
            InstrumentType = reader.ReadString();
            InterfaceVersion = reader.ReadString();
            this.ModuleInfo = reader.ReadArray<ModuleInfo>();
        }
    }

    public class SetLocalizationRequest
        : ICustomSerializable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string Locale { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string KeyboardLocale { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DateDisplayFormat DateDisplayFormat { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public TimeDisplayFormat TimeDisplayFormat { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var typedObj = obj as SetLocalizationRequest;

            if (typedObj == null) 
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return Equals(typedObj);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(SetLocalizationRequest typedObject) 
        {
            if (typedObject == null) 
            {
                return false;
            }
            
            if (!Spectra.BaseFramework.EqualsHelper.Equals(this.Locale, typedObject.Locale))
            {
                return false;
            }

            if (!Spectra.BaseFramework.EqualsHelper.Equals(this.KeyboardLocale, typedObject.KeyboardLocale))
            {
                return false;
            }

            if (!Equals(this.DateDisplayFormat, typedObject.DateDisplayFormat))
            {
                return false;
            }

            if (!Equals(this.TimeDisplayFormat, typedObject.TimeDisplayFormat))
            {
                return false;
            }

            return true;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;
            
            hash = hash * 23 + Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.Locale);

            hash = hash * 23 + Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.KeyboardLocale);

            hash = hash * 23 + this.DateDisplayFormat.GetHashCode();
            
            hash = hash * 23 + this.TimeDisplayFormat.GetHashCode();

            return hash;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get { return 0; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
                writer.Write(Locale, 1024);
            writer.Write(KeyboardLocale, 1024);
            writer.Write(this.DateDisplayFormat);
            writer.Write(this.TimeDisplayFormat);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            Locale = reader.ReadString();
            KeyboardLocale = reader.ReadString();
            this.DateDisplayFormat = reader.ReadEnum<DateDisplayFormat>();
            this.TimeDisplayFormat = reader.ReadEnum<TimeDisplayFormat>();
        }
    }

    public class ModuleInfo
        : ICustomSerializable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public int ModuleType { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string SerialNumber { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string ModuleVersion { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var typedObj = obj as ModuleInfo;

            if (typedObj == null) 
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return Equals(typedObj);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(ModuleInfo typedObject) 
        {
            if (typedObject == null) 
            {
                return false;
            }
            
            if (!Equals(this.ModuleType, typedObject.ModuleType))
            {
                return false;
            }

            if (!Spectra.BaseFramework.EqualsHelper.Equals(this.SerialNumber, typedObject.SerialNumber))
            {
                return false;
            }

            if (!Spectra.BaseFramework.EqualsHelper.Equals(this.ModuleVersion, typedObject.ModuleVersion))
            {
                return false;
            }

            return true;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;
            
            hash = hash * 23 + this.ModuleType.GetHashCode();
            
            hash = hash * 23 + Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.SerialNumber);

            hash = hash * 23 + Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.ModuleVersion);

            return hash;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get { return 0; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(this.ModuleType);
            writer.Write(SerialNumber, 1024);
            writer.Write(ModuleVersion, 1024);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            this.ModuleType = reader.ReadInt32();
            SerialNumber = reader.ReadString();
            ModuleVersion = reader.ReadString();
        }
    }

    public class SetDateTimeRequest
        : ICustomSerializable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RpcDateTime DateTime { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var typedObj = obj as SetDateTimeRequest;

            if (typedObj == null) 
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return Equals(typedObj);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(SetDateTimeRequest typedObject) 
        {
            if (typedObject == null) 
            {
                return false;
            }
            
            if (!Spectra.BaseFramework.EqualsHelper.Equals(this.DateTime, typedObject.DateTime))
            {
                return false;
            }

            return true;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;
            
            hash = hash * 23 + Spectra.BaseFramework.HashCodeHelper.GetHashCode((object)this.DateTime);

            return hash;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get { return 0; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
                writer.Write(DateTime);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            DateTime = reader.Read<RpcDateTime>();
        }
    }

    public class DisconnectRequest
        : ICustomSerializable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DisconnectMode Mode { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var typedObj = obj as DisconnectRequest;

            if (typedObj == null) 
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return Equals(typedObj);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(DisconnectRequest typedObject) 
        {
            if (typedObject == null) 
            {
                return false;
            }
            
            if (!Equals(this.Mode, typedObject.Mode))
            {
                return false;
            }

            return true;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;
            
            hash = hash * 23 + this.Mode.GetHashCode();

            return hash;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get { return 0; }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
                writer.Write(Mode);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            Mode = reader.ReadEnum<DisconnectMode>();
        }
    }
}
