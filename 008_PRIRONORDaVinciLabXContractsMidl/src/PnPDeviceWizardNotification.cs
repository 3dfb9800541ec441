using PRIRONOR.Spectra.MtRpc.Serializer;
using System.CodeDom.Compiler;

namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
	/// <summary>
	/// Notification that is sent when PnP device calibration status has changed.
	/// </summary> 
	[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public class PnPDeviceWizardNotification : ICustomSerializable
	{

		/// <summary>
		/// The PnP device wizard state.
		/// </summary>
		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public PnPDeviceWizardState DeviceWizardState { get; set; }


#pragma warning disable 1591

		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj)
		{
			var typedObject = obj as PnPDeviceWizardNotification;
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
		protected bool Equals(PnPDeviceWizardNotification typedObject)
		{
			if (typedObject == null)
			{
				return false;
			}
			if (this.DeviceWizardState != typedObject.DeviceWizardState)
			{
				return false;
			}
			return true;
		}

		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 23 + this.DeviceWizardState.GetHashCode();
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
			writer.Write(this.DeviceWizardState);
		}
        
		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(SerializerReader reader)
		{
			this.DeviceWizardState = reader.ReadEnum<PnPDeviceWizardState>();
		}
#pragma warning restore 1591
	}
}
