using PRIRONOR.Spectra.MtRpc.Serializer;
using System.CodeDom.Compiler;

namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    /// <summary>
    /// Sets system state to be displayed.
    /// </summary>
    [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class DisplaySystemStateRequest : ICustomSerializable
    {
        /// <summary>
        /// Indicates the system error severity which has to be displayed.
        /// </summary>
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public SystemStateSeverity Severity { get; set; }

        /// <summary>
        /// Indicates the number of system states that should be displayed if severity is "Info" state.
        /// </summary>
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public int InfoCount { get; set; }

        /// <summary>
        /// Indicates if the UI should be shown.
        /// </summary>
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool IsButtonVisible { get; set; }


#pragma warning disable 1591

		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj)
		{
			var typedObject = obj as DisplaySystemStateRequest;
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

        /// <inheritdoc/>
		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		protected bool Equals(DisplaySystemStateRequest typedObject)
		{
			if (typedObject == null)
			{
				return false;
			}
			if (this.Severity != typedObject.Severity)
			{
				return false;
			}
			if (this.InfoCount != typedObject.InfoCount)
			{
				return false;
			}
			if (this.IsButtonVisible != typedObject.IsButtonVisible)
			{
				return false;
			}
			return true;
		}

		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 23 + this.Severity.GetHashCode();
			hash = hash * 23 + this.InfoCount.GetHashCode();
			hash = hash * 23 + this.IsButtonVisible.GetHashCode();
			return hash;
		}

		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual byte HierarchyId
		{
			get
			{
				return 0;
			}
		}
		
		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void GetObjectData(SerializerWriter writer)
		{
			writer.Write(this.Severity);
			writer.Write(this.InfoCount);
			writer.Write(this.IsButtonVisible);
		}
        
		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(SerializerReader reader)
		{
			this.Severity = reader.ReadEnum<SystemStateSeverity>();
			this.InfoCount = reader.ReadInt32();
			this.IsButtonVisible = reader.ReadBool();
		}
#pragma warning restore 1591
	}
}
