using PRIRONOR.Spectra.MtRpc.Serializer;
using System.CodeDom.Compiler;

namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
	/// <summary>
	/// Dispatch of a hard key. This should not be called from LabX applications.
	/// </summary>
	[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public class SetHardKeyRequest : ICustomSerializable
	{

		/// <summary>
		/// HardKey specifing the hard key.
		/// </summary>
		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public HardKey HardKey { get; set; }

		/// <summary>
		/// HardKeyFunction specifing the function of hard key.
		/// </summary>
		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public HardKeyFunction HardKeyFunction { get; set; }


#pragma warning disable 1591

		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj)
		{
			var typedObject = obj as SetHardKeyRequest;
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
		protected bool Equals(SetHardKeyRequest typedObject)
		{
			if (typedObject == null)
			{
				return false;
			}
			if (this.HardKey != typedObject.HardKey)
			{
				return false;
			}
			if (this.HardKeyFunction != typedObject.HardKeyFunction)
			{
				return false;
			}
			return true;
		}

		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 23 + this.HardKey.GetHashCode();
			hash = hash * 23 + this.HardKeyFunction.GetHashCode();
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
			writer.Write(this.HardKey);
			writer.Write(this.HardKeyFunction);
		}
        
		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(SerializerReader reader)
		{
			this.HardKey = reader.ReadEnum<HardKey>();
			this.HardKeyFunction = reader.ReadEnum<HardKeyFunction>();
		}
#pragma warning restore 1591
	}
}
