using PRIRONOR.Spectra.MtRpc.Serializer;
using System.CodeDom.Compiler;

namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    /// <summary>
    /// Notification that is sent when inclinometer calibration status has changed.
    /// </summary>
    [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class InclinometerWizardNotification : ICustomSerializable
    {
        /// <summary>
        /// The inclinometer state.
        /// </summary>
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public InclinometerState InclinometerState { get; set; }

        /// <summary>
        /// Value that indicates if the calibration has been aborted by user.
        /// </summary>
        [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool Canceled { get; set; }


#pragma warning disable 1591

		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj)
		{
			var typedObject = obj as InclinometerWizardNotification;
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
		protected bool Equals(InclinometerWizardNotification typedObject)
		{
			if (typedObject == null)
			{
				return false;
			}
			if (this.InclinometerState != typedObject.InclinometerState)
			{
				return false;
			}
			if (this.Canceled != typedObject.Canceled)
			{
				return false;
			}
			return true;
		}

		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 23 + this.InclinometerState.GetHashCode();
			hash = hash * 23 + this.Canceled.GetHashCode();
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
			writer.Write(this.InclinometerState);
			writer.Write(this.Canceled);
		}
        
		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(SerializerReader reader)
		{
			this.InclinometerState = reader.ReadEnum<InclinometerState>();
			this.Canceled = reader.ReadBool();
		}
#pragma warning restore 1591
	}
}
