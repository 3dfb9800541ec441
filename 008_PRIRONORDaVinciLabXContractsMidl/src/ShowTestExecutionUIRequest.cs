using PRIRONOR.Spectra.MtRpc.Serializer;
using System;
using System.CodeDom.Compiler;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    /// <summary>
    /// Show LabX Test Execution UI.
    /// </summary>
    [GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class ShowTestExecutionUIRequest : ShowLabXWindowRequestBase, ICustomSerializable
	{

		/// <summary>
		/// Title Info
		/// </summary>
		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public LabXScreenTitleInfo TitleInfo { get; set; }


#pragma warning disable 1591

		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj)
		{
			var typedObject = obj as ShowTestExecutionUIRequest;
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
		protected bool Equals(ShowTestExecutionUIRequest typedObject)
		{
			if (typedObject == null)
			{
				return false;
			}
			if (!base.Equals(typedObject))
			{
				return false;
			}
			if (!EqualsHelper.Equals(this.TitleInfo, typedObject.TitleInfo))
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
			hash = hash * 23 + HashCodeHelper.GetHashCode(this.TitleInfo);
			return hash;
		}

		/// <inheritdoc/>
		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override byte HierarchyId
		{
			get
			{
				return 11;
			}
		}
		
		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override void GetObjectData(SerializerWriter writer)
		{
			base.GetObjectData(writer);
			writer.Write(this.TitleInfo);
		}
        
		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override void SetObjectData(SerializerReader reader)
		{
			base.SetObjectData(reader);
			this.TitleInfo = reader.Read<LabXScreenTitleInfo>();
		}
#pragma warning restore 1591
	}
}
