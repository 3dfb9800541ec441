using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.MtRpc.Serializer;
using System;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    #region GetMonitoringControlData

    public class GetMonitoringControlDataReply : ICustomSerializable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public MonitoringSettings MonitoringControlData { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var other = obj as GetMonitoringControlDataReply;
            if (other == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            return Equals(other);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(GetMonitoringControlDataReply typedObject)
        {
            if (typedObject == null) return false;
            if (!EqualsHelper.Equals(MonitoringControlData, typedObject.MonitoringControlData)) return false;
            return true;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            var hash = 17;
            hash = hash * 23 + HashCodeHelper.GetHashCode(this.MonitoringControlData);
            return hash;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return 0;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write((ICustomSerializable)MonitoringControlData);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            MonitoringControlData = reader.Read<MonitoringSettings>();
        }
    }
    #endregion
    #region SetAutomaticDoorMode
    public class SetAutomaticDoorModeRequest : ICustomSerializable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public AutomaticDoorMode Mode { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool Left { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool Right { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool Top { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var other = obj as SetAutomaticDoorModeRequest;
            if (other == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            return Equals(other);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(SetAutomaticDoorModeRequest typedObject)
        {
            if (typedObject == null) return false;
            if (this.Mode != typedObject.Mode) return false;
            if (this.Left != typedObject.Left) return false;
            if (this.Right != typedObject.Right) return false;
            if (this.Top != typedObject.Top) return false;
            return true;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            var hash = 17;
			hash = hash * 23 + this.Mode.GetHashCode();
			hash = hash * 23 + this.Left.GetHashCode();
			hash = hash * 23 + this.Right.GetHashCode();
			hash = hash * 23 + this.Top.GetHashCode();
            return hash;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return 0;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write((System.Enum)Mode);
            writer.Write(Left);
            writer.Write(Right);
            writer.Write(Top);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            Mode = reader.ReadEnum<AutomaticDoorMode>();
            Left = reader.ReadBool();
            Right = reader.ReadBool();
            Top = reader.ReadBool();
        }
    }
    #endregion
    #region SetAutomaticDoorConfiguration
    public class SetAutomaticDoorConfigurationRequest : ICustomSerializable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DraftShieldConfiguration DrafShieldConfiguration { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var other = obj as SetAutomaticDoorConfigurationRequest;
            if (other == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            return Equals(other);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(SetAutomaticDoorConfigurationRequest typedObject)
        {
            if (typedObject == null) return false;
            if (!EqualsHelper.Equals(DrafShieldConfiguration, typedObject.DrafShieldConfiguration)) return false;
            return true;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            var hash = 17;
            hash = hash * 23 + HashCodeHelper.GetHashCode(this.DrafShieldConfiguration);
            return hash;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return 0;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write((ICustomSerializable)DrafShieldConfiguration);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            DrafShieldConfiguration = reader.Read<DraftShieldConfiguration>();
        }
    }

    #endregion
    #region ApplyUserSettings
    public class ApplyUserSettingsRequest : ICustomSerializable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string UserSettings { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var other = obj as ApplyUserSettingsRequest;
            if (other == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            return Equals(other);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(ApplyUserSettingsRequest typedObject)
        {
            if (typedObject == null) return false;
            if (!EqualsHelper.Equals(UserSettings, typedObject.UserSettings)) return false;
            return true;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            var hash = 17;
            hash = hash * 23 + HashCodeHelper.GetHashCode(this.UserSettings);
            return hash;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return 0;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(UserSettings, 65535);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            UserSettings = reader.ReadString();
        }
    }
    #endregion
    #region OnUserSettingsChanged
    public class OnUserSettingsChangedNotification : ICustomSerializable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string UserSettings { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var other = obj as OnUserSettingsChangedNotification;
            if (other == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            return Equals(other);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(OnUserSettingsChangedNotification typedObject)
        {
            if (typedObject == null) return false;
            if (!EqualsHelper.Equals(UserSettings, typedObject.UserSettings)) return false;
            return true;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            var hash = 17;
            hash = hash * 23 + HashCodeHelper.GetHashCode(this.UserSettings);
            return hash;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return 0;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(UserSettings, 65535);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            UserSettings = reader.ReadString();
        }
    }
    #endregion
    #region OpenDraftShield
    public class OpenDraftShieldRequest : ICustomSerializable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DraftShieldConfiguration DrafShieldConfiguration { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var other = obj as OpenDraftShieldRequest;
            if (other == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            return Equals(other);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(OpenDraftShieldRequest typedObject)
        {
            if (typedObject == null) return false;
            if (!EqualsHelper.Equals(DrafShieldConfiguration, typedObject.DrafShieldConfiguration)) return false;
            return true;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            var hash = 17;
            hash = hash * 23 + HashCodeHelper.GetHashCode(this.DrafShieldConfiguration);
            return hash;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return 0;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write((ICustomSerializable)DrafShieldConfiguration);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            DrafShieldConfiguration = reader.Read<DraftShieldConfiguration>();
        }
    }

    #endregion
    #region CloseDraftShield
    public class CloseDraftShieldRequest : ICustomSerializable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool UseUserConfiguration { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var other = obj as CloseDraftShieldRequest;
            if (other == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            return Equals(other);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(CloseDraftShieldRequest typedObject)
        {
            if (typedObject == null) return false;
            if (UseUserConfiguration != typedObject.UseUserConfiguration) return false;
            return true;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            var hash = 17;
			hash = hash * 23 + this.UseUserConfiguration.GetHashCode();
            return hash;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return 0;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(UseUserConfiguration);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            UseUserConfiguration = reader.ReadBool();
        }
    }
    #endregion

    #region Datastructures

    public class DraftShieldConfiguration : ICustomSerializable
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool OpenRightDoor { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public int RightInnerOpeningWidth { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public int RightOuterOpeningWidth { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool OpenLeftDoor { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public int LeftInnerOpeningWidth { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public int LeftOuterOpeningWidth { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool OpenTopDoor { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public int TopDoorOpeningWidth { get; set; }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var other = obj as DraftShieldConfiguration;
            if (other == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            return Equals(other);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(DraftShieldConfiguration typedObject)
        {
            if (typedObject == null) return false;
            if (this.OpenRightDoor != typedObject.OpenRightDoor) return false;
            if (this.RightInnerOpeningWidth != typedObject.RightInnerOpeningWidth) return false;
            if (this.RightOuterOpeningWidth != typedObject.RightOuterOpeningWidth) return false;
            if (this.OpenLeftDoor != typedObject.OpenLeftDoor) return false;
            if (this.LeftInnerOpeningWidth != typedObject.LeftInnerOpeningWidth) return false;
            if (this.LeftOuterOpeningWidth != typedObject.LeftOuterOpeningWidth) return false;
            if (this.OpenTopDoor != typedObject.OpenTopDoor) return false;
            if (this.TopDoorOpeningWidth != typedObject.TopDoorOpeningWidth) return false;
            return true;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            var hash = 17;
			hash = hash * 23 + this.OpenRightDoor.GetHashCode();
			hash = hash * 23 + this.RightInnerOpeningWidth.GetHashCode();
			hash = hash * 23 + this.RightOuterOpeningWidth.GetHashCode();
			hash = hash * 23 + this.OpenLeftDoor.GetHashCode();
			hash = hash * 23 + this.LeftInnerOpeningWidth.GetHashCode();
			hash = hash * 23 + this.LeftOuterOpeningWidth.GetHashCode();
			hash = hash * 23 + this.OpenTopDoor.GetHashCode();
			hash = hash * 23 + this.TopDoorOpeningWidth.GetHashCode();
            return hash;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return 0;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(OpenRightDoor);
            writer.Write(RightInnerOpeningWidth);
            writer.Write(RightOuterOpeningWidth);
            writer.Write(OpenLeftDoor);
            writer.Write(LeftInnerOpeningWidth);
            writer.Write(LeftOuterOpeningWidth);
            writer.Write(OpenTopDoor);
            writer.Write(TopDoorOpeningWidth);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            OpenRightDoor = reader.ReadBool();
            RightInnerOpeningWidth = reader.ReadInt32();
            RightOuterOpeningWidth = reader.ReadInt32();
            OpenLeftDoor = reader.ReadBool();
            LeftInnerOpeningWidth = reader.ReadInt32();
            LeftOuterOpeningWidth = reader.ReadInt32();
            OpenTopDoor = reader.ReadBool();
            TopDoorOpeningWidth = reader.ReadInt32();
        }
    }
    #endregion
}
