using PRIRONOR.Spectra.MtRpc.Serializer;
using System;
using System.CodeDom.Compiler;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    ///<summary>Show PnP Device Wizard</summary>
    [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class ShowPnPDeviceWizardRequest : ShowLabXWindowRequestBase, ICustomSerializable
	{
	
		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public string DeviceId { get; set; }

#pragma warning disable 1591
		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj)
		{
			var typedObject = obj as ShowPnPDeviceWizardRequest;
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
		protected bool Equals(ShowPnPDeviceWizardRequest typedObject)
		{
			if (typedObject == null)
			{
				return false;
			}
			if (!base.Equals(typedObject))
			{
				return false;
			}
			if (!EqualsHelper.Equals(this.DeviceId, typedObject.DeviceId))
			{
				return false;
			}
			return true;
		}

		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 23 + base.GetHashCode();
			hash = hash * 23 + HashCodeHelper.GetHashCode(this.DeviceId);
			return hash;
		}

		/// <inheritdoc/>
		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override byte HierarchyId
		{
			get
			{
				return 9;
			}
		}
		
		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override void GetObjectData(SerializerWriter writer)
		{
			base.GetObjectData(writer);
			writer.Write(this.DeviceId, 1024);
		}
        
		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override void SetObjectData(SerializerReader reader)
		{
			base.SetObjectData(reader);
			this.DeviceId = reader.ReadString();
		}
#pragma warning restore 1591
	}
}
