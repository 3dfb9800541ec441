using PRIRONOR.Spectra.MtRpc.Serializer;
using System;
using System.CodeDom.Compiler;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
	/// <summary>
	/// Sets SmartTrac state to be displayed. This API does not enable or disable SmartTrac feature but just changes the presented state.
	/// </summary>
	[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public class SetSmartTracRequest : ICustomSerializable
	{

		/// <summary>
		/// Available SmartTrac states.
		/// </summary>
		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public LabXSmartTrac SmartTrac { get; set; }


#pragma warning disable 1591

		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj)
		{
			var typedObject = obj as SetSmartTracRequest;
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
		protected bool Equals(SetSmartTracRequest typedObject)
		{
			if (typedObject == null)
			{
				return false;
			}
			if (!EqualsHelper.Equals(this.SmartTrac, typedObject.SmartTrac))
			{
				return false;
			}
			return true;
		}

		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 23 + HashCodeHelper.GetHashCode(this.SmartTrac);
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
			writer.Write(this.SmartTrac);
		}
        
		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(SerializerReader reader)
		{
			this.SmartTrac = reader.Read<LabXSmartTrac>();
		}
#pragma warning restore 1591
	}
}
