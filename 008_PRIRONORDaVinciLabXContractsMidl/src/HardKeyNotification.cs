using PRIRONOR.Spectra.MtRpc.Serializer;
using System.CodeDom.Compiler;

namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
	/// <summary>
	/// Notification sent from UI to framework when hard key is pressed.	
	/// </summary> 
	[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public class HardKeyNotification : ICustomSerializable
	{

		/// <summary>
		/// The pressed hard key.
		/// </summary>
		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public HardKey HardKey { get; set; }


#pragma warning disable 1591

		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj)
		{
			var typedObject = obj as HardKeyNotification;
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
		protected bool Equals(HardKeyNotification typedObject)
		{
			if (typedObject == null)
			{
				return false;
			}
			if (this.HardKey != typedObject.HardKey)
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
		}
        
		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(SerializerReader reader)
		{
			this.HardKey = reader.ReadEnum<HardKey>();
		}
#pragma warning restore 1591
	}
}
