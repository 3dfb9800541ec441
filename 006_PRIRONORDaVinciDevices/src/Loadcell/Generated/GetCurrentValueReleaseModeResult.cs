namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
    using System.Diagnostics.CodeAnalysis;
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;

    /// <summary>
    /// Wrapping object for result of method GetCurrentValueReleaseMode
    /// </summary>
    public class GetCurrentValueReleaseModeResult : ICustomSerializable
    {
        /// <summary> The current mode </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public ValueReleaseMode CurrentMode { get; set; }

        /// <summary> The default mode </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public ValueReleaseMode DefaultMode { get; set; }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            GetCurrentValueReleaseModeResult typedObject = obj as GetCurrentValueReleaseModeResult;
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

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        protected bool Equals(GetCurrentValueReleaseModeResult typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (this.CurrentMode != typedObject.CurrentMode)
            {
                return false;
            }

            if (this.DefaultMode != typedObject.DefaultMode)
            {
                return false;
            }

            return true;
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + this.CurrentMode.GetHashCode();
                hash = hash * 23 + this.DefaultMode.GetHashCode();
                return hash;
            }
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get { return 0; }
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(this.CurrentMode);
            writer.Write(this.DefaultMode);
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            this.CurrentMode = reader.ReadEnum<ValueReleaseMode>();
            this.DefaultMode = reader.ReadEnum<ValueReleaseMode>();
        }
    }
}
