namespace PRIRONOR.DaVinci.Devices.MtRpc.Engineering
{
   using System;
   using System.Diagnostics.CodeAnalysis;
   using System.IO;
   using System.Collections.Generic;
   using System.CodeDom.Compiler;
   using PRIRONOR.Spectra.MtRpc;
   using PRIRONOR.Spectra.MtRpc.Serializer;

   /// <summary>
   /// Definition of the interface used to make device configuration on I/O
   /// Cards.
   /// </summary>
   [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
   public class DeviceConfigurationStub : StubBase<IDeviceConfigurationServer>, IDeviceConfigurationStub
   {
      /// <summary>
      /// The MTU for the whole interface
      /// </summary>
      public const int DeviceConfigurationMtu = 114;
      /// <summary>
      /// The identifier of the interface
      /// </summary>
      public const short DeviceConfigurationInterfaceId = 2009;
      /// <summary>
      /// The version number of the interface
      /// </summary>
      public const byte DeviceConfigurationInterfaceVersion = 0;

      private const byte SetConfigurationProcedureIndex = 0;
      private const byte GetSupportedConfigurationProcedureIndex = 1;
      private const byte GetConfigurationProcedureIndex = 2;
      private const byte GetInformationProcedureIndex = 3;
      private const byte SetSerialNumberProcedureIndex = 4;
      private const byte GetSerialNumberProcedureIndex = 5;

      /// <summary>
      /// Creates a new instance of this class
      /// </summary>
      /// <param name="target">The target instance where to forward the
      /// calls to</param>
      public DeviceConfigurationStub(IDeviceConfigurationServer target) : base(DeviceConfigurationInterfaceId, DeviceConfigurationInterfaceVersion, target)
      {}

      /// <summary>
      /// Creates a new instance of this class
      /// </summary>
      /// <param name="target">The target instance where to forward the
      /// calls to</param>
      /// <param name="dispatcher">Allows an external component to handle the
      /// dispatching.</param>
      public DeviceConfigurationStub(IDeviceConfigurationServer target, IRpcDispatcher dispatcher) : base(DeviceConfigurationInterfaceId, DeviceConfigurationInterfaceVersion, target, dispatcher)
      {}

      /// <summary>
      /// Creates a new instance of this class
      /// </summary>
      public DeviceConfigurationStub() : base(DeviceConfigurationInterfaceId, DeviceConfigurationInterfaceVersion)
      {}


      /// <summary>
      /// The request handler definitions for this class.
      /// </summary>
      public sealed override IEnumerable<RequestHandlerDefinition<IDeviceConfigurationServer>> RequestHandlerDefinitions
      {
         get
         {
            return new []
                   {
                      new RequestHandlerDefinition<IDeviceConfigurationServer>(SetConfigurationProcedureIndex, true, 19, SetConfiguration)
                      ,new RequestHandlerDefinition<IDeviceConfigurationServer>(GetSupportedConfigurationProcedureIndex, true, 45, GetSupportedConfiguration)
                      ,new RequestHandlerDefinition<IDeviceConfigurationServer>(GetConfigurationProcedureIndex, true, 77, GetConfiguration)
                      ,new RequestHandlerDefinition<IDeviceConfigurationServer>(GetInformationProcedureIndex, true, DeviceConfigurationMtu, GetInformation)
                      ,new RequestHandlerDefinition<IDeviceConfigurationServer>(SetSerialNumberProcedureIndex, true, 29, SetSerialNumber)
                      ,new RequestHandlerDefinition<IDeviceConfigurationServer>(GetSerialNumberProcedureIndex, true, 29, GetSerialNumber)
                   };
         }
      }

      private void SetConfiguration(IDeviceConfigurationServer target, IRpcRequestHeader header, Stream arguments, Stream response)
      {
         var reader = new SerializerReader(arguments);
         var index = reader.ReadUInt16();
         var value = reader.ReadFloat32();
         target.SetConfiguration(index, value);
      }

      private void GetSupportedConfiguration(IDeviceConfigurationServer target, IRpcRequestHeader header, Stream arguments, Stream response)
      {
         var result = target.GetSupportedConfiguration();
         var writer = new SerializerWriter(response);
         writer.Write(result, 16);
      }

      private void GetConfiguration(IDeviceConfigurationServer target, IRpcRequestHeader header, Stream arguments, Stream response)
      {
         var reader = new SerializerReader(arguments);
         var indexes = reader.ReadArrayUInt16();
         var result = target.GetConfiguration(indexes);
         var writer = new SerializerWriter(response);
         writer.Write(result, 16);
      }

      private void GetInformation(IDeviceConfigurationServer target, IRpcRequestHeader header, Stream arguments, Stream response)
      {
         var reader = new SerializerReader(arguments);
         var index = reader.ReadUInt16();
         var result = target.GetInformation(index);
         var writer = new SerializerWriter(response);
         writer.Write(result, 100);
      }

      private void SetSerialNumber(IDeviceConfigurationServer target, IRpcRequestHeader header, Stream arguments, Stream response)
      {
         var reader = new SerializerReader(arguments);
         var serialNumber = reader.ReadString();
         target.SetSerialNumber(serialNumber);
      }

      private void GetSerialNumber(IDeviceConfigurationServer target, IRpcRequestHeader header, Stream arguments, Stream response)
      {
         var result = target.GetSerialNumber();
         var writer = new SerializerWriter(response);
         writer.Write(result, 15);
      }
   }

   /// <summary>
   /// Device configuration exceptions
   /// </summary>
   [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
   public class DeviceConfigurationIndexOutOfRangeException : RpcException
   {
      /// <summary>
      /// The identifier of the exception
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public const short Id = 1024;

      /// <summary>
      /// Creates a new instance of this class
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public DeviceConfigurationIndexOutOfRangeException() : base(Id, "Index out of range")
      {
      }
   }

   /// <summary>
   /// Device configuration exceptions
   /// </summary>
   [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
   public class DeviceConfigurationReadWriteFailedException : RpcException
   {
      /// <summary>
      /// The identifier of the exception
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public const short Id = 1025;

      /// <summary>
      /// Creates a new instance of this class
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public DeviceConfigurationReadWriteFailedException() : base(Id, "Read Write Failed")
      {
      }
   }

   /// <summary>
   /// Device configuration exceptions
   /// </summary>
   [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
   public class DeviceConfigurationCommandNotSupportedException : RpcException
   {
      /// <summary>
      /// The identifier of the exception
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public const short Id = 1026;

      /// <summary>
      /// Creates a new instance of this class
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public DeviceConfigurationCommandNotSupportedException() : base(Id, "Command not supported")
      {
      }
   }

   /// <summary>
   /// Device configuration exceptions
   /// </summary>
   [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
   public class DeviceConfigurationInvalidParamException : RpcException
   {
      /// <summary>
      /// The identifier of the exception
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public const short Id = 1027;

      /// <summary>
      /// Creates a new instance of this class
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public DeviceConfigurationInvalidParamException() : base(Id, "Invalid parameter")
      {
      }
   }

   /// <summary>
   /// Position Control Capabilities Structure
   /// </summary>
   public class PositionControlCapabilities : ICustomSerializable
   {
      /// <summary>
      /// Unique identifier of the device
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public UInt16 Index
      {
         get;
         set;
      }

      /// <summary>
      /// Minimum position that the device can take, without the compensation
      /// applied.
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public float MinPosition
      {
         get;
         set;
      }

      /// <summary>
      /// Maximum position that the device can take, without the compensation
      /// applied.
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public float MaxPosition
      {
         get;
         set;
      }

      /// <summary>
      /// The accuracy that the device can make a move
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public float Accuracy
      {
         get;
         set;
      }

      /// <summary>
      /// The name of the device
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public string DeviceName
      {
         get;
         set;
      }

      /// <summary>
      /// Determines whether PositionControlCapabilities is equal to the
      /// object passed in
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public override bool Equals(object obj)
      {
         var typedObject = obj as PositionControlCapabilities;
         if (typedObject == null)
            return false;
         if (ReferenceEquals(this, obj))
            return true;
         return Equals(typedObject);
      }

      /// <summary>
      /// Determines whether PositionControlCapabilities is equal to the
      /// object passed in.
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      protected bool Equals(PositionControlCapabilities typedObject)
      {
         if (typedObject == null)
            return false;
         if (Index != typedObject.Index)
            return false;
         if (MinPosition != typedObject.MinPosition)
            return false;
         if (MaxPosition != typedObject.MaxPosition)
            return false;
         if (Accuracy != typedObject.Accuracy)
            return false;
         if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(DeviceName, typedObject.DeviceName))
            return false;
         return true;
      }

      /// <summary>
      /// Serves as a hash function for a particular type. 
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public override int GetHashCode()
      {
         int hash = 17;
         hash = hash * 23 + Index.GetHashCode();
         hash = hash * 23 + MinPosition.GetHashCode();
         hash = hash * 23 + MaxPosition.GetHashCode();
         hash = hash * 23 + Accuracy.GetHashCode();
         hash = hash * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode<char>(DeviceName);
         return hash;
      }

      /// <summary>
      /// Returns a byte representing the identifier of the object in the
      /// hierarchy.
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public virtual Byte HierarchyId
      {
         get
         {
            return 0;
         }
      }

      /// <summary>
      /// Gets the object data.
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public virtual void GetObjectData(SerializerWriter writer)
      {
         writer.Write(Index);
         writer.Write(MinPosition);
         writer.Write(MaxPosition);
         writer.Write(Accuracy);
         writer.Write(DeviceName, 40);
      }

      /// <summary>
      /// Sets the object data.
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public virtual void SetObjectData(SerializerReader reader)
      {
         Index = reader.ReadUInt16();
         MinPosition = reader.ReadFloat32();
         MaxPosition = reader.ReadFloat32();
         Accuracy = reader.ReadFloat32();
         DeviceName = reader.ReadString();
      }
   }

   /// <summary>
   /// Represents the configuration of a rotational speed control device.
   /// </summary>
   public class RotationalSpeedControlCapabilities : ICustomSerializable
   {
      /// <summary>
      /// Unique identifier of the device
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public UInt16 Index
      {
         get;
         set;
      }

      /// <summary>
      /// Maximum reverse rotation the device is capable of generating. i.e.
      /// maximum negative rotational speed that the device can reach.
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public float MaxRevRotSpeed
      {
         get;
         set;
      }

      /// <summary>
      /// Maximum forward rotation the device is capable of generating. i.e.
      /// maximum positive rotational speed that the device can reach.
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public float MaxFwdRotSpeed
      {
         get;
         set;
      }

      /// <summary>
      /// The accuracy that the device can achieve
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public float Accuracy
      {
         get;
         set;
      }

      /// <summary>
      /// The name of the device as reported by the equipment
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public string DeviceName
      {
         get;
         set;
      }

      /// <summary>
      /// Determines whether RotationalSpeedControlCapabilities is equal to the
      /// object passed in
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public override bool Equals(object obj)
      {
         var typedObject = obj as RotationalSpeedControlCapabilities;
         if (typedObject == null)
            return false;
         if (ReferenceEquals(this, obj))
            return true;
         return Equals(typedObject);
      }

      /// <summary>
      /// Determines whether RotationalSpeedControlCapabilities is equal to the
      /// object passed in.
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      protected bool Equals(RotationalSpeedControlCapabilities typedObject)
      {
         if (typedObject == null)
            return false;
         if (Index != typedObject.Index)
            return false;
         if (MaxRevRotSpeed != typedObject.MaxRevRotSpeed)
            return false;
         if (MaxFwdRotSpeed != typedObject.MaxFwdRotSpeed)
            return false;
         if (Accuracy != typedObject.Accuracy)
            return false;
         if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(DeviceName, typedObject.DeviceName))
            return false;
         return true;
      }

      /// <summary>
      /// Serves as a hash function for a particular type. 
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public override int GetHashCode()
      {
         int hash = 17;
         hash = hash * 23 + Index.GetHashCode();
         hash = hash * 23 + MaxRevRotSpeed.GetHashCode();
         hash = hash * 23 + MaxFwdRotSpeed.GetHashCode();
         hash = hash * 23 + Accuracy.GetHashCode();
         hash = hash * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode<char>(DeviceName);
         return hash;
      }

      /// <summary>
      /// Returns a byte representing the identifier of the object in the
      /// hierarchy.
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public virtual Byte HierarchyId
      {
         get
         {
            return 0;
         }
      }

      /// <summary>
      /// Gets the object data.
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public virtual void GetObjectData(SerializerWriter writer)
      {
         writer.Write(Index);
         writer.Write(MaxRevRotSpeed);
         writer.Write(MaxFwdRotSpeed);
         writer.Write(Accuracy);
         writer.Write(DeviceName, 20);
      }

      /// <summary>
      /// Sets the object data.
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public virtual void SetObjectData(SerializerReader reader)
      {
         Index = reader.ReadUInt16();
         MaxRevRotSpeed = reader.ReadFloat32();
         MaxFwdRotSpeed = reader.ReadFloat32();
         Accuracy = reader.ReadFloat32();
         DeviceName = reader.ReadString();
      }
   }

   /// <summary>
   /// Represents the rotational speed and status.
   /// </summary>
   public class RotationalSpeedAndStatus : ICustomSerializable
   {
      /// <summary>
      /// Encoder speed (sum of encoder durations since last call)
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public float RotationalSpeed
      {
         get;
         set;
      }

      /// <summary>
      /// Current Motor Status. 
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public RotationStatus Status
      {
         get;
         set;
      }

      /// <summary>
      /// Determines whether RotationalSpeedAndStatus is equal to the object
      /// passed in
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public override bool Equals(object obj)
      {
         var typedObject = obj as RotationalSpeedAndStatus;
         if (typedObject == null)
            return false;
         if (ReferenceEquals(this, obj))
            return true;
         return Equals(typedObject);
      }

      /// <summary>
      /// Determines whether RotationalSpeedAndStatus is equal to the object
      /// passed in.
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      protected bool Equals(RotationalSpeedAndStatus typedObject)
      {
         if (typedObject == null)
            return false;
         if (RotationalSpeed != typedObject.RotationalSpeed)
            return false;
         if (Status != typedObject.Status)
            return false;
         return true;
      }

      /// <summary>
      /// Serves as a hash function for a particular type. 
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public override int GetHashCode()
      {
         int hash = 17;
         hash = hash * 23 + RotationalSpeed.GetHashCode();
         hash = hash * 23 + Status.GetHashCode();
         return hash;
      }

      /// <summary>
      /// Returns a byte representing the identifier of the object in the
      /// hierarchy.
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public virtual Byte HierarchyId
      {
         get
         {
            return 0;
         }
      }

      /// <summary>
      /// Gets the object data.
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public virtual void GetObjectData(SerializerWriter writer)
      {
         writer.Write(RotationalSpeed);
         writer.Write((Enum)Status);
      }

      /// <summary>
      /// Sets the object data.
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public virtual void SetObjectData(SerializerReader reader)
      {
         RotationalSpeed = reader.ReadFloat32();
         Status = reader.ReadEnum<RotationStatus>();
      }
   }

   /// <summary>
   /// Liquid Control Settings
   /// </summary>
   public class LiquidControlSettings : ICustomSerializable
   {
      /// <summary>
      /// Initial focus length in mm.
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public float InitialLength
      {
         get;
         set;
      }

      /// <summary>
      /// PWM duty cycle.
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public Byte DutyCycle
      {
         get;
         set;
      }

      /// <summary>
      /// Drop duration in ms. 
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public float DropDuration
      {
         get;
         set;
      }

      /// <summary>
      /// Drop frequency in Hz. 
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public UInt32 DropFrequency
      {
         get;
         set;
      }

      /// <summary>
      /// Determines whether LiquidControlSettings is equal to the object
      /// passed in
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public override bool Equals(object obj)
      {
         var typedObject = obj as LiquidControlSettings;
         if (typedObject == null)
            return false;
         if (ReferenceEquals(this, obj))
            return true;
         return Equals(typedObject);
      }

      /// <summary>
      /// Determines whether LiquidControlSettings is equal to the object
      /// passed in.
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      protected bool Equals(LiquidControlSettings typedObject)
      {
         if (typedObject == null)
            return false;
         if (InitialLength != typedObject.InitialLength)
            return false;
         if (DutyCycle != typedObject.DutyCycle)
            return false;
         if (DropDuration != typedObject.DropDuration)
            return false;
         if (DropFrequency != typedObject.DropFrequency)
            return false;
         return true;
      }

      /// <summary>
      /// Serves as a hash function for a particular type. 
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public override int GetHashCode()
      {
         int hash = 17;
         hash = hash * 23 + InitialLength.GetHashCode();
         hash = hash * 23 + DutyCycle.GetHashCode();
         hash = hash * 23 + DropDuration.GetHashCode();
         hash = hash * 23 + DropFrequency.GetHashCode();
         return hash;
      }

      /// <summary>
      /// Returns a byte representing the identifier of the object in the
      /// hierarchy.
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public virtual Byte HierarchyId
      {
         get
         {
            return 0;
         }
      }

      /// <summary>
      /// Gets the object data.
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public virtual void GetObjectData(SerializerWriter writer)
      {
         writer.Write(InitialLength);
         writer.Write(DutyCycle);
         writer.Write(DropDuration);
         writer.Write(DropFrequency);
      }

      /// <summary>
      /// Sets the object data.
      /// </summary>
      [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
      public virtual void SetObjectData(SerializerReader reader)
      {
         InitialLength = reader.ReadFloat32();
         DutyCycle = reader.ReadUInt8();
         DropDuration = reader.ReadFloat32();
         DropFrequency = reader.ReadUInt32();
      }
   }
}
